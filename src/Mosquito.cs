/*
 * Enemy that waits until the player is within 18 units horizontally, then bobs forever between its
 * height and y = -5. Activate and Die kill the bob tween.
 */
using UnityEngine;
using DG.Tweening;

public class Mosquito : Enemy 
{
	/// <summary>
	/// Set once the bob starts, so the tween is created only once instead of on every physics step.
	/// </summary>
	public bool m_Flying;
	public override void Activate()
	{
		base.Activate();
		m_Flying = false;
        transform.DOKill();
	}
	public override void Die()
	{
		transform.DOKill();
		base.Die();
	}
	void OnDrawGizmos() 
    {
		Gizmos.color = new Color(0.5f, 0.2f, 0.3f, 1);
		Gizmos.DrawSphere(transform.position, 0.2f);
    }

	public override void FixedUpdate () 
	{
        if(m_Dead)
        {
            return;
        }

		if(m_Active )
		{
			if(m_Flying)
			{
				return;
			}

            Vector3 ppos = Game.Instance.m_PlayerVehicle.transform.position;
            float distance = ppos.x - transform.position.x;
            distance = distance > 0 ? distance : -distance;

			if(distance < 18f)
			{
				transform.DOKill();
				// The duration is random in 0.4–0.9 s, so nearby mosquitoes bob out of step. The
				// yoyo loop alternates between its start height and -5.
				transform.DOMoveY(-5f, Random.Range(0.4f, 0.9f)).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
				m_Flying = true;
			}
		}
	}
}
