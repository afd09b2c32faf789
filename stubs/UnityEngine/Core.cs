// Stand-in for Unity's Time, Input, PlayerPrefs, Debug, Application, the attributes the scripts use and
// UnityException. Time is simulated (frames of 1/60 s) so a run is repeatable; PlayerPrefs are kept in a
// plain text file in the working directory; Debug prints one line each on standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    #region Time

    /// <summary>
    /// The simulated clock.
    /// </summary>
    public static class Time
    {
        public static float time { get { return (float)Runtime._time; } }
        public static float deltaTime { get { return Host.FrameDuration; } }
        public static float smoothDeltaTime { get { return Host.FrameDuration; } }
        /// <summary>
        /// Gives the simulated game time, unlike Unity, where realtimeSinceStartup is wall-clock
        /// time that keeps running apart from the game clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Runtime._time; } }
        public static int frameCount { get { return Runtime._frame; } }
    }

    #endregion

    #region Input

    /// <summary>
    /// The keys and pointer the host hands over.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _pendingKeysUp = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyUp(KeyCode key_)
        {
            return _keysUp.Contains(key_);
        }

        internal static void QueueKeyUp(KeyCode key_)
        {
            _pendingKeysUp.Add(key_);
        }

        internal static void SetPointer(Vector2 screenPoint_)
        {
            mousePosition = screenPoint_;
        }

        internal static void BeginFrame()
        {
            _keysUp.UnionWith(_pendingKeysUp);
            _pendingKeysUp.Clear();
        }

        internal static void EndFrame()
        {
            _keysUp.Clear();
        }

        internal static void Reset()
        {
            _pendingKeysUp.Clear();
            _keysUp.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Key codes (with Unity's values).
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    #endregion

    #region PlayerPrefs

    /// <summary>
    /// Saved settings: one "type, key, value" line each in PlayerPrefs.txt in the working directory.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FILE_NAME = "PlayerPrefs.txt";

        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, string>();
                    if (File.Exists(FILE_NAME))
                    {
                        foreach (string line in File.ReadAllLines(FILE_NAME))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 3)
                            {
                                _values[parts[0] + "\t" + Unescape(parts[1])] = Unescape(parts[2]);
                            }
                        }
                    }
                }
                return _values;
            }
        }

        public static int GetInt(string key_, int defaultValue_ = 0)
        {
            string value;
            return Values.TryGetValue("i\t" + key_, out value) ? int.Parse(value) : defaultValue_;
        }

        public static void SetInt(string key_, int value_)
        {
            Values["i\t" + key_] = value_.ToString();
            // Writes the whole file on every set, whereas Unity keeps changes in memory until Save
            // is called or the application quits.
            Save();
        }

        public static string GetString(string key_, string defaultValue_ = "")
        {
            string value;
            return Values.TryGetValue("s\t" + key_, out value) ? value : defaultValue_;
        }

        public static void SetString(string key_, string value_)
        {
            Values["s\t" + key_] = value_;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                string[] typeAndKey = pair.Key.Split(new[] { '\t' }, 2);
                builder.Append(typeAndKey[0]).Append('\t').Append(Escape(typeAndKey[1])).Append('\t').Append(Escape(pair.Value)).Append('\n');
            }
            File.WriteAllText(FILE_NAME, builder.ToString());
        }

        private static string Escape(string text_)
        {
            return text_.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        }

        private static string Unescape(string text_)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < text_.Length; i++)
            {
                if (text_[i] == '\\' && i + 1 < text_.Length)
                {
                    i++;
                    builder.Append(text_[i] == 't' ? '\t' : (text_[i] == 'n' ? '\n' : text_[i]));
                }
                else
                {
                    builder.Append(text_[i]);
                }
            }
            return builder.ToString();
        }
    }

    #endregion

    #region Debug And Application

    /// <summary>
    /// Logs: one line each on standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message_)
        {
            Console.Out.WriteLine(message_);
        }

        public static void LogWarning(object message_)
        {
            Console.Out.WriteLine("Warning: " + message_);
        }

        public static void LogError(object message_)
        {
            Console.Out.WriteLine("Error: " + message_);
        }

        public static void LogException(Exception exception_)
        {
            Console.Out.WriteLine("Exception: " + exception_);
        }
    }

    /// <summary>
    /// The running application.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// Always false in this stub, unlike Unity, which gives true when running inside the
        /// editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        /// <summary>
        /// Only sends OnApplicationQuit to the behaviours not destroyed and sets a flag; the
        /// process is not ended here, unlike a Unity player, which closes.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Runtime.Behaviours())
            {
                if (!behaviour._destroyed)
                {
                    Runtime.Send(behaviour, "OnApplicationQuit");
                }
            }
            Runtime._hasQuit = true;
        }

        /// <summary>
        /// Prints the address instead of opening it, unlike Unity, which hands it to the system to
        /// open.
        /// </summary>
        public static void OpenURL(string url_)
        {
            Console.Out.WriteLine("OpenURL: " + url_);
        }
    }

    #endregion

    #region Attributes And Exceptions

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header_)
        {
            header = header_;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent_)
        {
            Types = new[] { requiredComponent_ };
        }

        internal Type[] Types { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>
    /// An error the engine reports, such as reading the pixels of a texture that is not readable.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException(string message_) : base(message_)
        {
        }
    }

    #endregion

    #region Enums

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum HorizontalWrapMode
    {
        Wrap,
        Overflow
    }

    public enum VerticalWrapMode
    {
        Truncate,
        Overflow
    }

    #endregion
}
