// Stand-in for Unity's UnityEngine.Object: names, Unity's "fake null" once destroyed, Destroy at the end
// of the frame, DontDestroyOnLoad, Instantiate of a hierarchy and FindObjectOfType(s) over active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base class of everything the engine owns.
    /// </summary>
    public class Object
    {
        #region Fields

        [NonSerialized] internal bool _destroyed;
        [NonSerialized] private string _name;

        #endregion

        #region Accessors

        public virtual string name
        {
            // Reading or setting the name of a destroyed object works here, where Unity throws a
            // MissingReferenceException.
            get { return _name; }
            set { _name = value; }
        }

        #endregion

        #region Fake Null

        private static bool IsNull(Object obj_)
        {
            return ReferenceEquals(obj_, null) || obj_._destroyed;
        }

        public static bool operator ==(Object a_, Object b_)
        {
            bool aNull = IsNull(a_);
            bool bNull = IsNull(b_);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a_, b_);
        }

        public static bool operator !=(Object a_, Object b_)
        {
            return !(a_ == b_);
        }

        public static implicit operator bool(Object obj_)
        {
            return !IsNull(obj_);
        }

        public override bool Equals(object other_)
        {
            Object other = other_ as Object;
            if (other_ != null && ReferenceEquals(other, null))
            {
                return false;
            }
            return this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        #endregion

        #region Static Methods

        public static void Destroy(Object obj_)
        {
            Destroy(obj_, 0);
        }

        public static void Destroy(Object obj_, float t_)
        {
            if (obj_ == null)
            {
                return;
            }
            Runtime.QueueDestroy(obj_, t_);
        }

        public static void DontDestroyOnLoad(Object target_)
        {
            GameObject go = target_ as GameObject;
            if (go == null && target_ is Component)
            {
                go = ((Component)target_).gameObject;
            }
            if (go != null)
            {
                // Marks the root, so passing a child keeps its whole hierarchy; Unity warns that
                // DontDestroyOnLoad only works for root objects and keeps nothing.
                go.transform.root.gameObject._dontDestroy = true;
            }
        }

        public static Object Instantiate(Object original_)
        {
            return Runtime.Instantiate(original_, null);
        }

        public static T Instantiate<T>(T original_) where T : Object
        {
            return (T)Runtime.Instantiate(original_, null);
        }

        public static T Instantiate<T>(T original_, Transform parent_) where T : Object
        {
            return (T)Runtime.Instantiate(original_, parent_);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Runtime.FindActive<T>())
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<T>(Runtime.FindActive<T>()).ToArray();
        }

        #endregion
    }
}
