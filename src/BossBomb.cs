/*
 * A HitBlastObject pushed left by a constant force every frame. It removes its GameObject 4 s
 * after being hit.
 */
using UnityEngine;

public class BossBomb : HitBlastObject
{
    public Rigidbody2D m_RigidBody;

    public override void Hit()
    {
        base.Hit();
        Destroy(this.gameObject, 4f);
    }

    void Update()
    {
        m_RigidBody.AddForce(Vector2.right * -3.2f);
    }
}
