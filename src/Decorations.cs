/*
 * Replaces decoration markers with spawn triggers. Decorations are moved into place when the
 * triggers fire, and no new decorations are instantiated.
 */
using UnityEngine;

public class Decorations : MonoBehaviour
{
    [System.Serializable]
    public class DecorationsCollection
    {
        public DecorationID.eDecorations m_Decoration;
        public GameObject m_DecorationInstance;
    }

    public DecorationsCollection[] m_ActiveDecorations;
    public DecorationSpawnTrigger m_DecorationSpawnerPrefab;

    public static Decorations Instance = null;

    /// <summary>
    /// For each DecorationID it creates a trigger 10 units lower on x than the marker, storing the
    /// marker's local position and kind. Every marker not flagged m_Main is then destroyed.
    /// </summary>
    void Start()
    {
        DecorationID[] IDs = FindObjectsOfType<DecorationID>();
        int idsLength = IDs.Length;

        for (int i = 0; i < idsLength; i++)
        {
            DecorationSpawnTrigger spawnTrigger = Instantiate(m_DecorationSpawnerPrefab);
            spawnTrigger.transform.parent = transform;
            spawnTrigger.m_SpawnPosition = IDs[i].transform.localPosition;
            spawnTrigger.m_CurrentDecoration = IDs[i].m_CurrentDecoration;
            spawnTrigger.transform.localPosition = IDs[i].transform.localPosition - new Vector3(10, 0, 0);

            if (!IDs[i].m_Main)
                Destroy(IDs[i].gameObject);
        }
     }

    /// <summary>
    /// Moves every entry of the given kind to the position; both positions are local to their own
    /// parents.
    /// </summary>
    public void SpawnDecoration(DecorationID.eDecorations decoration, Vector3 position)
    {
        foreach(DecorationsCollection decorations in m_ActiveDecorations)
        {
            if (decorations.m_Decoration == decoration)
            {
                decorations.m_DecorationInstance.transform.localPosition = position;
            }
        }
    }

    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    void OnDestroy()
    {

        Instance = null;
    }
}
