using UnityEngine;

/// <summary>
/// Keeps a fast body from passing through thin colliders between two physics steps: each step it
/// casts a ray from the last position to the current one, and a trigger crossed on the way is
/// reported to this object as OnTriggerEnter2D; a solid one stops the body at the hit point.
/// Awake is public so a pooled shot can restart from its new spawn point.
/// </summary>
public class DontGoThroughThings : MonoBehaviour
{
    public LayerMask m_LayerMask = -1;
    /// <summary>
    /// How far short of a solid hit point the body is put back.
    /// </summary>
    public float m_SkinWidth = 0.05f;

    private Collider2D m_Collider;
    private Vector2 m_PreviousPosition;
    private int m_Mask;

    public void Awake()
    {
        m_Collider = GetComponent<Collider2D>();
        m_PreviousPosition = transform.position;
        // The body's own layer is left out, so the ray never finds the body itself.
        m_Mask = m_LayerMask.value & ~(1 << gameObject.layer);
    }

    void FixedUpdate()
    {
        Vector2 position = transform.position;
        Vector2 movement = position - m_PreviousPosition;
        float distance = movement.magnitude;
        if (distance > 0)
        {
            Vector2 dir = movement / distance;
            RaycastHit2D hit = Physics2D.Raycast(m_PreviousPosition, dir, distance, m_Mask);
            if (hit.collider != null && hit.collider != m_Collider)
            {
                if (hit.collider.isTrigger || m_Collider.isTrigger)
                {
                    gameObject.SendMessage("OnTriggerEnter2D", hit.collider, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    position = hit.point - dir * m_SkinWidth;
                    transform.position = new Vector3(position.x, position.y, transform.position.z);
                }
            }
        }
        m_PreviousPosition = position;
    }
}
