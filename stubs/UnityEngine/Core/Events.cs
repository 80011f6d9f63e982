// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent, UnityEvent<T0>, UnityAction): listeners added
// at run time, called in order when the event is invoked; written plainly, not Unity's code.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction m_Calls;

        public void AddListener(UnityAction call) => m_Calls += call;

        public void Invoke() => m_Calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> m_Calls;

        public void AddListener(UnityAction<T0> call) => m_Calls += call;

        public void Invoke(T0 arg0) => m_Calls?.Invoke(arg0);
    }
}
