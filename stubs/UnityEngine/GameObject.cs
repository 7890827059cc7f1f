// Stand-in for Unity's GameObject (engine is not rebuilt): components, tag/layer, activation and lifecycle.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> m_Components = new List<Component>();
    internal bool m_ActiveSelf = true, m_DontDestroy, m_IsAsset;
    bool m_Dying;

    /// <summary>
    /// Any string is accepted and CompareTag just compares strings, whereas Unity rejects a tag
    /// that is not defined in its tag manager.
    /// </summary>
    public string tag = "Untagged";
    public int layer;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name, params Type[] components) : this(null, name, typeof(Transform))
    {
        foreach (Type t in components)
        {
            AddComponent(t);
        }
    }

    internal GameObject(Transform parent, string name, Type transformType)
    {
        this.name = name;
        transform = (Transform)Activator.CreateInstance(transformType, true);
        transform.m_GameObject = this;
        m_Components.Add(transform);
        transform.m_Parent = parent;
        parent?.m_Children.Add(transform);
        Engine.s_Objects.Add(this);
    }

    public Transform transform { get; private set; }
    public GameObject gameObject => this;
    public bool activeSelf => m_ActiveSelf;
    public bool activeInHierarchy => m_ActiveSelf && !m_Dying && (transform.m_Parent == null ? !m_IsAsset : transform.m_Parent.gameObject.activeInHierarchy);

    public bool CompareTag(string t) => tag == t;

    public void SetActive(bool value)
    {
        bool was = activeInHierarchy;
        m_ActiveSelf = value;
        if (was != activeInHierarchy)
        {
            SetActiveInHierarchy(value);
        }
    }

    public void SetActiveRecursively(bool value)
    {
        foreach (Transform c in transform.m_Children.ToArray())
        {
            c.gameObject.SetActiveRecursively(value);
        }
        SetActive(value);
    }

    internal void SetActiveInHierarchy(bool on)
    {
        foreach (Component c in m_Components.ToArray())
        {
            if (on)
            {
                Wake(c);
            }
            else if (!c.m_Destroyed && !activeInHierarchy)
            {
                (c as MonoBehaviour)?.StopAllCoroutines();
                if (c.IsEnabled && c.m_Awoken)
                {
                    Messages.Call(c, "OnDisable");
                }
            }
        }
        foreach (Transform child in transform.m_Children.ToArray())
        {
            if (child.gameObject.m_ActiveSelf && activeInHierarchy == on)
            {
                child.gameObject.SetActiveInHierarchy(on);
            }
        }
    }

    void Wake(Component c)
    {
        if (!c.m_Destroyed && !c.m_Awoken && activeInHierarchy)
        {
            c.m_Awoken = true;
            Messages.Call(c, "Awake");
        }
        if (!c.m_Destroyed && c.IsEnabled && activeInHierarchy)
        {
            Messages.Call(c, "OnEnable");
        }
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            foreach (Type req in rc.m_Types)
            {
                if (GetComponent(req) == null)
                {
                    AddComponent(req);
                }
            }
        }
        Component c = (Component)Activator.CreateInstance(type, true);
        c.m_GameObject = this;
        if (c is Transform t)
        {
            Transform old = transform;
            (t.localPosition, t.localRotation, t.localScale, t.m_Parent) = (old.localPosition, old.localRotation, old.localScale, old.m_Parent);
            t.m_Children.AddRange(old.m_Children);
            t.m_Children.ForEach(ch => ch.m_Parent = t);
            t.m_Parent?.m_Children.Insert(t.m_Parent.m_Children.IndexOf(old), t);
            t.m_Parent?.m_Children.Remove(old);
            m_Components[0] = transform = t;
            old.m_Destroyed = true;
            return t;
        }
        m_Components.Add(c);
        Wake(c);
        return c;
    }

    public Component GetComponent(Type type) => m_Components.Find(type.IsInstanceOfType);

    public T GetComponent<T>()
    {
        foreach (Component c in m_Components)
        {
            if (c is T t)
            {
                return t;
            }
        }
        return default;
    }

    public T[] GetComponents<T>()
    {
        List<T> list = new List<T>();
        foreach (Component c in m_Components)
        {
            if (c is T t)
            {
                list.Add(t);
            }
        }
        return list.ToArray();
    }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        T[] all = GetComponentsInChildren<T>(includeInactive);
        return all.Length > 0 ? all[0] : default;
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        List<T> list = new List<T>();
        Collect(list, includeInactive);
        return list.ToArray();
    }

    void Collect<T>(List<T> list, bool includeInactive)
    {
        if (includeInactive || activeInHierarchy)
        {
            list.AddRange(GetComponents<T>());
            transform.m_Children.ForEach(c => c.gameObject.Collect(list, includeInactive));
        }
    }

    public T GetComponentInParent<T>()
    {
        // Inactive objects are searched too, unlike Unity, whose GetComponentInParent skips
        // inactive GameObjects by default.
        T c = GetComponent<T>();
        return c != null || transform.m_Parent == null ? c : transform.m_Parent.gameObject.GetComponentInParent<T>();
    }

    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        bool received = false;
        foreach (Component c in activeInHierarchy ? m_Components.ToArray() : new Component[0])
        {
            received |= Messages.Send(c, methodName, value);
        }
        if (!received && options == SendMessageOptions.RequireReceiver)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    internal void DestroyNow()
    {
        if (m_Destroyed)
        {
            return;
        }
        bool was = activeInHierarchy;
        m_Dying = true;
        if (was)
        {
            SetActiveInHierarchy(false);
        }
        transform.m_Parent?.m_Children.Remove(transform);
        Kill();
    }

    void Kill()
    {
        foreach (Component c in m_Components.ToArray())
        {
            if (c.m_Awoken && !c.m_Destroyed)
            {
                Messages.Call(c, "OnDestroy");
            }
        }
        new List<Transform>(transform.m_Children).ForEach(ch => ch.gameObject.Kill());
        m_Destroyed = true;
        Engine.s_Objects.Remove(this);
        m_Components.ForEach(c => c.m_Destroyed = true);
    }
}
