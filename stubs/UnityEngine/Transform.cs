// Stand-in for Unity's Transform (engine is not rebuilt): hierarchy and world pose only.
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;
    internal Transform m_Parent;
    internal readonly List<Transform> m_Children = new List<Transform>();

    public Transform parent { get => m_Parent; set => SetParent(value, true); }

    public Transform root => m_Parent == null ? this : m_Parent.root;

    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        for (Transform a = p; a != null; a = a.m_Parent)
        {
            if (a == this)
            {
                return;
            }
        }
        if (p == m_Parent)
        {
            return;
        }
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        bool was = gameObject.activeInHierarchy;
        m_Parent?.m_Children.Remove(this);
        m_Parent = p;
        p?.m_Children.Add(this);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }
        if (was != gameObject.activeInHierarchy)
        {
            gameObject.SetActiveInHierarchy(!was);
        }
    }

    static float Div(float a, float b) => b == 0f ? 0f : a / b;

    public Vector3 position { get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }

    public Quaternion rotation { get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation; set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

    public Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

    public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

    public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

    /// <summary>
    /// Unity's forward can also be set; here it is read-only.
    /// </summary>
    public Vector3 forward => rotation * Vector3.forward;

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
        return m_Parent == null ? v : m_Parent.TransformPoint(v);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 v = Quaternion.Inverse(localRotation) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - localPosition);
        return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
    }

    public void LookAt(Vector3 worldPosition)
    {
        if (worldPosition != position)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        }
    }

    public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);

    public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
}
