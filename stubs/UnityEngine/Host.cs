// Not a Unity type: the stand-in's door for the host program (the Player, and the tests that start the
// game the same way). Unity itself plays this part: it loads scenes and prefabs and runs the frames.
using System;

namespace UnityEngine
{
    /// <summary>
    /// What the host does in Unity's place: registers scenes and Resources, loads the first scene, runs
    /// frames of 1/60 s, and hands over the keys and pointer the user typed.
    /// </summary>
    public static class Host
    {
        #region Accessors

        public static bool HasQuit { get { return Runtime._hasQuit; } }

        public static float FrameDuration { get { return (float)Runtime.FRAME_DURATION; } }

        /// <summary>
        /// The root objects of the loaded scene and those kept by DontDestroyOnLoad.
        /// </summary>
        public static GameObject[] Roots { get { return Runtime.AllRoots().ToArray(); } }

        #endregion

        #region Registration

        /// <summary>
        /// Registers a scene: its builder creates the scene's objects and sets their fields.
        /// </summary>
        public static void RegisterScene(string name_, Action build_)
        {
            if (!Runtime._sceneNames.Contains(name_))
            {
                Runtime._sceneNames.Add(name_);
            }
            Runtime._sceneBuilders[name_] = build_;
        }

        /// <summary>
        /// Builds a template: an asset in no scene that gets no messages and is never destroyed by a load.
        /// </summary>
        public static GameObject CreateAsset(Func<GameObject> build_)
        {
            return Runtime.BuildAsset(build_);
        }

        /// <summary>
        /// Builds a template and serves it from Resources under the path.
        /// </summary>
        public static GameObject RegisterPrefab(string path_, Func<GameObject> build_)
        {
            GameObject template = CreateAsset(build_);
            RegisterResource(path_, template);
            return template;
        }

        /// <summary>
        /// Serves an asset from Resources under the path, before the files; null takes it back.
        /// </summary>
        public static void RegisterResource(string path_, Object asset_)
        {
            if (asset_ == null)
            {
                Runtime._resources.Remove(path_);
            }
            else
            {
                Runtime._resources[path_] = asset_;
            }
        }

        #endregion

        #region Running

        /// <summary>
        /// Loads the first scene at once, as the engine does when it starts.
        /// </summary>
        public static bool LoadFirstScene(string name_)
        {
            if (!Runtime._sceneBuilders.ContainsKey(name_))
            {
                Debug.LogError("Scene '" + name_ + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            Runtime.LoadNow(name_, false);
            return true;
        }

        /// <summary>
        /// Runs one frame.
        /// </summary>
        public static void Frame()
        {
            Runtime.Frame();
        }

        /// <summary>
        /// The key is released: Input.GetKeyUp answers true during the next frame.
        /// </summary>
        public static void ReleaseKey(KeyCode key_)
        {
            Input.QueueKeyUp(key_);
        }

        /// <summary>
        /// Moves the pointer (mouse and touch 0) to a screen point.
        /// </summary>
        public static void SetPointer(Vector2 screenPoint_)
        {
            Input.SetPointer(screenPoint_);
        }

        /// <summary>
        /// Destroys every object without messages and sets the time back to 0; registrations stay.
        /// </summary>
        public static void Reset()
        {
            Runtime.Reset();
        }

        #endregion
    }
}
