/*
 * Pools m_Count enemy bullets created in Start and destroyed at once so they begin free.
 * GetFreeBullet respawns and returns the first destroyed one by index.
 */
using UnityEngine;

public class BossBulletsCollector : MonoBehaviour
{
	public EnemyBullet m_BulletPrefab;
    public int m_Count = 5;

    EnemyBullet[] m_Bullets;

    // Start is called before the first frame update
    void Start()
    {
        m_Bullets = new EnemyBullet[m_Count];

        for (int i = 0; i < m_Count; i++)
        {
            m_Bullets[i] = Instantiate(m_BulletPrefab);
            m_Bullets[i].InitBullet();
            m_Bullets[i].Destroy();
        }
    }

    public EnemyBullet GetFreeBullet()
    {
        for (int i = 0; i < m_Count; i++)
        {
            if (m_Bullets[i].m_Destroyed)
            {
                m_Bullets[i].Respawn();
                return m_Bullets[i];
            }
        }

        print("Returning null");

        // All bullets are in use; callers must handle a null result.
        return null;
    }
}
