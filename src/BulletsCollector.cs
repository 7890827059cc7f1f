/*
 * Pools enemy bullets and explosion effects by type behind a static Instance. Start pre-creates
 * m_NumInstance objects per collection. GetBullet and GetExplosionEffect search the collection of
 * the requested type for a free object, respawn it and return it. When none is free, the pool
 * grows by exactly one.
 */
using UnityEngine;
using System.Collections.Generic;


public class BulletsCollector : MonoBehaviour
{
  [System.Serializable]
  public class BulletCollection
  {
      public EnemyBullet.eBulletType m_BulletType;
      public EnemyBullet m_BulletPrefab;
      public int m_NumInstance = 2;
      public List<EnemyBullet> m_BulletsInstances = new List<EnemyBullet>();

      /// <summary>
      /// With m_NumInstance 2, two instances are made per collection.
      /// </summary>
      public void FillBullets(Transform parent)
      {
        for (int i = 0; i < m_NumInstance; i++)
        {
          FillOneBullet(parent);
        }
      }
    public EnemyBullet FillOneBullet(Transform parent)
    {
      EnemyBullet b = Instantiate(m_BulletPrefab);
      // Each new bullet goes through InitBullet and Destroy before joining the list.
      b.InitBullet();
      b.Destroy();
      m_BulletsInstances.Add(b);
      return b;

    }


  }
  public static BulletsCollector Instance = null;
  void Awake()
  {
    // Only the first instance claims the singleton; later ones leave it alone.
    if (Instance == null)
      Instance = this;
  }
  void OnDestroy()
  {
    // Clears the reference only if this object owns it.
    if (Instance == this)
      Instance = null;
  }
  

  public Transform m_ParentTransform;
  public BulletCollection[] m_BulletCollections;

  [System.Serializable]
  public class ExplosionEffectCollection
  {
    public ExplosionEffect.eExplosionEffect m_ExplosionType;
    public ExplosionEffect m_ExplosionPrefab;
    public int m_NumInstance = 2;
    public List<ExplosionEffect> m_ExplosionInstances = new List<ExplosionEffect>();

    public void FillExplosionEffects(Transform parent)
    {
      for (int i = 0; i < m_NumInstance; i++)
      {
        FillOneExplosionEffect(parent);
      }
    }
    public ExplosionEffect FillOneExplosionEffect(Transform parent)
    {
      ExplosionEffect e = Instantiate(m_ExplosionPrefab);
      e.InitExplosion( );
      
      m_ExplosionInstances.Add(e);
      return e;

    }


  }
  public ExplosionEffectCollection[] m_ExplosionEffectCollections;

  void Start()
  {
    for (int i = 0; i < m_BulletCollections.Length;i++)
    {
      m_BulletCollections[i].FillBullets(m_ParentTransform);
    }
    for (int i = 0; i < m_ExplosionEffectCollections.Length; i++)
    {
      m_ExplosionEffectCollections[i].FillExplosionEffects(m_ParentTransform);
    }
  }

  public ExplosionEffect GetExplosionEffect(ExplosionEffect.eExplosionEffect explosionEffect)
  {
    // After game over no effect is handed out, so callers must cope with null.
    if (Game.Instance.m_GameOver)
      return null;
    ExplosionEffect ee = null ;
    int size = m_ExplosionEffectCollections.Length ;
    for (int i = 0; i < size; i++)
    {
      if (m_ExplosionEffectCollections[i].m_ExplosionType == explosionEffect)
      {
        int sizeE = m_ExplosionEffectCollections[i].m_ExplosionInstances.Count;
        for (int j = 0; j < sizeE; j++)
        {
          ee =   m_ExplosionEffectCollections[i].m_ExplosionInstances[j];
          // m_Free marks an instance as available for reuse.
          if (ee.m_Free)
          {
            ee.Respawn();
            return ee;
          }
        }
        ee = m_ExplosionEffectCollections[i].FillOneExplosionEffect(m_ParentTransform);
        ee.Respawn();
        // Exits after the first collection with a matching type, so duplicate types later in the
        // array are never used.
        break;
      }
    }
    // Null when no collection has the requested type.
    return ee;
  }
  public EnemyBullet GetBullet(EnemyBullet.eBulletType bulletType)
  {
    EnemyBullet b = null ;
    int size = m_BulletCollections.Length;
    for (int i = 0; i <size; i++)
    {
      if (m_BulletCollections[i].m_BulletType== bulletType)
      {
        int sizeB = m_BulletCollections[i].m_BulletsInstances.Count;
        for (int j = 0; j < sizeB; j++)
        {
           b = m_BulletCollections[i].m_BulletsInstances[j];
          // m_Destroyed is used here as the marker that a bullet is free to reuse.
          if (b.m_Destroyed)
          {
            b.Respawn();
            return b;
          }
        }
        b = m_BulletCollections[i].FillOneBullet(m_ParentTransform);
        b.Respawn();
        break ;
       }
    }
    // Null when no collection has the requested type.
    return b;
  }
}
