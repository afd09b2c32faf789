// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the parts of a GameObject, `enabled` with
// OnEnable/OnDisable, coroutines and Invoke by method name on the engine's simulated time.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        #region Fields

        [NonSerialized] private GameObject _gameObject;
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _enableSent;

        #endregion

        #region Accessors

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        #endregion

        #region Methods

        internal void Attach(GameObject gameObject_)
        {
            _gameObject = gameObject_;
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type_)
        {
            return _gameObject.GetComponent(type_);
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive_ = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive_);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive_ = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive_);
        }

        #endregion
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        [SerializeField] private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                Runtime.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && !_destroyed && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// Base class of the scripts: messages found by name, coroutines and Invoke.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        #region Fields

        [NonSerialized] internal bool _started;
        [NonSerialized] internal Action _update;
        [NonSerialized] internal bool _updateResolved;

        #endregion

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine_)
        {
            return Runtime.StartCoroutine(this, routine_, null);
        }

        public Coroutine StartCoroutine(string methodName_)
        {
            return StartCoroutine(methodName_, null);
        }

        public Coroutine StartCoroutine(string methodName_, object value_)
        {
            MethodInfo method = Runtime.FindMethod(GetType(), methodName_, value_ == null ? -1 : 1);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName_ + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value_ } : new object[0];
            IEnumerator routine = (IEnumerator)method.Invoke(this, args);
            return Runtime.StartCoroutine(this, routine, methodName_);
        }

        public void StopCoroutine(string methodName_)
        {
            Runtime.StopCoroutines(this, methodName_);
        }

        #endregion

        #region Invoke

        public void Invoke(string methodName_, float time_)
        {
            Runtime.AddInvoke(this, methodName_, time_, 0);
        }

        public void InvokeRepeating(string methodName_, float time_, float repeatRate_)
        {
            Runtime.AddInvoke(this, methodName_, time_, repeatRate_);
        }

        public void CancelInvoke()
        {
            Runtime.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName_)
        {
            Runtime.CancelInvokes(this, methodName_);
        }

        #endregion
    }
}
