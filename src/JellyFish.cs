/*
 * Floating enemy that rises 2 units over m_Time seconds, pauses 0.3 s, and repeats from wherever
 * it ended, so it keeps climbing while active.
 */
using UnityEngine;
using DG.Tweening;

public class JellyFish : Enemy 
{
	public float m_Time = 2f;

    public override void InitEnemy()
    {
        base.InitEnemy();
    }

    public override void Activate()
    {
        base.Activate();
        MoveUp();
    }
    private void ResetMoveUp()
    {
        Invoke("MoveUp", 0.3f);
    }
    private void MoveUp()
    {
        // Existing tweens are killed first, so a repeated Activate does not stack a second rise on
        // the first.
        transform.DOKill();
        transform.DOMoveY(transform.position.y + 2, m_Time).SetEase(Ease.InOutQuad).OnComplete(ResetMoveUp);
    }

    void OnDrawGizmos() 
    {
		Gizmos.color = Color.white;
		Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
