// Stand-in for Unity's Component and Behaviour (engine is not rebuilt): parts attached to a GameObject.
using System;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject m_GameObject;
    internal bool m_Awoken, m_Started;

    public GameObject gameObject => m_GameObject;
    public Transform transform => m_GameObject.transform;

    public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

    public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

    internal virtual bool IsEnabled => true;

    /// <summary>
    /// Any string is compared here; Unity reports an error for a tag not defined in the project.
    /// </summary>
    public bool CompareTag(string t) => m_GameObject.tag == t;
    public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
    public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.SendMessage(methodName, value, options);

    internal void DestroyNow()
    {
        if (m_Destroyed)
        {
            return;
        }
        if (this is Transform)
        {
            Debug.LogError("Can't destroy Transform component of '" + name + "'.");
            return;
        }
        (this as MonoBehaviour)?.StopAllCoroutines();
        if (m_GameObject.activeInHierarchy && IsEnabled && m_Awoken)
        {
            Messages.Call(this, "OnDisable");
        }
        if (m_Awoken)
        {
            Messages.Call(this, "OnDestroy");
        }
        m_GameObject.m_Components.Remove(this);
        m_Destroyed = true;
    }
}

public class Behaviour : Component
{
    internal bool m_Enabled = true;

    internal override bool IsEnabled => m_Enabled;

    public bool enabled
    {
        get { return m_Enabled; }
        set
        {
            if (m_Enabled == value)
            {
                return;
            }
            m_Enabled = value;
            if (m_Awoken && gameObject.activeInHierarchy && !m_Destroyed)
            {
                Messages.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
}

public enum SendMessageOptions
{
    RequireReceiver,
    DontRequireReceiver
}
