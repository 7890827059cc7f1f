/*
 * Implements a fired bullet whose life cycle is InitBullet once, then Respawn, then Zoom to launch
 * it, ending in Die or a timed Reset that hides it again. Both 2D trigger callbacks feed
 * DoCollision, which picks a reaction by the other collider's tag or layer. On a hit it applies
 * damage, asks the shared BulletsCollector for an explosion effect, and dies. The m_Done and
 * m_SpawnedExplosion flags make each life react to at most one hit and spawn at most one
 * explosion.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Bullet : MonoBehaviour     //bullet that will be fired by this player
  {
    /// <summary>
    /// Per-layer explosion setup; the first entry whose mask holds the hit layer wins.
    /// </summary>
    [System.Serializable]
    public class ExplosionEffectsExtended
    {
      public LayerMask m_Layer;
      public Vector3 m_Rotation;
      public ExplosionEffect.eExplosionEffect m_ExplosionEffectType;
    }
    
    /// <summary>
    /// Only fetched in InitBullet, so it stays null if InitBullet is never called.
    /// </summary>
    DontGoThroughThings m_DontGoThroughThings;
    public int m_Damage = 140;
    public float m_ImpulseForce = 10;
    public bool m_Done = false;
    /// <summary>
    /// When set, Die destroys the object instead of only deactivating it.
    /// </summary>
    public bool m_Destroy = false;
    /// <summary>
    /// Seconds after Respawn until Reset hides the bullet.
    /// </summary>
    public float m_ResetTime = 2;
    protected Rigidbody2D m_RigidBody;
    public ExplosionEffectsExtended[] m_ExplosionEffectsInfo;
    public GameObject m_BulletShowObject;

    /// <summary>
    /// Set by the first SpawnExplosion of a life and cleared by Respawn.
    /// </summary>
    bool m_SpawnedExplosion = false;

    public ExplosionEffect.eExplosionEffect GetEffectType(int layer)
    {
      int size = m_ExplosionEffectsInfo.Length;
      for (int i = 0; i < size; i++)
      {
        // Shift binds tighter than &, so this tests bit layer of the mask: for layer 8 the bit is
        // 256, and a mask value of 768 gives 768 & 256 = 256 > 0.
        bool isInMask = (m_ExplosionEffectsInfo[i].m_Layer.value & 1 << layer) > 0;
        if (isInMask)
          return m_ExplosionEffectsInfo[i].m_ExplosionEffectType;
      }
      // Fallback effect when no entry's mask holds the layer.
      return ExplosionEffect.eExplosionEffect.EFFECT_VULCAN_BULLET_BURST ;
    }
    public Vector3 GetRotation(int layer)
    {
      int size = m_ExplosionEffectsInfo.Length;
      for (int i = 0; i < size; i++)
      {
        bool isInMask = (m_ExplosionEffectsInfo[i].m_Layer.value & 1 << layer) > 0;
        if (isInMask)
          return m_ExplosionEffectsInfo[i].m_Rotation;
      }
      // No rotation when no entry's mask holds the layer.
      return Vector3.zero ;
    }
    public void OnDestroy()
    {
      if (m_RigidBody != null )
        m_RigidBody.DOKill(false);

      
    }
    /// <summary>
    /// Target of the timed Invoke from Respawn and called directly by Die; freezes physics and
    /// hides the bullet.
    /// </summary>
    public virtual void Reset ()
    {
      if (m_RigidBody != null)
        m_RigidBody.isKinematic  = true ;
      gameObject.SetActive(false);
    }
    public virtual void Start() 
    {
      // Zoom fetches the body again, so launching does not depend on Start having run.
      m_RigidBody = GetComponent<Rigidbody2D>();  
    }

    public virtual void InitBullet()
    {
      m_DontGoThroughThings = GetComponent <DontGoThroughThings>();
      gameObject.SetActive(false);
      // Marks the pooled bullet as done so any trigger before Respawn is ignored.
      m_Done  = true ;
    }

    public virtual void Respawn( )
    {
      if (m_RigidBody != null)
        m_RigidBody.isKinematic = true;
      m_SpawnedExplosion = false;
      m_Done = false;

      if (m_BulletShowObject != null)
        m_BulletShowObject.gameObject.SetActive(false);
      GetComponent<Collider2D>().enabled = true;
      gameObject.SetActive(true);
      // Cancelling first keeps repeated respawns from stacking several Reset timers.
      CancelInvoke("Reset");
      Invoke("Reset", m_ResetTime);
      
    }

    public virtual void Die()
    {
      if (m_BulletShowObject != null)
        m_BulletShowObject.gameObject.SetActive(true);
      m_Done = true;
      GetComponent<Collider2D>().enabled = false;
      // Destroy takes effect at the end of the frame, so the Reset below still runs.
      if (m_Destroy)
        Destroy (gameObject);
      // Stops a pending re-show from Zoom firing after death.
      CancelInvoke("EnableParticleEffect");
      Reset();


    }

    public void EnableParticleEffect()
    {
      if (m_BulletShowObject != null)
        m_BulletShowObject.SetActive(true);
    }
    public virtual void Zoom(Vector3 dir)
    {
      if (m_BulletShowObject != null)
        m_BulletShowObject.SetActive(false);
      CancelInvoke("EnableParticleEffect");
      Invoke("EnableParticleEffect" , 0.01f);
      if (m_DontGoThroughThings != null)
        m_DontGoThroughThings.Awake();
      if (GetComponent<AudioSource>() != null)
        GetComponent<AudioSource>().Play();
      
      m_RigidBody = GetComponent<Rigidbody2D>();
      if (m_RigidBody != null)
      {
        m_RigidBody.isKinematic = false;
        m_RigidBody.angularVelocity = 0;
        m_RigidBody.velocity = Vector2.zero ;
        // Impulse is dir scaled by m_ImpulseForce; dir (1,0,0) with force 10 adds 10 units of
        // impulse along x, giving velocity 10 divided by the mass.
        m_RigidBody.AddForce((Vector2)dir * m_ImpulseForce, ForceMode2D.Impulse);
        CancelInvoke("Die");
        // Timed death is only scheduled when a rigidbody exists.
        Invoke("Die", 3);
      }
        
    }
    public virtual void DoCollision(Collider2D other)
    {
      // Enter and Stay both call in here, so this guard keeps one bullet from hitting twice.
      if (m_Done)
        return;
      if (other.CompareTag("Enemy"))
      {
        Enemy e = other.GetComponent<Enemy>();           
        // An Enemy tag without an Enemy component leaves the bullet alive.
        if (e == null) return;
        e.TakeDamage(m_Damage);
        SpawnExplosion(other.gameObject.layer);
        Die();
      }
      else if (other.CompareTag("Ground"))
      {
        SpawnExplosion(other.gameObject.layer);
        Die();
      }
      else if (other.CompareTag("Obstacles"))
      {
        Obstacle o = other.GetComponent<Obstacle>();
        if (o != null)
        {
          print("obstacle hit " + o.name + " " + o.m_Destroyed);
          // Hitting an obstacle that is already destroyed returns without dying, so the bullet
          // passes through.
          if (o.m_Destroyed)
            return;
          o.Hit();
        }
        Breaker b = other.GetComponent<Breaker>();
        if (b != null) b.Break();

        HitBlastObject h = other.GetComponent<HitBlastObject>();
        if (h != null) h.Hit();

        DamageStateObject dso = other.GetComponent<DamageStateObject>();
        if (dso != null)
          dso.Hit();

        SpawnExplosion(other.gameObject.layer);
        Die();
      }
      else if (other.CompareTag("Breaker"))
      {
        Breaker b = other.GetComponent<Breaker>();
        // A Breaker-tagged collider without a Breaker component is ignored.
        if (b != null)
        {          
          b.Break();
          SpawnExplosion(other.gameObject.layer);
          Die();
        }
      }
      else if (other.gameObject.layer == LayerMask.NameToLayer("EnemyBullet"))
      {
        EnemyBullet eb = other.GetComponent<EnemyBullet>();
        eb.TakeDamage(100);
        SpawnExplosion(other.gameObject.layer);
        Die();
      }
      else if (other.CompareTag("Boss"))
      {
        // Damages whichever Boss the scene search finds, not a component on the collider; the glow
        // below still runs if none is found.
        Boss b = Boss.FindObjectOfType<Boss>();
        if (b != null)
        {
          b.TakeDamage(25);
          SpawnExplosion(other.gameObject.layer);
          Die();
        }
        GlowSpots gs = other.GetComponentInChildren<GlowSpots>();
        if (gs != null) gs.Glow();

      }
      else if (other.CompareTag("Bounds"))
      {
        // Leaving the bounds dies without an explosion.
        Die();
      }
      
    }
    public virtual void OnTriggerStay2D(Collider2D other)
    {
      DoCollision(other);
    }
    public virtual void OnTriggerEnter2D(Collider2D other)
    {
      DoCollision(other);
    }

    public virtual void SpawnExplosion(int layer)
    {
      if (m_SpawnedExplosion)
        return;
      m_SpawnedExplosion = true;
      // Returns early when the collector hands back null, for example after game over.
      ExplosionEffect ee = BulletsCollector.Instance.GetExplosionEffect(GetEffectType(layer));
      if (ee == null) return;
      ee.transform.position = transform.position;
      ee.transform.rotation = Quaternion.Euler(GetRotation(layer));
      ee.Emit(1);
     
    }

    public virtual void Update()
    {
     
    }

  }
