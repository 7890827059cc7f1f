/*
 * Base class for pooled enemies, holding the dead, active, sucking and frozen flags, path-prefab
 * movement and the ways an enemy can end. Start calls InitEnemy to cache components and the base
 * move duration. Activate starts the move pattern and marks the enemy live, and subclasses
 * override FixedUpdate and Activate for their attacks. Damage, collision with the Auto tag, the
 * vacuum suck and bounds triggers all end in Die. Die stops tweens, unparents the enemy and
 * deactivates it so Respawn can reuse it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Enemy : MonoBehaviour
{
    public delegate void EnemyDeath();
    /// <summary>
    /// Static, so one subscriber hears about every enemy. It is raised only from TakeDamage, not
    /// from collisions or bounds.
    /// </summary>
    public static event EnemyDeath OnEnemyDead;

    public enum eEnemyType
    {
        ENEMY_MINION,
        ENEMY_PLANT,
        ENEMY_BUG,
        ENEMY_PIG,
        ENEMY_BEE,
        ENEMY_BAT,
        ENEMY_SPIDER,
        ENEMY_FOX,
        ENEMY_EEL,
        ENEMY_CRAB,
        ENEMY_JELLYFISH,
        ENEMY_PIRANA,
        ENEMY_SPIKEFISH,
        ENEMY_TINYMONKEY,
        ENEMY_CHICK,
        ENEMY_CROW,
        ENEMY_UWDRONE,
        ENEMY_SQUIRREL,
        ENEMY_HIPPO,
        ENEMY_CHAMELEON,
        ENEMY_DOUBLE_MONKEY,
        ENEMY_DRONES,
        ENEMY_MOSQUITO,
        ENEMY_DRAGON,
        ENEMY_SPARROW,
        ENEMY_CRAZY_KOALA,
        ENEMY_CROCODILE,
        ENEMY_EGG_CREATURE,
        ENEMY_CRANE,
        ENEMY_COCKROACH,
        
    };

    public ExplosionEffect.eExplosionEffect m_ExplosionEffect;

    public eEnemyType m_EnemyType;

    /// <summary>
    /// Starts true, so an enemy counts as dead until InitEnemy or Activate runs.
    /// </summary>
    public bool m_Dead = true;

    public Transform m_ExplosionPosition;
    
    public bool m_Active;

    /// <summary>
    /// Base duration captured in InitEnemy. SpeedMultiplier and Respawn derive from it, so it stays
    /// 0 until Start has run.
    /// </summary>
    float m_StartMoveDuration;

    public float m_MoveDuration = 2.0f;

    public int m_SuicideDamage = 30;

    public int m_GearAdd = 10;

    public bool m_Frozen = false;

    /// <summary>
    /// Rigidbody kinematic state saved by Suck and restored by SuckingComplete.
    /// </summary>
    bool m_KinematicBeforeSuck = false;

    public bool m_Sucking;

    public Animator m_Animator;
   
    public Rigidbody2D m_RigidBody;

    public SoundManager.eSounds m_ActivateSound = SoundManager.eSounds.LEVEL_SOUND_NONE;

    public SoundManager.eSounds m_FireSound = SoundManager.eSounds.LEVEL_SOUND_NONE;

    public SoundManager.eSounds m_DeathSound = SoundManager.eSounds.LEVEL_SOUND_NONE;

    public virtual void RadarBeamHit()
    {

    }

    public void Freeze()
    {
        // Repeat calls do nothing, and only the flag changes; no motion is stopped here.
        if(m_Frozen)
        {
            return;
        }
        m_Frozen = true;
       
    }

    public void Despicable()
    {
        iTween.ScaleBy(gameObject, iTween.Hash("amount", m_DespicableTargetScale, "time", 0.2f, "easetype", iTween.EaseType.easeOutExpo, "islocal", true ) );
        if(gameObject.activeInHierarchy)
        {
            // StartCoroutine cannot start on an inactive object, hence the check. The scale tween
            // runs either way.
            StartCoroutine("DespicableComplete");
        }
     
        
    }

    public void Deactivate()
    {
        m_Active = false;
    }

    Vector3 m_DespicableTargetScale = new Vector3(0.5f, 0.5f, 0.5f);
    public void DespicableMe()
    {
        // Stops all iTweens on this object and its children before the shrink and the delayed
        // 20-unit drop.
        iTween.Stop(gameObject, true);
        iTween.ScaleBy(gameObject, iTween.Hash("x", 0.6f, "y", 0.6f, "easetype", iTween.EaseType.linear, "islocal", true, "time", 0.1));
        iTween.MoveBy(gameObject, iTween.Hash("y", -20.0f, "easetype", iTween.EaseType.easeOutExpo, "time", 1.0f, "islocal", true, "delay", 0.2f));
    }

    IEnumerator DespicableComplete()
    {
        yield return new WaitForSeconds(0.05f);
        // After a 0.05 s pause the enemy drops 20 units in 0.2 s. The 0.6 s wait lets the drop
        // finish before Die deactivates it.
        iTween.MoveTo(gameObject, iTween.Hash("y", -20.0f, "easetype", iTween.EaseType.easeInExpo, "time", 0.2f, "islocal", true));
        yield return new WaitForSeconds(0.6f);
        Die();
        

    }

    public void Suck(Vector3 position, float time)
    {
        m_Sucking = true;
        // Clearing m_Active makes OnCollision and HitAuto ignore the player while the enemy is
        // pulled in.
        m_Active = false;

        if(m_RigidBody != null)
        {
            m_KinematicBeforeSuck = m_RigidBody.isKinematic;
        }
        
        iTween.MoveTo(gameObject, iTween.Hash("position", position, "time", time, "easetype", iTween.EaseType.easeOutExpo, "ignoretimescale", true  , "name", "SuckingMovement"));
        // The scale runs 0.1 s longer than the move, so its oncomplete SuckingComplete fires after
        // the move ends. Both tweens ignore time scale and are named, so Die and Respawn can stop
        // them by name.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), "time", time + 0.1f, "easetype", iTween.EaseType.easeOutSine, "islocal", true, "ignoretimescale", true, "oncomplete", "SuckingComplete", "name", "SuckingScale"));
        
    }

    public void SuckingComplete()
    {
        iTween.Stop(gameObject, "SuckingMovement");
        if (m_RigidBody != null)
        {
            m_RigidBody.isKinematic = m_KinematicBeforeSuck;
        }
        // TakeDamage is skipped when Game.Instance.TakingDamage is off or the enemy is already
        // dead, but Die below runs either way. The base TakeDamage does not use the amount.
        TakeDamage(1500);
        Die();
    }

    public bool isDead()
    {
        return m_Dead;
    }

    public virtual void InitEnemy()
    {
        m_RigidBody = GetComponent<Rigidbody2D>();
        m_Animator = GetComponent<Animator>();
        m_StartMoveDuration = m_MoveDuration;
        m_Dead = false;

    }

    public void Punch(float punchVelocity, Vector2 contactNormal)
    {

        m_Active = false;
        // Marked dead before the fling so damage and collisions stop counting. The object stays
        // active and tumbles under physics.
        m_Dead = true;
        if (m_RigidBody != null)
        {

            m_RigidBody.isKinematic = false;
            
            m_RigidBody.angularVelocity = Random.Range(-150f, 150f);

            BoxCollider2D[] boxCol2D = GetComponents<BoxCollider2D>();
            for (int i = 0; i < boxCol2D.Length; i++)
            {
                boxCol2D[i].enabled = false;
            }
            // The impulse points away from the contact: with punchVelocity 2 and a unit normal,
            // its magnitude is 9.
            m_RigidBody.AddForce(punchVelocity * 4.5f * -contactNormal, ForceMode2D.Impulse);

        }
        
    }

    public virtual void PlaySound(SoundManager.eSounds sound , ulong delay = 0)
    {
        SoundManager.Instance.PlayClip(sound, delay);
    }

    public virtual void Respawn()
    {
        print(this.name);
        m_Dead = false;
        m_Frozen = false;
        m_Sucking = false;
        m_Active = false;
        // Undoes any SpeedMultiplier from the previous life.
        m_MoveDuration = m_StartMoveDuration;
        gameObject.SetActive(true);
        iTween.Stop(gameObject, "SuckingMovement");
        iTween.Stop(gameObject, "SuckingScale");
    }
    public virtual void Die()
    {
        BoxCollider2D boxCol2D = GetComponent<BoxCollider2D>();
        if (boxCol2D != null)
        {
            boxCol2D.enabled = false;
        }
        m_Dead = true;
        m_Sucking = false;
        m_Frozen = false;

        iTween.Stop(gameObject, "SuckingMovement");
        iTween.Stop(gameObject, "SuckingScale");

        m_Active = false;

        if (m_RigidBody != null)
        {
            m_RigidBody.DOKill();
        }
        transform.DOKill();
        // Detaches the enemy from its temporary path object, which SetMovementLevel has scheduled
        // for Destroy after 4 s along with its children.
        transform.parent = null;
        // Deactivating the object also stops every coroutine running on it.
        gameObject.SetActive(false);

    }

    public void SpeedMultiplier(float mul)
    {
        // Scales from the base value, not the current one, so repeated calls don't compound. Base
        // 2.0 with mul 0.5 gives 1.0, so MoveForward covers 30 units in 1 s.
        m_MoveDuration = m_StartMoveDuration * mul;
    }
    public void SpawnDeath()
    {
        StartCoroutine(SpawnDeadEffects());
    }
    IEnumerator SpawnDeadEffects()
    {
       
        // The pooled explosion goes under DynamicLoader and is placed at m_ExplosionPosition when
        // set, otherwise at the enemy.
        ExplosionEffect explosion = BulletsCollector.Instance.GetExplosionEffect(m_ExplosionEffect);
        if (explosion != null)
        {
            explosion.transform.parent = DynamicLoader.Instance.transform;
            if (m_ExplosionPosition != null)
            {
                explosion.transform.position = m_ExplosionPosition.position;
            }
            else
            {
                explosion.transform.position = transform.position;
            }
            explosion.Emit(2);
            
        }
        // The code up to this yield runs at once inside StartCoroutine. Callers that call Die
        // right afterwards deactivate the object, which ends this coroutine before its own Die.
        yield return new WaitForSeconds(0.1f);
        Die();
       
    }
    public void Death()
    {
        StartCoroutine(SpawnDeadEffects());
        Die();
    }

    public virtual void OnDestroy()
    {
        transform.DOKill();
        // Fetched again here because OnDestroy can run on an object whose InitEnemy never ran.
        m_RigidBody = GetComponent<Rigidbody2D>();
        if (m_RigidBody != null)
        {
            m_RigidBody.DOKill();
        }
    }

    public virtual void TakeDamage(int damage)
    {
        // Damage is gated globally by the game. Together with the dead check, this raises the
        // event at most once per life.
        if (!Game.Instance.TakingDamage)
        {
            return;
        }
        if(m_Dead)
        {
            return;
        }

       if( OnEnemyDead != null )
        {
            OnEnemyDead.Invoke();
        }

        PlaySound(m_DeathSound);
        m_Dead = true;
        m_Active = false;

        StartCoroutine(SpawnDeadEffects());
        Die();
    }


    public virtual void Activate()
    {
        BoxCollider2D boxCol2D = GetComponent<BoxCollider2D>();
        if (boxCol2D != null)
        {
            boxCol2D.enabled = true;
        }

        m_Animator = GetComponent<Animator>();
        if (m_Animator != null )
        {
            // Rewinds layer 0 to the start of its default state, so a reused enemy does not resume
            // a half-played animation.
            m_Animator.playbackTime = 0;
            m_Animator.Play(0, 0, 0.0f);
        }
        
        // The path is set up before the flags, so the enemy is already parented to its path when
        // it goes live.
        SetMovementLevel();
        m_Active = true;
        m_Dead = false;
        m_Sucking = false;

        PlaySound(m_ActivateSound);
    }

  

    private void OnCollisionEnter2D(Collision2D coll)
    {
        OnCollision(coll.gameObject);
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        // Leaving contact is handled like entering it. The m_Active check turns the second call
        // into a no-op once the enemy has died.
        OnCollision(coll.gameObject);
    }

    void OnCollision(GameObject other)
    {
        if (other.CompareTag("Auto"))
        {
            if (!m_Active)
            {
                return;
            }
            if (!m_Sucking)
            {
                // Reads ObjectIDCard from this object only, whereas HitAuto also searches parents.
                ObjectIDCard objCard = transform.GetComponent<ObjectIDCard>();
                Game.Instance.CollidedWithPlayer(m_SuicideDamage, objCard.m_ObjectID);
            }
           
            m_Dead = true;
            m_Active = false;
            StartCoroutine(SpawnDeadEffects());
            Die();
        }
    }
    [System.Serializable]
    public class MovePattern
    {
        public Curves.eCurves m_MoveCurve;
        public float m_MoveSpeed;
        public Ease m_EaseType;
    }

    public MovePattern[] m_MovePatterns;

    public int m_CurrentLevel = 0;

    public DOTweenPath m_Path;

    public Tween m_Tween;

    public void SetMovementLevel()
    {

        // Enemies without patterns get no path here and rely on their own movement.
        if (m_MovePatterns.Length == 0)
        {
            return;
        }
        // m_CurrentLevel must index m_MovePatterns. The path prefab is cloned at the enemy's
        // position, and the enemy becomes its child at local zero so the path tween carries it.
        GameObject tempPath = Instantiate(Curves.Instance.GetPath(m_MovePatterns[m_CurrentLevel].m_MoveCurve),transform.position , Quaternion.identity);
        tempPath.gameObject.SetActive(true);
        transform.parent = tempPath.transform;
        transform.localPosition = Vector3.zero;
        Destroy(tempPath.gameObject, 4.0f);
        m_Path  = tempPath.GetComponent<DOTweenPath>();
        
        m_Tween = m_Path.GetTween();
        
        m_Tween.SetEase(m_MovePatterns[m_CurrentLevel].m_EaseType);

        // Speed multiplies the tween's time scale, so a speed of 2 plays the path twice as fast.
        m_Tween.timeScale = m_Tween.timeScale * m_MovePatterns[m_CurrentLevel].m_MoveSpeed;
        // Subclasses override WayPointChangeCallBack to act at each waypoint.
        m_Tween.OnWaypointChange(WayPointChangeCallBack);
        m_Path.DOPlay();
    }
    public virtual void WayPointChangeCallBack(int point)
    {

    }
    public void HitAuto()
    {
        if (!m_Active)
        {
            return;
        }
        if(m_Dead)
        {
            return;
        }
        ObjectIDCard objCard = GetComponentInParent<ObjectIDCard>();
        Game.Instance.CollidedWithPlayer(m_SuicideDamage, objCard.m_ObjectID);
        m_Dead = true;
        m_Active = false;
        StartCoroutine(SpawnDeadEffects());
        Die();
    }

    public virtual void OnTrigger(GameObject other)
    {
        if (other.CompareTag("Auto"))
        {
            // HitAuto checks active and dead itself, so repeated stay calls hurt the player only
            // once.
            HitAuto();

        }
        if (other.CompareTag("Bounds"))
        {
            // Only bounds whose name contains Left kill the enemy.
            if (other.name.Contains("Left"))
            {
                Die();
            }

        }
        if (other.CompareTag("StartAction"))
        {
            // StartAction only switches the enemy on; it does not start movement.
            if (m_Active)
            {
                return;
            }
            print("aa");
            m_Active = true;
        }
        if (other.CompareTag("EndAction"))
        {
            Die();
        }
      
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        OnTrigger(other.gameObject);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // Stay and exit also route to OnTrigger, so every branch above must tolerate repeated
        // calls.
        OnTrigger(other.gameObject);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        OnTrigger(other.gameObject);
    }

    public void MoveForward()
    {
        transform.DOKill();
        // Kills other transform tweens, then moves 30 units left over m_MoveDuration.
        transform.DOMoveX(transform.position.x - 30, m_MoveDuration).SetEase(Ease.Linear);
    }

    public virtual void FixedUpdate()
    {

    }

    public virtual void Start()
    {
        InitEnemy();
    }

    public void StartPauser()
    {
        // Restarting by name keeps overlapping pauses from re-enabling the component early.
        StopCoroutine("Pause");
        StartCoroutine("Pause");
    }
    IEnumerator Pause()
    {
        Enemy enemy = GetComponent<Enemy>();
        if (enemy != null)
        {
            // A disabled component skips FixedUpdate, but this coroutine keeps running, so it can
            // turn the component back on after 0.4 s.
            enemy.enabled = false;
        }
        yield return new WaitForSeconds(0.4f);
        if (enemy != null)
        {
            enemy.enabled = true;
        }
    }
}
