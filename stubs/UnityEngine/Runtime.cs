// Stand-in for the Unity engine's player loop: the live objects, the messages sent by name (Awake,
// OnEnable, Start, Update, OnDisable, OnDestroy, OnLevelWasLoaded, OnApplicationQuit), activation,
// coroutines and Invoke on simulated time, Destroy at the end of the frame, Instantiate with remapped
// references, and scene loads that hold every message back until the new scene is built.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        #region Constants

        public const double FRAME_DURATION = 1.0 / 60.0;
        private const double TIME_EPSILON = 1e-6;
        private const BindingFlags DECLARED_INSTANCE = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        #endregion

        #region State

        private static readonly List<GameObject> _gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> _invokes = new List<InvokeCall>();
        private static readonly List<Component> _held = new List<Component>();
        private static readonly List<KeyValuePair<Object, double>> _destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<string, MethodInfo> _methodCache = new Dictionary<string, MethodInfo>();

        internal static readonly List<string> _sceneNames = new List<string>();
        internal static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> _resources = new Dictionary<string, Object>();

        private static int _holdMessages;
        private static int _buildingAsset;
        private static string _pendingScene;

        internal static int _frame;
        internal static double _time;
        internal static string _activeScene = string.Empty;
        internal static bool _hasQuit;

        public static bool IsBuildingAsset { get { return _buildingAsset > 0; } }

        private class InvokeCall
        {
            public MonoBehaviour owner;
            public string methodName;
            public double dueTime;
            public double repeatRate;
            public bool cancelled;
        }

        #endregion

        #region Registry

        public static void RegisterGameObject(GameObject gameObject_)
        {
            if (!gameObject_._isAsset)
            {
                _gameObjects.Add(gameObject_);
            }
        }

        public static void OnComponentAdded(Component component_)
        {
            if (component_.gameObject._isAsset)
            {
                return;
            }
            if (component_ is MonoBehaviour)
            {
                _behaviours.Add((MonoBehaviour)component_);
            }
            if (_holdMessages > 0)
            {
                _held.Add(component_);
            }
            else if (component_.gameObject.activeInHierarchy)
            {
                Activate(component_);
            }
        }

        public static IEnumerable<T> FindActive<T>()
        {
            foreach (GameObject gameObject in _gameObjects.ToArray())
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in gameObject._components)
                {
                    if (!component._destroyed && component is T)
                    {
                        yield return (T)(object)component;
                    }
                }
            }
        }

        public static IEnumerable<T> FindInChildren<T>(GameObject gameObject_, bool includeInactive_)
        {
            if (gameObject_._destroyed || (!includeInactive_ && !gameObject_.activeInHierarchy && !gameObject_._isAsset))
            {
                yield break;
            }
            foreach (Component component in gameObject_._components.ToArray())
            {
                if (!component._destroyed && component is T)
                {
                    yield return (T)(object)component;
                }
            }
            foreach (Transform child in gameObject_.transform._children.ToArray())
            {
                foreach (T found in FindInChildren<T>(child.gameObject, includeInactive_))
                {
                    yield return found;
                }
            }
        }

        public static List<GameObject> SceneRoots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject gameObject in _gameObjects)
            {
                if (!gameObject._destroyed && gameObject.transform.parent == null && !gameObject._dontDestroy)
                {
                    roots.Add(gameObject);
                }
            }
            return roots;
        }

        public static List<GameObject> AllRoots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject gameObject in _gameObjects)
            {
                if (!gameObject._destroyed && gameObject.transform.parent == null)
                {
                    roots.Add(gameObject);
                }
            }
            return roots;
        }

        public static List<MonoBehaviour> Behaviours()
        {
            return new List<MonoBehaviour>(_behaviours);
        }

        #endregion

        #region Messages

        public static MethodInfo FindMethod(Type type_, string name_, int parameterCount_)
        {
            string key = type_.FullName + ":" + name_ + ":" + parameterCount_;
            MethodInfo method;
            if (_methodCache.TryGetValue(key, out method))
            {
                return method;
            }
            for (Type type = type_; type != null && method == null; type = type.BaseType)
            {
                foreach (MethodInfo candidate in type.GetMethods(DECLARED_INSTANCE))
                {
                    int count = candidate.GetParameters().Length;
                    if (candidate.Name == name_ && (count == parameterCount_ || (parameterCount_ < 0 && count <= 1)))
                    {
                        method = candidate;
                        break;
                    }
                }
            }
            _methodCache[key] = method;
            return method;
        }

        public static void Send(Component component_, string message_, params object[] args_)
        {
            MethodInfo method = FindMethod(component_.GetType(), message_, args_.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                // Any message whose method returns an IEnumerator runs as a coroutine here, Awake
                // and OnEnable included, where Unity refuses Awake as a coroutine with an error.
                IEnumerator routine = method.Invoke(component_, args_) as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine((MonoBehaviour)component_, routine, message_);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static void Activate(Component component_)
        {
            if (component_._destroyed)
            {
                return;
            }
            if (!component_._awoken)
            {
                component_._awoken = true;
                Send(component_, "Awake");
            }
            Behaviour behaviour = component_ as Behaviour;
            if (behaviour != null && behaviour.enabled && !component_._enableSent && !component_._destroyed && component_.gameObject.activeInHierarchy)
            {
                component_._enableSent = true;
                Send(component_, "OnEnable");
            }
        }

        private static void Deactivate(Component component_)
        {
            if (component_._enableSent)
            {
                component_._enableSent = false;
                Send(component_, "OnDisable");
            }
        }

        public static void OnActiveChanged(GameObject gameObject_, bool wasActive_)
        {
            bool isActive = gameObject_.activeInHierarchy;
            // While a scene is being built, a SetActive call sends no OnEnable or OnDisable, even
            // for an object kept by DontDestroyOnLoad. Afterwards only the components added during
            // the build are activated, where Unity sends these messages at the SetActive call
            // itself.
            if (wasActive_ == isActive || gameObject_._isAsset || _holdMessages > 0)
            {
                return;
            }
            List<GameObject> affected = new List<GameObject>();
            CollectActive(gameObject_, affected, true);
            foreach (GameObject gameObject in affected)
            {
                foreach (Component component in gameObject._components.ToArray())
                {
                    if (isActive)
                    {
                        Activate(component);
                    }
                    else
                    {
                        Deactivate(component);
                        if (component is MonoBehaviour)
                        {
                            StopCoroutines((MonoBehaviour)component, null);
                        }
                    }
                }
            }
        }

        private static void CollectActive(GameObject gameObject_, List<GameObject> list_, bool isRoot_)
        {
            if (!isRoot_ && !gameObject_._activeSelf)
            {
                return;
            }
            list_.Add(gameObject_);
            foreach (Transform child in gameObject_.transform._children.ToArray())
            {
                CollectActive(child.gameObject, list_, false);
            }
        }

        public static void OnEnabledChanged(Behaviour behaviour_)
        {
            if (behaviour_._destroyed || !behaviour_._awoken || behaviour_.gameObject._isAsset)
            {
                return;
            }
            if (behaviour_.enabled)
            {
                Activate(behaviour_);
            }
            else
            {
                Deactivate(behaviour_);
            }
        }

        #endregion

        #region Frame

        public static void Frame()
        {
            _frame++;
            _time = _frame * FRAME_DURATION;
            Input.BeginFrame();

            // The loop has no FixedUpdate or LateUpdate pass, both of which Unity also runs.
            RunStarts();
            RunUpdates();
            RunCoroutines(false);
            RunInvokes();
            RunCoroutines(true);
            // Destroyed objects go only after the end-of-frame coroutines, so an object destroyed
            // during Update is still alive for them. Unity destroys it before rendering, which
            // comes before WaitForEndOfFrame resumes.
            RunDestroyQueue();

            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                LoadNow(scene, true);
            }
            Input.EndFrame();
        }

        private static void RunStarts()
        {
            bool hasStarted = true;
            while (hasStarted)
            {
                hasStarted = false;
                foreach (MonoBehaviour behaviour in _behaviours.ToArray())
                {
                    if (!behaviour._started && behaviour._enableSent && !behaviour._destroyed)
                    {
                        behaviour._started = true;
                        hasStarted = true;
                        Send(behaviour, "Start");
                    }
                }
            }
        }

        private static void RunUpdates()
        {
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (!behaviour._started || !behaviour._enableSent || behaviour._destroyed)
                {
                    continue;
                }
                if (!behaviour._updateResolved)
                {
                    behaviour._updateResolved = true;
                    MethodInfo method = FindMethod(behaviour.GetType(), "Update", 0);
                    if (method != null)
                    {
                        behaviour._update = (Action)Delegate.CreateDelegate(typeof(Action), behaviour, method);
                    }
                }
                if (behaviour._update == null)
                {
                    continue;
                }
                try
                {
                    behaviour._update();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        #endregion

        #region Coroutines

        public static Coroutine StartCoroutine(MonoBehaviour owner_, IEnumerator routine_, string methodName_)
        {
            if (routine_ == null)
            {
                return null;
            }
            if (owner_._destroyed || !owner_.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner_.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner_, routine_, methodName_);
            _coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        public static void StopCoroutines(MonoBehaviour owner_, string methodName_)
        {
            foreach (Coroutine coroutine in _coroutines)
            {
                if (coroutine._owner == owner_ && (methodName_ == null || coroutine._methodName == methodName_))
                {
                    coroutine._done = true;
                }
            }
        }

        private static void Step(Coroutine coroutine_)
        {
            while (!coroutine_._done)
            {
                if (coroutine_._stack.Count == 0)
                {
                    coroutine_._done = true;
                    foreach (Coroutine waiting in _coroutines.ToArray())
                    {
                        if (waiting._waitFor == coroutine_ && !waiting._done)
                        {
                            waiting._waitFor = null;
                            Step(waiting);
                        }
                    }
                    return;
                }
                IEnumerator top = coroutine_._stack.Peek();
                bool hasNext;
                try
                {
                    hasNext = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    coroutine_._done = true;
                    return;
                }
                if (!hasNext)
                {
                    coroutine_._stack.Pop();
                    continue;
                }

                object yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    coroutine_._stack.Push((IEnumerator)yielded);
                    continue;
                }
                if (yielded is Coroutine)
                {
                    if (((Coroutine)yielded)._done)
                    {
                        continue;
                    }
                    coroutine_._waitFor = (Coroutine)yielded;
                    return;
                }
                if (yielded is WaitForSeconds)
                {
                    // _time is fixed for the whole frame, and this wait is checked again by
                    // RunCoroutines later in the same frame. So WaitForSeconds(0) yielded during
                    // Update resumes in that frame, where Unity waits at least until the next one.
                    coroutine_._resumeTime = _time + ((WaitForSeconds)yielded)._seconds;
                    return;
                }
                if (yielded is WaitForEndOfFrame)
                {
                    coroutine_._endOfFrame = true;
                    return;
                }
                coroutine_._resumeFrame = _frame + 1;
                return;
            }
        }

        private static void RunCoroutines(bool endOfFrame_)
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine._done)
                {
                    continue;
                }
                if (coroutine._owner._destroyed)
                {
                    coroutine._done = true;
                    continue;
                }
                if (endOfFrame_ != coroutine._endOfFrame)
                {
                    continue;
                }
                if (coroutine._endOfFrame)
                {
                    coroutine._endOfFrame = false;
                }
                else if (coroutine._waitFor != null)
                {
                    if (!coroutine._waitFor._done)
                    {
                        continue;
                    }
                    coroutine._waitFor = null;
                }
                else if (coroutine._resumeTime >= 0)
                {
                    if (_time + TIME_EPSILON < coroutine._resumeTime)
                    {
                        continue;
                    }
                    coroutine._resumeTime = -1;
                }
                else if (_frame < coroutine._resumeFrame)
                {
                    continue;
                }
                Step(coroutine);
            }
            _coroutines.RemoveAll(coroutine => coroutine._done);
        }

        #endregion

        #region Invoke

        public static void AddInvoke(MonoBehaviour owner_, string methodName_, float time_, float repeatRate_)
        {
            _invokes.Add(new InvokeCall { owner = owner_, methodName = methodName_, dueTime = _time + time_, repeatRate = repeatRate_ });
        }

        public static void CancelInvokes(MonoBehaviour owner_, string methodName_)
        {
            foreach (InvokeCall call in _invokes)
            {
                if (call.owner == owner_ && (methodName_ == null || call.methodName == methodName_))
                {
                    call.cancelled = true;
                }
            }
            _invokes.RemoveAll(call => call.cancelled);
        }

        private static void RunInvokes()
        {
            foreach (InvokeCall call in _invokes.ToArray())
            {
                if (call.cancelled || call.owner._destroyed)
                {
                    call.cancelled = true;
                    continue;
                }
                if (_time + TIME_EPSILON < call.dueTime)
                {
                    continue;
                }
                if (call.repeatRate > 0)
                {
                    call.dueTime += call.repeatRate;
                }
                else
                {
                    call.cancelled = true;
                }
                // A name with no matching method is skipped without a log here, where Unity's
                // Invoke logs that the method couldn't be called.
                Send(call.owner, call.methodName);
            }
            _invokes.RemoveAll(call => call.cancelled);
        }

        #endregion

        #region Destroy

        public static void QueueDestroy(Object object_, float delay_)
        {
            _destroyQueue.Add(new KeyValuePair<Object, double>(object_, _time + delay_));
        }

        private static void RunDestroyQueue()
        {
            foreach (KeyValuePair<Object, double> entry in _destroyQueue.ToArray())
            {
                if (_time + TIME_EPSILON >= entry.Value)
                {
                    _destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        public static void DestroyNow(Object object_)
        {
            if (object_._destroyed)
            {
                return;
            }
            GameObject gameObject = object_ as GameObject;
            Component component = object_ as Component;
            if (gameObject != null)
            {
                List<GameObject> all = new List<GameObject>();
                CollectAll(gameObject, all);
                foreach (GameObject each in all)
                {
                    foreach (Component part in each._components.ToArray())
                    {
                        Deactivate(part);
                    }
                }
                foreach (GameObject each in all)
                {
                    foreach (Component part in each._components.ToArray())
                    {
                        DestroyComponent(part);
                    }
                    each._destroyed = true;
                    _gameObjects.Remove(each);
                }
                if (gameObject.transform._parent != null)
                {
                    gameObject.transform._parent._children.Remove(gameObject.transform);
                }
            }
            else if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                Deactivate(component);
                DestroyComponent(component);
                component.gameObject._components.Remove(component);
            }
            else
            {
                object_._destroyed = true;
            }
        }

        private static void CollectAll(GameObject gameObject_, List<GameObject> list_)
        {
            list_.Add(gameObject_);
            foreach (Transform child in gameObject_.transform._children.ToArray())
            {
                CollectAll(child.gameObject, list_);
            }
        }

        private static void DestroyComponent(Component component_)
        {
            if (component_._destroyed)
            {
                return;
            }
            if (component_._awoken)
            {
                Send(component_, "OnDestroy");
            }
            component_._destroyed = true;
            MonoBehaviour behaviour = component_ as MonoBehaviour;
            if (behaviour != null)
            {
                _behaviours.Remove(behaviour);
                StopCoroutines(behaviour, null);
                CancelInvokes(behaviour, null);
            }
        }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object original_, Transform parent_)
        {
            GameObject source = original_ as GameObject;
            if (source == null)
            {
                source = ((Component)original_).gameObject;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> created = new List<Component>();
            GameObject clone = CloneGameObject(source, parent_, map, created);
            clone.name = source.name + "(Clone)";

            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            foreach (Component component in created)
            {
                OnComponentAdded(component);
            }
            return map[original_];
        }

        private static GameObject CloneGameObject(GameObject source_, Transform parent_, Dictionary<Object, Object> map_, List<Component> created_)
        {
            GameObject clone = new GameObject(source_.name);
            clone._activeSelf = source_._activeSelf;
            clone.layer = source_.layer;
            map_[source_] = clone;
            map_[source_.transform] = clone.transform;
            if (parent_ != null)
            {
                clone.transform._parent = parent_;
                parent_._children.Add(clone.transform);
            }
            foreach (Component component in source_._components)
            {
                if (component is Transform || component._destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                clone._components.Add(copy);
                map_[component] = copy;
                created_.Add(copy);
            }
            foreach (Transform child in source_.transform._children)
            {
                CloneGameObject(child.gameObject, clone.transform, map_, created_);
            }
            return clone;
        }

        private static void CopyFields(object source_, object target_, Dictionary<Object, Object> map_)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type type = source_.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                bool isEngineType = type.Assembly == engine;
                foreach (FieldInfo field in type.GetFields(DECLARED_INSTANCE))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    if (isEngineType ? typeof(Events.UnityEventBase).IsAssignableFrom(field.FieldType)
                        : (!(field.IsPublic || field.IsDefined(typeof(SerializeField), true)) || !IsSerializable(field.FieldType)))
                    {
                        continue;
                    }
                    field.SetValue(target_, CloneValue(field.GetValue(source_), map_));
                }
            }
        }

        private static bool IsSerializable(Type type_)
        {
            if (type_.IsPrimitive || type_.IsEnum || type_ == typeof(string) || typeof(Object).IsAssignableFrom(type_))
            {
                return true;
            }
            if (type_.IsArray)
            {
                return IsSerializable(type_.GetElementType());
            }
            if (type_.IsGenericType)
            {
                return type_.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(type_.GetGenericArguments()[0]);
            }
            return type_.IsDefined(typeof(SerializableAttribute), false) || type_ == typeof(AnimationCurve);
        }

        private static object CloneValue(object value_, Dictionary<Object, Object> map_)
        {
            // Null stays null in the clone. Unity's serializer instead turns a null string into an
            // empty string, a null array or list into an empty one, and a null field of a
            // [Serializable] class into a new instance.
            if (value_ == null)
            {
                return null;
            }
            if (value_ is Object)
            {
                Object mapped;
                return map_.TryGetValue((Object)value_, out mapped) ? mapped : value_;
            }
            Array array = value_ as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map_), i);
                }
                return copy;
            }
            IList list = value_ as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value_.GetType());
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, map_));
                }
                return copy;
            }
            Type type = value_.GetType();
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false))
            {
                // The copy takes the value's runtime type. Unity serializes a plain [Serializable]
                // class field by its declared type, so there a derived instance comes back as the
                // base type without its extra fields.
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value_, copy, map_);
                return copy;
            }
            return value_;
        }

        #endregion

        #region Scenes

        public static void RequestScene(string name_)
        {
            if (!_sceneBuilders.ContainsKey(name_))
            {
                Debug.LogError("Scene '" + name_ + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            _pendingScene = name_;
        }

        public static void LoadNow(string name_, bool sendLevelWasLoaded_)
        {
            foreach (GameObject root in SceneRoots())
            {
                DestroyNow(root);
            }
            _activeScene = name_;

            _holdMessages++;
            try
            {
                _sceneBuilders[name_]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                _holdMessages--;
            }

            List<Component> held = new List<Component>(_held);
            _held.Clear();
            foreach (Component component in held)
            {
                if (!component._destroyed && component.gameObject.activeInHierarchy)
                {
                    Activate(component);
                }
            }

            if (sendLevelWasLoaded_)
            {
                int index = _sceneNames.IndexOf(name_);
                foreach (MonoBehaviour behaviour in _behaviours.ToArray())
                {
                    if (!behaviour._destroyed && behaviour.gameObject.activeInHierarchy)
                    {
                        Send(behaviour, "OnLevelWasLoaded", index);
                    }
                }
            }
        }

        public static GameObject BuildAsset(Func<GameObject> build_)
        {
            _buildingAsset++;
            try
            {
                return build_();
            }
            finally
            {
                _buildingAsset--;
            }
        }

        #endregion

        #region Reset

        public static void Reset()
        {
            foreach (GameObject gameObject in _gameObjects)
            {
                gameObject._destroyed = true;
                foreach (Component component in gameObject._components)
                {
                    component._destroyed = true;
                }
            }
            _gameObjects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _held.Clear();
            _destroyQueue.Clear();
            _pendingScene = null;
            _activeScene = string.Empty;
            _frame = 0;
            _time = 0;
            _hasQuit = false;
            Input.Reset();
        }

        #endregion
    }
}
