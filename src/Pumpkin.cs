/*
 * Falling bomb bullet. It respawns at zero scale and stays invisible until Fire grows it to half
 * size in 0.3 s while it drops 20 units over 2 s. Destroy, Respawn and ExplodeAndDead kill its
 * tweens, so a pooled pumpkin never keeps moving from a past life.
 */
using UnityEngine;
using DG.Tweening;

public class Pumpkin : EnemyBullet 
{
	public bool m_Fired;

    private Vector3     m_FireScale = new Vector3(0.5f, 0.5f, 0.5f);
	public override void InitBullet()
	{
		base.InitBullet();	
	}
    public override void Destroy()
    {
        m_Fired = false;
        transform.DOKill();
        base.Destroy();
    }

	public override void Respawn()
	{
		base.Respawn();
		transform.DOKill();
        m_Fired = false;
        // Zero scale keeps it hidden until Fire runs.
        transform.localScale = Vector3.zero;
	}
	
    public void OnDestroy()
    {
    	transform.DOKill();
	}

    public override void Fire(Vector3 dir)
   	{
   		m_Fired = true;
   		transform.DOKill();
   		transform.DOScale(m_FireScale, 0.3f).SetEase(Ease.Linear);
   		transform.DOMoveY(transform.position.y-20, 2f).SetEase(Ease.Linear);
   	}
    public override void ExplodeAndDead()
    {
    	transform.DOKill();
    	base.ExplodeAndDead();
    }
}
