/*
 * Boss that shoots bananas from a private pool of five and adds bomb attacks once damaged. Start
 * builds the pool, starts the bobbing tweens and detaches the bomb machine. FixedUpdate fires a
 * free banana every 0.5 s while active. TakeDamage starts a repeating bomb call the first time
 * health drops below 70%, and updates the dot health bar. Deactivate cancels the bombs, clears the
 * one-shot flag and removes every BossBomb in the scene.
 */
using UnityEngine;
using DG.Tweening;

public class Monkey : Boss
{
    public TinyMonkeyBullet     m_BananaPrefab;
    /// <summary>
    /// Pool of five bullets. An entry is free when its m_Destroyed is true.
    /// </summary>
    private TinyMonkeyBullet[]  m_BananaBullets;
    public Transform            m_BananaBulletPosition;

    public BossBombMachine      m_BossBombMachine;

    /// <summary>
    /// Guards the bomb InvokeRepeating so that it is scheduled once per activation rather than once
    /// per hit.
    /// </summary>
    private bool                m_FiredBomb;
	private float               m_Timer;

    public MuzzleFire           m_MuzzleFire;

    public SpriteRenderer[]     m_HealthDots;
    public override void Start () 
	{
        base.Start();
        FixHealthBar();
        // Detached from the boss, so the bomb machine does not follow the boss's looping bob.
        m_BossBombMachine.transform.parent = null;

        iTween.MoveBy(m_BananaBulletPosition.gameObject, iTween.Hash("y", 0.05f, "time",0.4f, 
                                                            "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "islocal", true));

        iTween.MoveBy(gameObject, iTween.Hash("y", 3f, "time",2f, 
                                                            "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));

        int poolSize = 5;
        m_BananaBullets = new TinyMonkeyBullet[poolSize];
		for(int i=0;i<poolSize;i++)
		{
			m_BananaBullets[i] = Instantiate(m_BananaPrefab);
			// InitBullet leaves every banana marked destroyed, so the whole pool starts free.
			m_BananaBullets[i].InitBullet();
			m_BananaBullets[i].gameObject.SetActive(false);
		}
        CancelInvoke("LateActivate");

	}

    public override void TakeDamage(int damage)
    {
        base.TakeDamage(damage);
        float health = GetHealthPercentage();
       
        // The first hit that brings health below 70% starts FireBomb 0.1 s later and then every
        // second until Deactivate cancels it.
        if(health < 0.7f && !m_FiredBomb)
        {
            InvokeRepeating ("FireBomb", 0.1f, 1f);
            m_FiredBomb = true;
        }
        FixHealthBar();
    }

    /// <summary>
    /// Each dot stands for 300 health. Dots with an index up to the whole number of m_Health / 300
    /// stay solid red, and the rest fade to alpha 0.3. With 650 health, 650/300 is 2.17, so dots 0
    /// to 2 are solid.
    /// </summary>
    public void FixHealthBar()
    {
        int dotCount = m_HealthDots.Length;
        float health = m_Health / 300f;
        for(int i=0; i<dotCount; i++)
        {
            Color col = Color.red;
            if(i > (int)health)
            {
                col.a = 0.3f;
            }
            m_HealthDots[i].color = col;
        }
    }
    public void FireBomb()
    {
        m_BossBombMachine.Action();
    }
    
	public override void Activate()
	{
        base.Activate();
        Unpause();
	}
    public override void Deactivate()
    {
        base.Deactivate();
        m_FiredBomb = false;
        CancelInvoke("FireBomb");
        // Reuses the cleanup that destroys every BossBomb found in the scene.
        OnDestroy();
    }

    private void OnDestroy()
    { 
        CancelInvoke("Fire");
        BossBomb[] bossBombs = FindObjectsOfType<BossBomb>();
        int bombCount = bossBombs.Length;
        for(int j=0; j<bombCount; j++)
        {
            Destroy(bossBombs[j].gameObject);
        }
    }	
	
	/// <summary>
	/// Returns the first spent banana, already respawned, or null when all five are in flight.
	/// </summary>
	private TinyMonkeyBullet GetFreeBanana()
	{
		int bananaCount = m_BananaBullets.Length;
		for(int i=0; i<bananaCount; i++)
		{
			if(m_BananaBullets[i].m_Destroyed)
			{
				m_BananaBullets[i].Respawn();
				return m_BananaBullets[i];
			}
		}
		return null;
	}

	public override void FixedUpdate () 
	{
		base.FixedUpdate();
		if(m_Active)
        {
            m_Timer += Time.fixedDeltaTime;
            if(m_Timer > 0.5f)
            {
				TinyMonkeyBullet bullet = GetFreeBanana();
				if(bullet != null)
				{
			    	// The banana is zeroed, snapped to the muzzle's world position and rotation by
			    	// parenting with zero local values, then unparented. It then flies along its
			    	// own -right axis.
			    	bullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                	bullet.GetComponent<Rigidbody2D>().angularVelocity = 0;
					bullet.transform.parent = m_BananaBulletPosition;
					bullet.transform.localPosition = Vector3.zero;
					bullet.transform.localRotation = Quaternion.identity;
					bullet.transform.parent = null;
		            bullet.Fire(-bullet.transform.right);

                    m_MuzzleFire.Muzzle();
				}
                // The timer resets even when no banana was free, so the next try comes 0.5 s
                // later.
                m_Timer = 0;
            }
        }
	}
}
