// Stand-in for Unity's built-in components that the scripts use: AudioSource (silent), ParticleSystem,
// Camera, Canvas, CanvasGroup, CanvasRenderer (the tint that CrossFade changes) and ICanvasRaycastFilter.
// What only a screen would show is kept as plain values.

namespace UnityEngine
{
    /// <summary>
    /// Plays clips: silent, it only keeps its settings and whether it plays.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip_, float volumeScale_ = 1)
        {
        }
    }

    /// <summary>
    /// A particle effect: it only keeps whether it plays.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// A camera.
    /// </summary>
    public sealed class Camera : Behaviour
    {
    }

    /// <summary>
    /// The root of a UI.
    /// </summary>
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
        public Camera worldCamera;
    }

    /// <summary>
    /// Alpha and interaction of a UI branch.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    /// <summary>
    /// The tint a Graphic is drawn with, which its CrossFade methods change.
    /// </summary>
    public sealed class CanvasRenderer : Component
    {
        private Color _color = Color.white;

        public float GetAlpha()
        {
            return _color.a;
        }

        public void SetAlpha(float alpha_)
        {
            _color.a = alpha_;
        }

        public Color GetColor()
        {
            return _color;
        }

        public void SetColor(Color color_)
        {
            _color = color_;
        }
    }

    /// <summary>
    /// A component that decides whether a point hits its graphic.
    /// </summary>
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
