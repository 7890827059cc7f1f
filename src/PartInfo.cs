using UnityEngine;

/// <summary>
/// Map x range of each stage of a world map; DynamicLoader reads only the objects inside the
/// current stage's range and Vehicle drives its length.
/// </summary>
public class PartInfo : MonoBehaviour
{
    [System.Serializable]
    public class InfoDefine
    {
        public float m_StartPosition;
        public float m_EndPosition;
    }

    public InfoDefine[] m_InfoDefines;

    public static PartInfo Instance = null;

    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
