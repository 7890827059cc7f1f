using UnityEngine;
using DG.Tweening;

/// <summary>
/// Marker on a world's level select map that stands on the stage to be played next.
/// </summary>
public class LevelSelectFlag : MonoBehaviour
{
    public Vector3 m_Offset = Vector3.zero;

    /// <summary>
    /// Moves the flag onto the button and pops it in from zero scale.
    /// </summary>
    public void PlaceAt(Transform levelButton)
    {
        gameObject.SetActive(true);
        transform.position = levelButton.position + m_Offset;

        transform.DOKill(false);
        transform.localScale = Vector3.zero;
        transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetUpdate(true);
    }

    public void Hide()
    {
        transform.DOKill(false);
        gameObject.SetActive(false);
    }
}
