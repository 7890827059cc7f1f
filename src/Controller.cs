using UnityEngine;

/// <summary>
/// Holds whether player input is taken; screens that take over the touch input (the workshop)
/// switch it off.
/// </summary>
public class Controller : MonoBehaviour
{
    public bool m_InputEnabled = true;

    public static Controller Instance = null;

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
