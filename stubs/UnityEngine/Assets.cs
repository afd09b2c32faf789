// Stand-in for Unity's assets and Resources: templates the host registers by path, else the files under the
// output's Resources/ folder (text files give a TextAsset, audio files an AudioClip, images a Sprite; all
// blank placeholders, nothing is decoded), Sprite/Texture2D as plain values and AnimationCurve.Evaluate.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    #region Resources

    /// <summary>
    /// Loads assets by path, relative to a Resources folder and without extension.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] TEXT_EXTENSIONS = { ".csv", ".txt", ".json", ".xml", ".bytes" };
        private static readonly string[] AUDIO_EXTENSIONS = { ".wav", ".mp3", ".ogg" };
        private static readonly string[] IMAGE_EXTENSIONS = { ".png", ".jpg", ".psd" };

        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Font> _builtinFonts = new Dictionary<string, Font>();

        public static Object Load(string path_)
        {
            return Load(path_, typeof(Object));
        }

        public static T Load<T>(string path_) where T : Object
        {
            return Load(path_, typeof(T)) as T;
        }

        public static Object Load(string path_, Type type_)
        {
            Object asset;
            if (Runtime._resources.TryGetValue(path_, out asset))
            {
                return type_.IsInstanceOfType(asset) ? asset : null;
            }
            if (!_loaded.TryGetValue(path_, out asset))
            {
                asset = LoadFile(path_);
                _loaded[path_] = asset;
            }
            return asset != null && type_.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// Any path and any T give a Font named after the path, cached per path, or null when T is
        /// neither Font nor a base of it; Unity resolves only its own built-in resources of type T.
        /// </summary>
        public static T GetBuiltinResource<T>(string path_) where T : Object
        {
            Font font;
            if (!_builtinFonts.TryGetValue(path_, out font))
            {
                font = new Font(path_);
                _builtinFonts[path_] = font;
            }
            return font as T;
        }

        private static Object LoadFile(string path_)
        {
            // Looks only in a Resources folder beside the running program, not in every Resources
            // folder of a project as Unity does, and gives placeholders instead of imported
            // assets.
            string fullPath = Path.Combine(AppContext.BaseDirectory, "Resources", path_);
            string directory = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string fileName = Path.GetFileName(fullPath);
            foreach (string file in Directory.GetFiles(directory))
            {
                if (Path.GetFileNameWithoutExtension(file) != fileName)
                {
                    continue;
                }
                string extension = Path.GetExtension(file).ToLowerInvariant();
                if (Array.IndexOf(TEXT_EXTENSIONS, extension) >= 0)
                {
                    return new TextAsset(File.ReadAllText(file)) { name = fileName };
                }
                if (Array.IndexOf(AUDIO_EXTENSIONS, extension) >= 0)
                {
                    return new AudioClip { name = fileName };
                }
                if (Array.IndexOf(IMAGE_EXTENSIONS, extension) >= 0)
                {
                    // Every image gives a 100 by 100 non-readable texture whatever the file's
                    // size, where Unity keeps the imported image's size.
                    Texture2D texture = new Texture2D(100, 100) { name = fileName };
                    texture._isReadable = false;
                    Sprite sprite = Sprite.Create(texture, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
                    sprite.name = fileName;
                    return sprite;
                }
            }
            return null;
        }
    }

    #endregion

    #region Assets

    /// <summary>
    /// A text file.
    /// </summary>
    public class TextAsset : Object
    {
        public TextAsset(string text_)
        {
            text = text_;
        }

        public string text { get; private set; }
    }

    /// <summary>
    /// A sound (a blank placeholder: nothing is played).
    /// </summary>
    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    /// <summary>
    /// A font.
    /// </summary>
    public sealed class Font : Object
    {
        public Font(string name_)
        {
            name = name_;
        }
    }

    /// <summary>
    /// Base of the textures.
    /// </summary>
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>
    /// A texture whose pixels a script can read (and write) when it is readable.
    /// </summary>
    public sealed class Texture2D : Texture
    {
        private readonly Color[] _pixels;
        internal bool _isReadable = true;

        public Texture2D(int width_, int height_)
        {
            width = width_;
            height = height_;
            _pixels = new Color[width_ * height_];
        }

        public Color GetPixel(int x_, int y_)
        {
            if (!_isReadable)
            {
                throw new UnityException("Texture '" + name + "' is not readable, the texture memory can not be accessed from scripts.");
            }
            return _pixels[Index(x_, y_)];
        }

        public void SetPixel(int x_, int y_, Color color_)
        {
            _pixels[Index(x_, y_)] = color_;
        }

        /// <summary>
        /// Empty in this stub, where Unity uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply()
        {
        }

        private int Index(int x_, int y_)
        {
            return Mathf.Max(0, Mathf.Min(y_, height - 1)) * width + Mathf.Max(0, Mathf.Min(x_, width - 1));
        }
    }

    public enum SpriteMeshType
    {
        FullRect,
        Tight
    }

    /// <summary>
    /// A rectangle of a texture, with borders for sliced images.
    /// </summary>
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture_, Rect rect_, Vector2 pivot_)
        {
            return Create(texture_, rect_, pivot_, 100, 0, SpriteMeshType.Tight, Vector4.zero);
        }

        public static Sprite Create(Texture2D texture_, Rect rect_, Vector2 pivot_, float pixelsPerUnit_, uint extrude_, SpriteMeshType meshType_, Vector4 border_)
        {
            // The pivot, pixels per unit, extrude and mesh type are ignored here, while Unity
            // builds the sprite with them.
            return new Sprite { texture = texture_, rect = rect_, border = border_, name = texture_.name };
        }
    }

    #endregion

    #region AnimationCurve

    /// <summary>
    /// A key of an AnimationCurve.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time_, float value_) : this(time_, value_, 0, 0)
        {
        }

        public Keyframe(float time_, float value_, float inTangent_, float outTangent_)
        {
            time = time_;
            value = value_;
            inTangent = inTangent_;
            outTangent = outTangent_;
        }
    }

    /// <summary>
    /// A curve through keys, Hermite-interpolated with their tangents.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys_)
        {
            keys = keys_;
        }

        public float Evaluate(float time_)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0;
            }
            if (time_ <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time_ <= keys[i].time)
                {
                    Keyframe from = keys[i - 1];
                    Keyframe to = keys[i];
                    float duration = to.time - from.time;
                    float s = duration <= 0 ? 1 : (time_ - from.time) / duration;
                    float s2 = s * s;
                    float s3 = s2 * s;
                    return (2 * s3 - 3 * s2 + 1) * from.value + (s3 - 2 * s2 + s) * from.outTangent * duration
                        + (-2 * s3 + 3 * s2) * to.value + (s3 - s2) * to.inTangent * duration;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    #endregion
}
