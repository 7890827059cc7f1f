/*
 * Three-phase boss. On activation it bobs and runs two guns on timers. Gun 1 fires every second
 * after 5 s, and gun 2 every 5 s after 15 s. Once health falls below 70%, a missile machine
 * starts, and below 40% an alien ship joins. Each of those calls brings the part in or fires it.
 * Deactivate cancels these schedules, clears the phase flags and resets the parts.
 */
using UnityEngine;

public class Osa : Boss 
{
	public EnemyGun			m_Gun1;
	public EnemyGun			m_Gun2;
	public EnemyGun			m_Gun3;

	/// <summary>
	/// Each phase flag ensures its repeating call is scheduled only once per activation.
	/// </summary>
	private bool m_FiredMissile;
	public BossMissileMachine m_MissileMachine;

	private bool m_FiredAlien;
	public BossAlienShip	m_BossAlienShip;

    public GameObject       m_Chicken;

	public override void Start () 
	{
        base.Start();
	}

	public override void Activate()
	{
		// A second Activate returns early, so the bob tween and gun schedules are never stacked.
		if(m_Active)
		{
			return;
		}
        base.Activate();
        iTween.MoveBy(gameObject, iTween.Hash(  "y", -0.2f, "time", 0.8f, 
                                                "looptype", iTween.LoopType.pingPong, 
                                                "easetype", iTween.EaseType.easeInOutQuad));
        CancelInvoke("Gun1Fire");
        InvokeRepeating("Gun1Fire", 5f, 1f);
		CancelInvoke("Gun2Fire");
		InvokeRepeating("Gun2Fire", 15f, 5f);
		m_Active = true;

        Unpause();
	}

    public override void Deactivate()
    {
        base.Deactivate();
        m_FiredMissile = false;
        m_FiredAlien = false;
        CancelInvoke("FireMissile");
        CancelInvoke("FireAlien");
        ResetParts();
    }

    /// <summary>
    /// Called from Deactivate to reset the alien ship and the missile machine.
    /// </summary>
    private void ResetParts()
    { 
        CancelInvoke("Fire");
		m_BossAlienShip.Reset();
		m_MissileMachine.Reset();
    }

	private void Gun1Fire()
	{
		SoundManager.Instance.PlayClip(SoundManager.eSounds.LEVEL_SOUND_CHAMELEON_SPIT);
		m_Gun1.Fire(30f);
	}	

	private void Gun2Fire()
	{
		SoundManager.Instance.PlayClip(SoundManager.eSounds.LEVEL_DRONE_FIRE);
		m_Gun2.Fire(100f);
	}

    public override void TakeDamage(int damage)
    {
        // When this hit will bring health to zero or below, the chicken is detached first, so it
        // is no longer a child when the base damage handling runs.
        if(m_Health - damage <= 0)
        {
            m_Chicken.gameObject.transform.parent = null;
        }
        base.TakeDamage(damage);
        float health = GetHealthPercentage();
       
        // One hit can cross both thresholds: dropping from 80% to 30% starts missiles and aliens
        // together, each 0.1 s later and then every 3 s.
        if(health < 0.7f && !m_FiredMissile)
        {
            InvokeRepeating ("FireMissile", 0.1f, 3);
            m_FiredMissile = true;
        }
		if(health < 0.4f && !m_FiredAlien)
        {
            InvokeRepeating ("FireAlien", 0.1f, 3);
            m_FiredAlien = true;
        }
    }



	/// <summary>
	/// While the ship's m_In flag is false, each call brings it in. Once the flag is true, calls
	/// fire it instead. FireMissile follows the same pattern.
	/// </summary>
	public void FireAlien()
	{
		if(!m_BossAlienShip.m_In)
		{
			m_BossAlienShip.BringIn();
		}
		else
		{
			m_BossAlienShip.Fire();
		}
	}

    public void FireMissile()
    {
        if(!m_MissileMachine.m_In)
        {
            m_MissileMachine.BringIn();
        }
        else
        {
            m_MissileMachine.Fire();
        }
    }
}
