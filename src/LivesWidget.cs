using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Shows the lives count on the menus.
/// </summary>
public class LivesWidget : MonoBehaviour
{
    public Text m_LivesText;

    /// <summary>
    /// With unlimited charge the count reads as infinity.
    /// </summary>
    public void SetLives()
    {
        if (LivesManager.isChargeUnlimited())
            m_LivesText.text = "\u221E";
        else
            m_LivesText.text = LivesManager.GetLives().ToString();
    }

    /// <summary>
    /// Pops in on unscaled time, so it also shows over the paused game.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        SetLives();

        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetUpdate(true);
    }

    public void Hide()
    {
        transform.DOKill();
        transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(Deactivate);
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
