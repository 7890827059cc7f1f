// Stand-in for Unity's MonoBehaviour (engine is not rebuilt): Invoke timers and coroutines on scaled time.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    public static void print(object message) => Debug.Log(message);

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        Engine.s_Invokes.Add(new Engine.InvokeEntry { Owner = this, Name = methodName, Due = Time.time + time, Rate = repeatRate });
    }

    public void CancelInvoke(string methodName = null) => Engine.s_Invokes.RemoveAll(e => e.Owner == (object)this && (methodName == null || e.Name == methodName));

    public bool IsInvoking(string methodName = null) => Engine.s_Invokes.Exists(e => e.Owner == (object)this && (methodName == null || e.Name == methodName));

    public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

    public Coroutine StartCoroutine(string methodName, object value = null)
    {
        MethodInfo m = Messages.Find(GetType(), methodName);
        if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
        {
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        return Begin(gameObject.activeInHierarchy ? (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) : null, methodName);
    }

    Coroutine Begin(IEnumerator routine, string methodName)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
        Coroutine c = new Coroutine(this, routine, methodName);
        Engine.s_Coroutines.Add(c);
        c.Advance();
        return c;
    }

    void Stop(Predicate<Coroutine> match) => Engine.s_Coroutines.FindAll(c => c.m_Owner == (object)this && match(c)).ForEach(c => c.Stop());

    public void StopCoroutine(string methodName) => Stop(c => c.m_MethodName == methodName);
    public void StopCoroutine(IEnumerator routine) => Stop(c => c.m_Root == routine);
    public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
    public void StopAllCoroutines() => Stop(c => true);
}
