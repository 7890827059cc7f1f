using UnityEngine;

/// <summary>
/// Keeps the camera on the player's auto, easing after it. Spell camera effects pause it while
/// they parent the camera to the auto.
/// </summary>
public class SmoothFollow2DInGame : MonoBehaviour
{
    public Transform m_Target;
    public Vector3 m_Offset = Vector3.zero;
    public float m_Smoothing = 5.0f;
    public bool m_FollowY = false;
    public bool m_Paused = false;

    public static SmoothFollow2DInGame Instance = null;

    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Pause()
    {
        m_Paused = true;
    }

    public void Resume()
    {
        m_Paused = false;
    }

    /// <summary>
    /// Without a target the player's auto is taken, keeping the camera's offset from it at that
    /// moment.
    /// </summary>
    void LateUpdate()
    {
        if (m_Paused)
            return;

        if (m_Target == null)
        {
            if (Game.Instance == null || Game.Instance.m_PlayerVehicle == null)
                return;

            m_Target = Game.Instance.m_PlayerVehicle.transform;
            m_Offset = transform.position - m_Target.position;
        }

        Vector3 position = transform.position;
        float t = Mathf.Clamp01(m_Smoothing * Time.deltaTime);
        position.x = Mathf.Lerp(position.x, m_Target.position.x + m_Offset.x, t);
        if (m_FollowY)
            position.y = Mathf.Lerp(position.y, m_Target.position.y + m_Offset.y, t);
        transform.position = position;
    }
}
