using UnityEngine;
using DG.Tweening;

/// <summary>
/// Marker on a world's level select map that stands on the stage to be played next.
/// </summary>
public class LevelSelectFlag : MonoBehaviour
{
    /// <summary>
    /// Moves the flag onto the button and pops it in from zero scale.
    /// </summary>
    public void PlaceAt(Transform levelButton)
    {
        gameObject.SetActive(true);
        transform.position = levelButton.position;

        transform.DOKill(false);
        transform.localScale = Vector3.zero;
        transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetUpdate(true);
    }
}
