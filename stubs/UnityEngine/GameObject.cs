// Stand-in for Unity's GameObject: components (with [RequireComponent]), activation with the messages it
// sends, and the lookups the scripts use. Every GameObject's transform is a RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object of a scene (or of an asset, when built by the host as a template).
    /// </summary>
    public sealed class GameObject : Object
    {
        #region Fields

        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal readonly RectTransform _transform;
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] internal bool _isAsset;
        [NonSerialized] internal bool _dontDestroy;

        /// <summary>
        /// Any int is kept here, while Unity's layer setter rejects values outside 0 to 31 with an
        /// error.
        /// </summary>
        public int layer;

        #endregion

        #region Constructors

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name_) : this(name_, new Type[0])
        {
        }

        public GameObject(string name_, params Type[] components_)
        {
            name = name_;
            _isAsset = Runtime.IsBuildingAsset;
            _transform = new RectTransform();
            _transform.Attach(this);
            _components.Add(_transform);
            Runtime.RegisterGameObject(this);

            foreach (Type type in components_)
            {
                AddComponent(type);
            }
        }

        #endregion

        #region Accessors

        public Transform transform { get { return _transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                // Asked of a destroyed object, this answers false, where Unity throws a
                // MissingReferenceException.
                if (_destroyed || !_activeSelf)
                {
                    return false;
                }
                Transform parent = _transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        #endregion

        #region Methods

        public void SetActive(bool value_)
        {
            if (_activeSelf == value_)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value_;
            Runtime.OnActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType_)
        {
            if (typeof(Transform).IsAssignableFrom(componentType_))
            {
                return _transform;
            }

            foreach (RequireComponent required in componentType_.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type type in required.Types)
                {
                    if (GetComponent(type) == null)
                    {
                        AddComponent(type);
                    }
                }
            }

            Component component = (Component)Activator.CreateInstance(componentType_, true);
            component.Attach(this);
            _components.Add(component);
            Runtime.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type_)
        {
            // A destroyed object gives null here, where Unity throws a MissingReferenceException
            // when a destroyed GameObject is used.
            if (_destroyed)
            {
                return null;
            }
            foreach (Component component in _components)
            {
                if (!component._destroyed && type_.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component component in _components)
            {
                if (!component._destroyed && component is T)
                {
                    list.Add((T)(object)component);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive_ = false)
        {
            foreach (T found in Runtime.FindInChildren<T>(this, includeInactive_))
            {
                return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive_ = false)
        {
            return new List<T>(Runtime.FindInChildren<T>(this, includeInactive_)).ToArray();
        }

        #endregion
    }
}
