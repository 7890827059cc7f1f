using UnityEngine;

/// <summary>
/// Monkey's banana: an enemy bullet that hangs kinematic until Fire, then
/// flies under gravity from one impulse along dir, spinning.
/// </summary>
public class TinyMonkeyBullet : EnemyBullet
{
    public float m_Force = 15.5f;
    public float m_Spin = 360.0f;

    private Rigidbody2D m_RigidBody;

    public override void InitBullet()
    {
        base.InitBullet();
        m_RigidBody = GetComponent<Rigidbody2D>();
    }

    public override void Respawn()
    {
        base.Respawn();
        m_RigidBody.isKinematic = true;
        ClearForce();
    }

    public override void Fire(Vector3 dir)
    {
        m_RigidBody.isKinematic = false;
        ClearForce();
        m_RigidBody.AddForce((Vector2)dir * m_Force, ForceMode2D.Impulse);
        m_RigidBody.angularVelocity = Random.Range(-m_Spin, m_Spin);
    }

    /// <summary>
    /// A parked bullet is kinematic and still, so it doesn't keep falling while hidden.
    /// </summary>
    public override void Destroy()
    {
        m_RigidBody.isKinematic = true;
        ClearForce();
        base.Destroy();
    }
}
