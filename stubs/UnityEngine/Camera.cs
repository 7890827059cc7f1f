// Stand-in for Unity's Camera (engine is not rebuilt): orthographic projection maths, no rendering.
using System.Collections.Generic;

namespace UnityEngine;

public class Camera : Behaviour
{
    static readonly List<Camera> s_Enabled = new List<Camera>();

    public float orthographicSize = 5f;
    float? m_Aspect;

    public static Camera main => s_Enabled.Find(c => c.CompareTag("MainCamera"));
    public static Camera current => null;

    void OnEnable() => s_Enabled.Add(this);
    void OnDisable() => s_Enabled.Remove(this);

    public int pixelWidth => Screen.width;
    public int pixelHeight => Screen.height;

    public float aspect { get => m_Aspect ?? (float)pixelWidth / pixelHeight; set => m_Aspect = value; }

    /// <summary>
    /// The camera is always treated as orthographic, unlike Unity, which also handles perspective
    /// projection.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        Vector3 local = new Vector3((p.x / pixelWidth * 2f - 1f) * orthographicSize * aspect, (p.y / pixelHeight * 2f - 1f) * orthographicSize, p.z);
        return transform.position + transform.rotation * local;
    }

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
        return new Vector3((l.x / (orthographicSize * aspect) + 1f) / 2f * pixelWidth, (l.y / orthographicSize + 1f) / 2f * pixelHeight, l.z);
    }
}
