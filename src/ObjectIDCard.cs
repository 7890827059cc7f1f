using UnityEngine;

/// <summary>
/// Names a map object: m_ObjectID is the directory entry it came from (saved in map files), m_ID
/// the running number DynamicLoader gives each spawn.
/// </summary>
public class ObjectIDCard : MonoBehaviour
{
    public DynamicLoader.eObjectName m_ObjectID;
    public int m_ID;
}
