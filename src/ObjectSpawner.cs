using UnityEngine;

/// <summary>
/// Placeholder for one map object under DynamicLoader; once the player's vehicle comes within
/// m_SpawnDistance of it, the object is taken from the pool. It fires once until DynamicLoader.Reset.
/// </summary>
public class ObjectSpawner : MonoBehaviour
{
    public DynamicLoader.eObjectName m_Object;
    public Vector3 m_Position;
    public Quaternion m_Rotation;
    public Vector3 m_LocalScale;
    public int m_CurrentLevel = -1;
    public float m_ExpireTime;
    public float m_SpawnDistance = 25.0f;
    public bool m_Activated = false;

    public void SetObjectSpawner(float spawnDistance, DynamicLoader.eObjectName objectName, Vector3 position, Quaternion rotation, Vector3 localScale, int currentLevel)
    {
        m_SpawnDistance = spawnDistance;
        m_Object = objectName;
        m_Position = position;
        m_Rotation = rotation;
        m_LocalScale = localScale;
        m_CurrentLevel = currentLevel;
        m_Activated = false;

        // Sits where its object will appear, so the distance check works in world space.
        transform.localPosition = position;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (m_Activated)
            return;

        float distance = transform.position.x - Game.Instance.m_PlayerVehicle.transform.position.x;
        if (distance <= m_SpawnDistance)
        {
            m_Activated = true;
            DynamicLoader.Instance.ObjectHit(this, false);
        }
    }
}
