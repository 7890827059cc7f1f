// Stand-in for Unity's coroutine types (engine is not rebuilt): YieldInstruction, WaitForSeconds, Coroutine, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class YieldInstruction
{
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float m_Seconds;

    public WaitForSeconds(float seconds) { m_Seconds = seconds; }
}

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
    public float progress { get; internal set; }
    /// <summary>
    /// Stored only; Unity uses it to order pending asynchronous loads.
    /// </summary>
    public int priority { get; set; }
    public bool allowSceneActivation { get; set; } = true;
}

public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour m_Owner;
    internal readonly IEnumerator m_Root;
    internal readonly string m_MethodName;
    readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
    object m_Wait;
    int m_WaitFrame;
    float m_WaitUntil;
    bool m_Done;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
    {
        m_Owner = owner;
        m_Root = routine;
        m_MethodName = methodName;
        m_Stack.Push(routine);
    }

    internal bool Ready => !m_Done && Time.frameCount > m_WaitFrame && (m_Wait is WaitForSeconds ? Time.time >= m_WaitUntil : m_Wait is AsyncOperation op ? op.isDone : !(m_Wait is Coroutine co) || co.m_Done);

    internal void Stop()
    {
        m_Done = true;
        Engine.s_Coroutines.Remove(this);
    }

    internal void Advance()
    {
        while (!m_Done)
        {
            IEnumerator top = m_Stack.Peek();
            bool moved = false;
            try
            {
                moved = top.MoveNext();
            }
            catch (Exception ex)
            {
                Engine.Report(ex);
                Stop();
            }
            if (m_Done)
            {
                return;
            }
            if (!moved)
            {
                m_Stack.Pop();
                if (m_Stack.Count == 0)
                {
                    Stop();
                }
            }
            else if (top.Current is IEnumerator nested)
            {
                m_Stack.Push(nested);
            }
            else
            {
                m_Wait = top.Current;
                m_WaitFrame = Time.frameCount;
                m_WaitUntil = Time.time + ((m_Wait as WaitForSeconds)?.m_Seconds ?? 0f);
                return;
            }
        }
    }
}
