/*
 * Base class for enemy projectiles, covering spawn, expiry, hit handling and explosion. A bullet
 * is first set up by InitBullet, which marks it destroyed so that pools treat it as free and
 * triggers ignore it. Respawn brings it back, starts the Destroyme expiry timer, and clears the
 * destroyed flag. Collisions, Suck or the timer then end it through ExplodeAndDead or Destroy.
 * Destroy either deletes the object or hides it for reuse. Subclasses override Fire, Respawn and
 * Destroy to add their own motion and tween cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemyBullet : MonoBehaviour
{
    /// <summary>
    /// Shared by all bullets: each InitBullet call takes the current value and increments it, so
    /// IDs are handed out 0, 1, 2 and so on in set-up order.
    /// </summary>
    public static int             m_NextID = 0;

    /// <summary>
    /// While true, touching the "Auto" tag explodes the bullet without reporting player damage.
    /// </summary>
    public bool                   m_Sucking;
    public int    m_ID;
    public ExplosionEffect.eExplosionEffect     m_ExplosionEffect = ExplosionEffect.eExplosionEffect.EFFECT_PLANT_BULLET_EXPLOSION;
    public int                    m_ExplosionCount = 10;
    public int                    m_Damage = 40;
    public int                    m_GearAdd = 10;
    public float                  m_ExpireTime = 4.0f;
    /// <summary>
    /// True means inactive or already spent: OnTriggerEnter2D ignores the bullet, and pools such as
    /// Monkey's banana pool treat it as free.
    /// </summary>
    public bool                   m_Destroyed = true;
    public SoundManager.eSounds   m_ActivateSound = SoundManager.eSounds.LEVEL_SOUND_NONE;
    public SoundManager.eSounds   m_ExplosionSound = SoundManager.eSounds.LEVEL_SOUND_NONE; 
    /// <summary>
    /// Chooses what Destroy does: true removes the GameObject, false only deactivates it so it can
    /// be respawned.
    /// </summary>
    public bool                   m_Delete = true;
    public DynamicLoader.eObjectName  m_Owner = DynamicLoader.eObjectName.O_TOTAL;

    /// <summary>
    /// The end scale of the Suck shrink tween.
    /// </summary>
    private Vector3 m_SuckTargetScale =  new Vector3(0.1f, 0.1f, 0.1f);


    public enum eBulletType
    {
        BULLET_BEE_LASER                    = 0,
        BULLET_PLANT_BOMB                   = 1,
        BULLET_BUG_EGG                      = 2,
        BULLET_CRAB_LASER                   = 3,
        BULLET_CHICK_BOMB                   = 4,
        BULLET_PIRANHA_EGG                  = 5,
        BULLET_BABY_PIRANHA                 = 6,
        BULLET_TINY_MONKEY_BULLET           = 7,
        BULLET_SQUIRREL_ROCKET              = 8,
        BULLET_PUMPKIN                      = 9,
        BULLET_CHAMELEON_BOMB               = 10,
        BULLET_DOUBLE_MONKEY_BULLET_TOP     = 11,
        BULLET_MOSQUITO                     = 12,
        BULLET_CRANE_BOX                    = 13,
        BULLET_OSA_GUN_1                    = 14,
        BULLET_OSA_GUN_2                    = 15,
        BULLET_DRONE_BULLET                 = 16,
        BULLET_DOUBLE_MONKEY_BULLET_DOWN    = 17,
        BULLET_CROCODILE                    = 18,
        BULLET_WEB_FIRE                     = 19,
        BULLET_SNAKE_FIRE                   = 20,
        BULLET_CITY_BOUNCER_BALL            = 21,
        BULLET_CITY_CREATURE_BULLET         = 22,
        BULLET_ROTATE_GUN_BULLET            = 23,
        BULLET_DRAGON_FIRE_BULLET           = 24,
        BULLET_CRAB_BULLET                  = 25, 
    };
	/// <summary>
	/// Marks the new bullet as destroyed, so it stays inert until Respawn.
	/// </summary>
	public virtual void InitBullet() { m_ID = m_NextID++; m_Destroyed = true;
    }

    public virtual void PlaySound(SoundManager.eSounds sound, ulong delay = 0)
    {
        SoundManager.Instance.PlayClip(sound, delay);
    }



    /// <summary>
    /// Pulls the bullet to a point while it shrinks. Both tweens ignore the time scale, so they
    /// still run when the game is slowed or paused.
    /// </summary>
    public void Suck(Vector3 position, float time)
    {
        m_Sucking = true;
        iTween.MoveTo(this.gameObject, iTween.Hash("position", position, "time", time, "easetype", iTween.EaseType.easeOutExpo, 
                                                    "ignoretimescale", true, "name", "SuckingMovement")); 
        // The scale tween runs 0.1 s longer than the move, and its oncomplete is the step that
        // ends the suck. For time 0.5, the move ends at 0.5 s and SuckingComplete fires at 0.6 s.
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", m_SuckTargetScale, "time", time + 0.1f, "easetype", iTween.EaseType.easeOutSine, 
                                                    "islocal", true, "ignoretimescale", true, "oncomplete", "SuckingComplete")); 
    }

    /// <summary>
    /// Stops the named move tween and explodes the bullet through TakeDamage.
    /// </summary>
    public void SuckingComplete()
    {
        iTween.Stop(this.gameObject, "SuckingMovement");
        TakeDamage(100);
    }

    /// <summary>
    /// Revives a bullet for reuse: clears both flags, shows it and plays its activate sound.
    /// </summary>
    public virtual void Respawn()
	{
        m_Destroyed = false;
        m_Sucking = false;
		gameObject.SetActive(true);
        PlaySound(m_ActivateSound);
        // Any expiry timer left over from an earlier life is stopped first, so only one timer
        // counts down.
        StopCoroutine("Destroyme");
        // Unity cannot start a coroutine on an object that is inactive in the hierarchy, such as
        // one under a hidden parent, so the timer is only started when the object is live.
        if(gameObject.activeInHierarchy) 
        {
			StartCoroutine("Destroyme");
        }
	}

	public virtual void Fire(Vector3 dir) {}

    public virtual void ClearForce()
    {
        if(GetComponent<Rigidbody2D>()!=null)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Rigidbody2D>().angularVelocity = 0;
        }        
    }
	/// <summary>
	/// Ends the bullet without an effect or sound. The expiry coroutine and iTween and DOTween
	/// motion are stopped so that they cannot act on a reused bullet later.
	/// </summary>
	public virtual void Destroy()
	{
        StopCoroutine("Destroyme");
        m_Destroyed = true;
        m_Sucking = false;
        iTween.Stop(gameObject);
        Rigidbody2D rb = transform.GetComponent<Rigidbody2D>();
        if(rb != null)
        {
            rb.DOKill();
        }
		if(m_Delete)
        {
			Destroy(gameObject);
        }
        else
        {
			gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Kills DOTween tweens on the transform and the Rigidbody2D, so that no tween keeps targeting
    /// a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        transform.DOKill();
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if(rb != null)
        {
            rb.DOKill();
        }
    }

	/// <summary>
	/// Expiry timer started by Respawn: after m_ExpireTime seconds (4 by default) it calls Destroy.
	/// </summary>
	private IEnumerator Destroyme()
	{
        yield return new WaitForSeconds(m_ExpireTime);
        Destroy();
	}

    public void TakeDamage(int damage)
    {
        ExplodeAndDead();
    }

    /// <summary>
    /// Shows an explosion at the bullet, plays its explosion sound, then calls Destroy.
    /// </summary>
    public virtual void ExplodeAndDead()
    {
        ExplosionEffect e = BulletsCollector.Instance.GetExplosionEffect(m_ExplosionEffect);
        // The effect comes from a pool. If none is free, the bullet still plays its sound and is
        // destroyed, just with no particles.
        if(e != null)
        {
            // The effect is parented under DynamicLoader and placed at the bullet, so it stays in
            // the world after the bullet is hidden or deleted.
            e.transform.parent = DynamicLoader.Instance.transform;
            e.transform.position = transform.position;
            e.transform.rotation = Quaternion.identity;
            e.Emit(m_ExplosionCount);
        }
        PlaySound(m_ExplosionSound);
        Destroy();
    }

    /// <summary>
    /// Collision, stay and exit events all go to the same tag handler, so any contact phase with a
    /// tagged collider can end the bullet.
    /// </summary>
    public virtual void OnCollisionEnter2D(Collision2D other)
    {
        OnTriggerEnter2D(other.collider);
    }
    public virtual void OnTriggerStay2D(Collider2D other)
    {
        OnTriggerEnter2D(other);
    }

    public virtual void OnTriggerExit2D(Collider2D other)
    {
        OnTriggerEnter2D(other);
    }
    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        // This guard stops a bullet that is spent or not yet respawned from dealing damage or
        // exploding again.
        if(m_Destroyed)
        {
            return;
        }
		if(other.CompareTag("Auto"))
		{
            // A bullet being sucked still explodes on the player but deals no damage.
            if(!m_Sucking)
            {
			    Game.Instance.CollidedWithPlayer(m_Damage, m_Owner);
            }
			ExplodeAndDead();
		}
		if(other.CompareTag("Punch"))
		{
			ExplodeAndDead();
		}
		if(other.CompareTag("Ground"))
		{
			ExplodeAndDead();
		}
        // An "EndAction" collider removes the bullet quietly, with no explosion effect or sound.
        if(other.CompareTag("EndAction"))
        {
            Destroy();
        }
		if(other.CompareTag("PlayerBullet"))
		{
			ExplodeAndDead();
		}
    }

    public virtual void Update() 
	{
		
	}
}
