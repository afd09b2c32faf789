// Stand-in for Unity's UnityEvent: listeners added and removed at run time, called in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Base of the events.
    /// </summary>
    public abstract class UnityEventBase
    {
    }

    /// <summary>
    /// An event without argument.
    /// </summary>
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call_)
        {
            _listeners.Add(call_);
        }

        public void RemoveListener(UnityAction call_)
        {
            _listeners.Remove(call_);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }

    /// <summary>
    /// An event with one argument.
    /// </summary>
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call_)
        {
            _listeners.Add(call_);
        }

        public void RemoveListener(UnityAction<T0> call_)
        {
            _listeners.Remove(call_);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Invoke(T0 arg0_)
        {
            foreach (UnityAction<T0> listener in _listeners.ToArray())
            {
                listener(arg0_);
            }
        }
    }
}
