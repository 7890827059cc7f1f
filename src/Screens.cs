using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the menu screens that ScreenTransitionController switches. Show activates the screen;
/// Hide lets the subclasses' fade-outs play for m_HideTime (unscaled) before deactivating it.
/// </summary>
public class Screens : MonoBehaviour
{
    public float m_HideTime = 0.5f;

    /// <summary>
    /// Bumped by every Show and Hide, so a late deactivation from an older Hide is dropped.
    /// </summary>
    private int m_Version = 0;

    public virtual void Show()
    {
        m_Version++;
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        m_Version++;
        if (gameObject.activeInHierarchy)
            StartCoroutine(DeactivateLater(m_Version));
        else
            gameObject.SetActive(false);
    }

    IEnumerator DeactivateLater(int version)
    {
        float timeElapsed = 0f;
        while (timeElapsed < m_HideTime)
        {
            timeElapsed += Time.unscaledDeltaTime;
            yield return null;
        }

        if (version == m_Version)
            gameObject.SetActive(false);
    }
}
