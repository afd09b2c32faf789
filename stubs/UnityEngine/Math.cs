// Stand-in for Unity's math types (Vector2/3/4, Color, Rect, Mathf, Random, ColorUtility, LayerMask):
// plain values, only the members the game, the DOTween replacement and the Player use.
using System;
using System.Globalization;

namespace UnityEngine
{
    #region Vectors

    /// <summary>
    /// A 2D vector.
    /// </summary>
    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x_, float y_)
        {
            x = x_;
            y = y_;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }

        public static Vector2 Lerp(Vector2 a_, Vector2 b_, float t_)
        {
            return LerpUnclamped(a_, b_, Mathf.Clamp01(t_));
        }

        public static Vector2 LerpUnclamped(Vector2 a_, Vector2 b_, float t_)
        {
            return new Vector2(a_.x + (b_.x - a_.x) * t_, a_.y + (b_.y - a_.y) * t_);
        }

        public static Vector2 Scale(Vector2 a_, Vector2 b_)
        {
            return new Vector2(a_.x * b_.x, a_.y * b_.y);
        }

        public static Vector2 operator +(Vector2 a_, Vector2 b_) { return new Vector2(a_.x + b_.x, a_.y + b_.y); }
        public static Vector2 operator -(Vector2 a_, Vector2 b_) { return new Vector2(a_.x - b_.x, a_.y - b_.y); }
        public static Vector2 operator -(Vector2 a_) { return new Vector2(-a_.x, -a_.y); }
        public static Vector2 operator *(Vector2 a_, float d_) { return new Vector2(a_.x * d_, a_.y * d_); }
        public static Vector2 operator *(float d_, Vector2 a_) { return new Vector2(a_.x * d_, a_.y * d_); }
        public static Vector2 operator /(Vector2 a_, float d_) { return new Vector2(a_.x / d_, a_.y / d_); }
        /// <summary>
        /// Compares the components exactly, where Unity's Vector2 == counts two vectors as equal
        /// when their difference is shorter than 1e-5.
        /// </summary>
        public static bool operator ==(Vector2 a_, Vector2 b_) { return a_.x == b_.x && a_.y == b_.y; }
        public static bool operator !=(Vector2 a_, Vector2 b_) { return !(a_ == b_); }
        public static implicit operator Vector2(Vector3 v_) { return new Vector2(v_.x, v_.y); }
        public static implicit operator Vector3(Vector2 v_) { return new Vector3(v_.x, v_.y, 0); }

        public override bool Equals(object other_) { return other_ is Vector2 && this == (Vector2)other_; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
    }

    /// <summary>
    /// A 3D vector.
    /// </summary>
    [Serializable]
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x_, float y_, float z_)
        {
            x = x_;
            y = y_;
            z = z_;
        }

        public Vector3(float x_, float y_) : this(x_, y_, 0)
        {
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }

        public static Vector3 Lerp(Vector3 a_, Vector3 b_, float t_)
        {
            return LerpUnclamped(a_, b_, Mathf.Clamp01(t_));
        }

        public static Vector3 LerpUnclamped(Vector3 a_, Vector3 b_, float t_)
        {
            return new Vector3(a_.x + (b_.x - a_.x) * t_, a_.y + (b_.y - a_.y) * t_, a_.z + (b_.z - a_.z) * t_);
        }

        public static Vector3 Scale(Vector3 a_, Vector3 b_)
        {
            return new Vector3(a_.x * b_.x, a_.y * b_.y, a_.z * b_.z);
        }

        public static Vector3 operator +(Vector3 a_, Vector3 b_) { return new Vector3(a_.x + b_.x, a_.y + b_.y, a_.z + b_.z); }
        public static Vector3 operator -(Vector3 a_, Vector3 b_) { return new Vector3(a_.x - b_.x, a_.y - b_.y, a_.z - b_.z); }
        public static Vector3 operator -(Vector3 a_) { return new Vector3(-a_.x, -a_.y, -a_.z); }
        public static Vector3 operator *(Vector3 a_, float d_) { return new Vector3(a_.x * d_, a_.y * d_, a_.z * d_); }
        public static Vector3 operator *(float d_, Vector3 a_) { return new Vector3(a_.x * d_, a_.y * d_, a_.z * d_); }
        public static Vector3 operator /(Vector3 a_, float d_) { return new Vector3(a_.x / d_, a_.y / d_, a_.z / d_); }
        public static bool operator ==(Vector3 a_, Vector3 b_) { return a_.x == b_.x && a_.y == b_.y && a_.z == b_.z; }
        public static bool operator !=(Vector3 a_, Vector3 b_) { return !(a_ == b_); }

        public override bool Equals(object other_) { return other_ is Vector3 && this == (Vector3)other_; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    /// <summary>
    /// A 4D vector (sprite borders: left, bottom, right, top).
    /// </summary>
    [Serializable]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x_, float y_, float z_, float w_)
        {
            x = x_;
            y = y_;
            z = z_;
            w = w_;
        }

        public static Vector4 zero { get { return new Vector4(0, 0, 0, 0); } }
    }

    #endregion

    #region Color

    /// <summary>
    /// An RGBA colour with components from 0 to 1.
    /// </summary>
    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r_, float g_, float b_, float a_)
        {
            r = r_;
            g = g_;
            b = b_;
            a = a_;
        }

        public Color(float r_, float g_, float b_) : this(r_, g_, b_, 1)
        {
        }

        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.921568632f, 0.0156862754f, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        public static Color cyan { get { return new Color(0, 1, 1, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }

        /// <summary>
        /// Compares each component exactly, where Unity compares colours as Vector4 values with the
        /// same 1e-5 tolerance as its vectors.
        /// </summary>
        public static bool operator ==(Color a_, Color b_) { return a_.r == b_.r && a_.g == b_.g && a_.b == b_.b && a_.a == b_.a; }
        public static bool operator !=(Color a_, Color b_) { return !(a_ == b_); }

        public override bool Equals(object other_) { return other_ is Color && this == (Color)other_; }
        public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    /// <summary>
    /// Colour to and from HTML strings.
    /// </summary>
    public static class ColorUtility
    {
        public static string ToHtmlStringRGBA(Color color_)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", ToByte(color_.r), ToByte(color_.g), ToByte(color_.b), ToByte(color_.a));
        }

        private static int ToByte(float value_)
        {
            return Mathf.RoundToInt(Mathf.Clamp01(value_) * 255);
        }
    }

    #endregion

    #region Rect

    /// <summary>
    /// A 2D rectangle: position of its lower left corner and size.
    /// </summary>
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x_, float y_, float width_, float height_)
        {
            x = x_;
            y = y_;
            width = width_;
            height = height_;
        }

        public Vector2 position { get { return new Vector2(x, y); } }
        public Vector2 size { get { return new Vector2(width, height); } }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
    }

    #endregion

    #region Mathf

    /// <summary>
    /// Float math helpers.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 180f / PI;
        public const float Deg2Rad = PI / 180f;

        public static float Abs(float f_) { return Math.Abs(f_); }
        public static int Abs(int i_) { return Math.Abs(i_); }
        public static float Max(float a_, float b_) { return a_ > b_ ? a_ : b_; }
        public static int Max(int a_, int b_) { return a_ > b_ ? a_ : b_; }
        public static float Min(float a_, float b_) { return a_ < b_ ? a_ : b_; }
        public static int Min(int a_, int b_) { return a_ < b_ ? a_ : b_; }
        public static float Ceil(float f_) { return (float)Math.Ceiling(f_); }
        public static float Floor(float f_) { return (float)Math.Floor(f_); }
        public static int FloorToInt(float f_) { return (int)Math.Floor(f_); }
        public static int RoundToInt(float f_) { return (int)Math.Round(f_, MidpointRounding.ToEven); }
        public static float Sin(float f_) { return (float)Math.Sin(f_); }
        public static float Cos(float f_) { return (float)Math.Cos(f_); }
        public static float Atan2(float y_, float x_) { return (float)Math.Atan2(y_, x_); }

        public static float Clamp(float value_, float min_, float max_)
        {
            return value_ < min_ ? min_ : (value_ > max_ ? max_ : value_);
        }

        public static float Clamp01(float value_)
        {
            return Clamp(value_, 0, 1);
        }

        public static float LerpUnclamped(float a_, float b_, float t_)
        {
            return a_ + (b_ - a_) * t_;
        }

        public static float Repeat(float t_, float length_)
        {
            return Clamp(t_ - Floor(t_ / length_) * length_, 0, length_);
        }

        /// <summary>
        /// Shortest difference between two angles in degrees, in [-180, 180].
        /// </summary>
        public static float DeltaAngle(float current_, float target_)
        {
            float delta = Repeat(target_ - current_, 360f);
            if (delta > 180f)
            {
                delta -= 360f;
            }
            return delta;
        }
    }

    #endregion

    #region Random

    /// <summary>
    /// Random numbers: int ranges exclude the maximum, float ranges include it.
    /// </summary>
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed_)
        {
            _random = new System.Random(seed_);
        }

        public static int Range(int minInclusive_, int maxExclusive_)
        {
            if (maxExclusive_ <= minInclusive_)
            {
                return minInclusive_;
            }
            return _random.Next(minInclusive_, maxExclusive_);
        }

        public static float Range(float minInclusive_, float maxInclusive_)
        {
            // NextDouble stays below 1, so the maximum can come out only through rounding to
            // float, while Unity's float Range can return its maximum.
            return minInclusive_ + (float)_random.NextDouble() * (maxInclusive_ - minInclusive_);
        }
    }

    #endregion

    #region LayerMask

    /// <summary>
    /// Layer names of Unity's built-in layers.
    /// </summary>
    public struct LayerMask
    {
        /// <summary>
        /// Only these built-in names resolve; a layer named in a project's settings gives -1 here,
        /// where Unity returns that layer's index.
        /// </summary>
        private static readonly string[] BUILTIN_LAYERS = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName_)
        {
            return Array.IndexOf(BUILTIN_LAYERS, layerName_);
        }
    }

    #endregion
}
