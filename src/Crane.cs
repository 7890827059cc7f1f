/*
 * Hangs a pooled crane box from a sliding pin and drops it once when the player vehicle comes
 * within 2 units horizontally. Activate takes the box from BulletsCollector, holds it kinematic at
 * m_BoxPosition, resets the pin and slides it 5 local units over a random 2–4 s.
 */
using UnityEngine;

public class Crane : LockReleaseObject
{
    private EnemyBullet m_Box;
    private Vector3 m_LocalPosition = new Vector3(-0.5f, -0.3577f, 0.0f);
    public bool m_Fired = false;

    public GameObject m_Pin;
    public Transform m_BoxPosition;

    public override void Activate()
    {
        base.Activate();

        iTween.Stop(gameObject);
        m_Box = BulletsCollector.Instance.GetBullet(EnemyBullet.eBulletType.BULLET_CRANE_BOX);
        m_Box.Respawn();
        
        m_Box.gameObject.SetActive(true);
        m_Box.GetComponent<Rigidbody2D>().isKinematic = true;
        m_Box.transform.parent =  m_BoxPosition;
        m_Box.transform.localPosition = Vector3.zero;
        m_Box.transform.localRotation = Quaternion.identity;
        
        m_Pin.transform.localPosition = m_LocalPosition;
        iTween.Stop(m_Pin.gameObject);
        
        iTween.MoveBy(m_Pin, iTween.Hash("x", 5f, "islocal", true, "time", Random.Range(2f, 4f), "easetype", iTween.EaseType.linear));
        m_Fired = false;
    }

    /// <summary>
    /// A radar hit deals 1000 damage to a box that is not yet destroyed.
    /// </summary>
    public override void RadarBeamHit()
    {
        if (!m_Box.m_Destroyed)
        {
            m_Box.TakeDamage(1000);
        }
    }

    private void Fire()
    {
        if (!m_Box.m_Destroyed)
        {
            // A box no longer parented to m_BoxPosition has already been dropped, so it is not
            // fired twice.
            if (m_Box.transform.parent != m_BoxPosition)
                return;
            
            // Re-parenting to DynamicLoader stops the box from following the crane before it moves
            // along its own down direction.
            m_Box.transform.parent = DynamicLoader.Instance.transform;
            m_Box.Fire(-m_Box.transform.up);
        }
    }

    public override void Release()
    {
        // Setting m_Fired before release keeps FixedUpdate from dropping the box afterwards.
        m_Fired = true;
        iTween.Stop(m_Pin.gameObject);
        base.Release();
    }

    private void FixedUpdate()
    {
        if (m_Active && !m_Fired)
        {
            float dist = Game.Instance.m_PlayerVehicle.transform.position.x - transform.position.x;
            dist = dist > 0 ? dist : -dist;

            if (dist < 2f)
            {
                Fire();
                m_Fired = true;
            }
        }
    }
}
