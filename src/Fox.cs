/*
 * Diving enemy driven by a small timed state machine in FixedUpdate. It idles until the player
 * lies clearly above or below it. It then enters an attack state, which after just over 0.1 s
 * gives way to a wing-spread state. Both of those states steer it toward the player each physics
 * step. ChangeState resets the shared timer that the attack state measures.
 */
using UnityEngine;

public class Fox : Enemy
{
    public enum eState
    {
        STATE_IDLE,
        STATE_ATTACK,
        STATE_SPREAD_WINGS,
    };

    public eState m_CurrentState;
    /// <summary>
    /// Counts physics time since the last ChangeState. It advances whenever the fox is not dead.
    /// </summary>
    private float m_Timer;
    public override void InitEnemy()
    {
        base.InitEnemy();
        ChangeState(eState.STATE_IDLE);
    }

    void OnDrawGizmos() 
    {
        Gizmos.color = Color.gray;
        Gizmos.DrawSphere(transform.position, 1);
    }

    private void ChangeState(eState state)
    {
        m_CurrentState = state;
        m_Timer = 0;
    }

    /// <summary>
    /// Turns the fox so that its down axis points at the player, then moves it 10 units per second
    /// along that direction. With the player at lower right, tdir is (0.707, -0.707), the angle is
    /// 45 and the sign is +1, so the rotation is +45 degrees.
    /// </summary>
    private void FallDown()
    {
        Vector3 ppos = Game.Instance.m_PlayerVehicle.transform.position;
        Vector3 tdir = (ppos - transform.position).normalized;

        // Vector2.Angle is unsigned (0 to 180); the side the player is on gives the tilt its sign.
        float angle = Vector2.Angle(-Vector2.up, tdir);

        transform.rotation = Quaternion.Euler(0, 0, angle * Mathf.Sign(tdir.x));


        Vector3 pos = transform.position;
        pos += tdir * 10 * Time.fixedDeltaTime;
        transform.position = pos;
    }
    /// <summary>
    /// The direction is normalised, so 0.3 means the player is more than about 17.5 degrees above
    /// or below horizontal.
    /// </summary>
    public bool ShouldAttack()
    {
        Vector3 ppos = Game.Instance.m_PlayerVehicle.transform.position;
        Vector3 tdir = (ppos - transform.position).normalized;

        return Mathf.Abs(tdir.y) > 0.3f;
    }
	public override void FixedUpdate () 
	{
        if(m_Dead)
        {
            return;
        }
		base.FixedUpdate();
        m_Timer += Time.fixedDeltaTime;

        if(m_Active)
        {
            switch(m_CurrentState)
            {
                case eState.STATE_IDLE: 
                {
                    if(ShouldAttack())
                    {
                        ChangeState(eState.STATE_ATTACK);
                    }
                }
                break;

                case eState.STATE_ATTACK: 
                {
                    FallDown();
                    if(m_Timer > 0.1f)
                    {
                        ChangeState(eState.STATE_SPREAD_WINGS);
                    }
                }
                break;

                case eState.STATE_SPREAD_WINGS:  
                {
                    FallDown();
                }
                break;
            }
        }
	}
}
