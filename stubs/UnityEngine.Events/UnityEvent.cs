// Stand-in for Unity's UnityEvent: runtime listeners invoked in order (not copied by Instantiate, as in Unity).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction m_Calls;

        public void AddListener(UnityAction call)
        {
            m_Calls += call;
        }

        public void Invoke()
        {
            m_Calls?.Invoke();
        }
    }
}
