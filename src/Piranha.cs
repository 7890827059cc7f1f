/*
 * Swimming enemy that, while active, lays an egg bullet every 0.5 s. Each egg is parented under
 * DynamicLoader, shrunk to a tenth of full size, placed at m_EggSpawnPosition and fired along the
 * piranha's right axis, with the fire sound played. If no egg is free in the pool, that cycle lays
 * nothing but still restarts the timer.
 */
using UnityEngine;
using DG.Tweening;

public class Piranha : Enemy 
{
    public enum eState
    {
        STATE_MOVING,
        STATE_LAYEGG,
    };
    
	public GameObject 	m_PiranaEgg;
	public Transform 	m_EggSpawnPosition;
    public SpriteRenderer m_Glowsprite;
	
    private float       m_Timer;

    public eState       m_CurrentState;
    /// <summary>
    /// Eggs are set to this scale after parenting, so their size is relative to DynamicLoader and
    /// not to the piranha.
    /// </summary>
    private Vector3     m_PiranhaEggLocalScale = new Vector3(0.1f, 0.1f, 0.1f);

    public override void InitEnemy()
    {
        base.InitEnemy();
    }
    public override void Activate()
    {
        base.Activate();
        MoveForward();
    }

    private void Glow(float val)
    {
        m_Glowsprite.color = Color.Lerp(Color.white, Color.black, val);
    }

    void OnDrawGizmos() 
    {
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 1f);
    }

    /// <summary>
    /// Records the state and restarts the timer that FixedUpdate uses for egg spacing.
    /// </summary>
    private void ChangeState(eState state)
    {
        m_CurrentState = state;
        switch(m_CurrentState)
        {
            case eState.STATE_MOVING: 
            {
                
            }
            break;

            case eState.STATE_LAYEGG:
            {

            }
            break;
        }
        m_Timer = 0;
    }

	public override void FixedUpdate () 
	{
		if(m_Active)
        {
            m_Timer += Time.fixedDeltaTime;
            if(m_Timer > 0.5f)
            {
				EnemyBullet bullet =  BulletsCollector.Instance.GetBullet(EnemyBullet.eBulletType.BULLET_PIRANHA_EGG);
				if(bullet != null)
				{
					bullet.transform.parent = DynamicLoader.Instance.transform;
					bullet.transform.localScale = m_PiranhaEggLocalScale;
					bullet.transform.position = m_EggSpawnPosition.position;
		            bullet.Fire(transform.right);

                    SoundManager.Instance.PlayClip(m_FireSound);
				}
                m_Timer = 0;
            }
        }
		// Egg timing runs before the base physics update here.
		base.FixedUpdate();
	}
}
