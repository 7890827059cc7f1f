/*
 * Damages the player vehicle when a collider tagged Auto enters the trigger, charging the
 * ObjectIDCard found on this object or, failing that, on a parent.
 */
using UnityEngine;

public class Damager : MonoBehaviour
{
    public int m_Damage = 30;
    public bool m_Continuous = false;
    public int m_ContinousDamageInterval = 10;
    int m_ContinousDamageCount = 0;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Auto"))
        {
            ObjectIDCard id = GetComponent<ObjectIDCard>();
            if (id == null)
                id = GetComponentInParent<ObjectIDCard>();
            
            Game.Instance.m_PlayerVehicle.TakeDamage(m_Damage, id.m_ObjectID);
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (!m_Continuous)
            return;

        if (other.CompareTag("Auto"))
        {
            // The counter rises twice on each stay call. With an interval of 10, the first damage
            // lands on the 6th call, because 11 > 10 there.
            m_ContinousDamageCount++;

            if (m_ContinousDamageCount > m_ContinousDamageInterval)
            {
                ObjectIDCard id = GetComponent<ObjectIDCard>();
                if (id == null)
                    id = GetComponentInParent<ObjectIDCard>();

                Game.Instance.m_PlayerVehicle.TakeDamage(m_Damage, id.m_ObjectID);

                m_ContinousDamageCount = 0;
            }

            m_ContinousDamageCount++;
        }
    }
}
