/*
 * Spawns the boss once when an object tagged Auto enters this 2D trigger. ActivateBoss enables and
 * activates the boss and notifies Game. It then parents the boss under DynamicLoader's object at
 * the spawn point with no rotation, and calls NoSpawn. m_Spawned blocks repeats until Respawn
 * deactivates and hides the boss.
 */
using UnityEngine;

public class BossActivator : MonoBehaviour
{
    public Boss m_Boss;
    public Transform m_SpawnPosition;
    public bool m_Spawned = false;

    public void Respawn()
	{
        print("Respawn");
        m_Spawned = false;
        m_Boss.Deactivate();
        m_Boss.gameObject.SetActive(false);
    }

    public void ActivateBoss()
    {
        if (Game.Instance != null)
        {
            // With a Game present only level index 7 proceeds; with no Game the level check is
            // skipped.
            if (Game.Instance.m_CurrentLevelIndex != 7)
            {
                return;
            }
        }


        if (m_Spawned)
            return;


        m_Spawned = true;


		if (m_Boss != null)
		{
			m_Boss.gameObject.SetActive(true);
            m_Boss.Activate();

            if (Game.Instance != null)
                Game.Instance.BossActivate();

			m_Boss.transform.parent = DynamicLoader.Instance.gameObject.transform;
			m_Boss.transform.position = m_SpawnPosition.position;

			m_Boss.transform.rotation = Quaternion.identity;
        }

        // Runs even when m_Boss is null, once m_Spawned has been set.
        DynamicLoader.Instance.NoSpawn();
    }
	
	void OnTriggerEnter2D(Collider2D other)
	{
        if (other.gameObject.CompareTag("Auto"))
        {
            ActivateBoss();
        }
	}
}
