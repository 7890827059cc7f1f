using UnityEngine;
using DG.Tweening;

/// <summary>
/// The driver on the auto. Vehicle calls these as it starts, drives, explodes and reassembles;
/// all tweens run on unscaled time like the auto's own.
/// </summary>
public class Sam : MonoBehaviour
{
    public Transform m_Hand;

    Vector3 m_RestPosition;

    void Awake()
    {
        m_RestPosition = transform.localPosition;
    }

    void KillTweens()
    {
        transform.DOKill(false);
        m_Hand.DOKill(false);
    }

    /// <summary>
    /// One pull of the starter: the hand yanks back and the body leans with it, then both return
    /// (0.6 s).
    /// </summary>
    public void SamStarterAnimate()
    {
        KillTweens();
        transform.localPosition = m_RestPosition;
        transform.localRotation = Quaternion.identity;
        m_Hand.localRotation = Quaternion.identity;

        m_Hand.DOLocalRotate(new Vector3(0, 0, -60.0f), 0.3f).SetEase(Ease.InCirc).SetLoops(2, LoopType.Yoyo).SetUpdate(true);
        transform.DOLocalRotate(new Vector3(0, 0, 8.0f), 0.3f).SetEase(Ease.InCirc).SetLoops(2, LoopType.Yoyo).SetUpdate(true);
    }

    /// <summary>
    /// Bobs with the running auto in the same 0.1 s yoyo as its top.
    /// </summary>
    public void SamAnimateLoop()
    {
        KillTweens();
        transform.localPosition = m_RestPosition;
        transform.localRotation = Quaternion.identity;
        m_Hand.localRotation = Quaternion.identity;

        transform.DOLocalMoveY(m_RestPosition.y - 0.05f, 0.1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
        m_Hand.DOLocalRotate(new Vector3(0, 0, 3.0f), 0.1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
    }

    /// <summary>
    /// Slumps when the auto explodes, with the same 0.3 s bounce as the parts.
    /// </summary>
    public void SamDown()
    {
        KillTweens();
        transform.DOLocalMoveY(m_RestPosition.y - 0.3f, 0.3f).SetEase(Ease.OutBounce).SetUpdate(true);
        transform.DOLocalRotate(new Vector3(0, 0, -20.0f), 0.3f).SetEase(Ease.OutBounce).SetUpdate(true);
        m_Hand.DOLocalRotate(new Vector3(0, 0, -45.0f), 0.3f).SetEase(Ease.OutBounce).SetUpdate(true);
    }

    /// <summary>
    /// Sits back up as the auto reassembles (0.5 s).
    /// </summary>
    public void SamUp()
    {
        KillTweens();
        transform.DOLocalMove(m_RestPosition, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);
        transform.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);
        m_Hand.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);
    }
}
