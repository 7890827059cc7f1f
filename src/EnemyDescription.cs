/*
 * Picks, from a list set in the Inspector, the enemy entry whose difficulty is closest to a
 * requested value.
 */
using System;
using UnityEngine;

public class EnemyDescription : MonoBehaviour
{
    [System.Serializable]
    public class EnemyDescriptionInfo
    {
        public Enemy.eEnemyType m_EnemyType;
        public float            m_MinY;
        public float            m_MaxY;
        public float            m_Difficulty = 0.5f;
    }
	public EnemyDescriptionInfo[]   m_EnemyDescriptionInfo;

    public EnemyDescriptionInfo GetEnemy(float closestDifficulty)
    {
        // This is a linear scan for the smallest absolute difficulty gap. For difficulties 0.2,
        // 0.6 and 0.9 with a request of 0.7, the gaps are 0.5, 0.1 and 0.2, so the 0.6 entry wins.
        // On a tie the earlier entry is kept. The result is null for an empty array or when every
        // gap is 3 or more.
        int infoCount = m_EnemyDescriptionInfo.Length;
        EnemyDescriptionInfo info = null;
        float dif = 3;
        for(int i=0; i<infoCount; i++)
        {
            float newDif = m_EnemyDescriptionInfo[i].m_Difficulty - closestDifficulty;
            newDif = newDif > 0 ? newDif : -newDif;

            if(newDif < dif)
            {
                dif = newDif;
                info = m_EnemyDescriptionInfo[i];
            }
        }

        return info;
    }
}
