/*
 * Holds the scene's curve paths behind a singleton.
 */
using UnityEngine;

public class Curves : MonoBehaviour
{
    public enum eCurves
    {
        CURVE_LINE = 0,
        CURVE_S,
        CURVE_WAVE,
        CURVE_WAVE_2,
        CURVE_BAT,
    };

    public CurveDefinition[] m_CurveDefinitions;


    public static Curves Instance = null;
    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }
    void OnDestroy()
    {
        Instance = null;
    }

    public GameObject GetPath(eCurves curve)
    {
        // Looks up by the enum's number, so m_CurveDefinitions must be ordered like eCurves;
        // m_CurveType is not consulted.
        return m_CurveDefinitions[(int)curve].gameObject;
    }
}
