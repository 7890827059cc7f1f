using UnityEngine;

/// <summary>
/// Sprite button that shows a greyed sprite and takes no clicks while disabled.
/// </summary>
public class SpriteButtonDisabledState : MonoBehaviour
{
    public enum eButtonState
    {
        STATE_NORMAL = 0,
        STATE_DISABLED,
    };

    public Sprite m_NormalSprite;
    public Sprite m_DisabledSprite;

    public void SetState(eButtonState state)
    {
        GetComponent<SpriteRenderer>().sprite = state == eButtonState.STATE_NORMAL ? m_NormalSprite : m_DisabledSprite;
        GetComponent<Collider2D>().enabled = state == eButtonState.STATE_NORMAL;
    }
}
