// Stand-in for Unity's UI (UnityEngine.UI): graphics keep their colour, sprite, text and fill as plain
// values; Button and Toggle answer clicks as Unity's do (only when active, enabled and interactable; a
// toggle group keeps one toggle on); the layout components only keep their settings.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout,
        Layout,
        PostLayout,
        PreRender,
        LatePreRender
    }

    #region Graphics

    /// <summary>
    /// Base of the drawn UI elements.
    /// </summary>
    [RequireComponent(typeof(CanvasRenderer))]
    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }

        public void CrossFadeAlpha(float alpha_, float duration_, bool ignoreTimeScale_)
        {
            canvasRenderer.SetAlpha(alpha_);
        }

        public void CrossFadeColor(Color targetColor_, float duration_, bool ignoreTimeScale_, bool useAlpha_)
        {
            Color color = targetColor_;
            if (!useAlpha_)
            {
                color.a = canvasRenderer.GetAlpha();
            }
            canvasRenderer.SetColor(color);
        }
    }

    /// <summary>
    /// A graphic that a Mask can clip.
    /// </summary>
    public class MaskableGraphic : Graphic
    {
    }

    /// <summary>
    /// Shows a sprite, possibly filled in part.
    /// </summary>
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        [SerializeField] private float _fillAmount = 1;

        public Sprite sprite;
        public Type type;
        public bool fillCenter = true;
        public bool preserveAspect;

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }

    /// <summary>
    /// Shows a text.
    /// </summary>
    public class Text : MaskableGraphic
    {
        [SerializeField] private string _text = string.Empty;

        public Font font;
        public int fontSize = 14;
        public bool supportRichText = true;
        public TextAnchor alignment;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public float preferredHeight
        {
            get { return _text.Split('\n').Length * fontSize; }
        }
    }

    #endregion

    #region Selectables

    /// <summary>
    /// Colours of a selectable's states.
    /// </summary>
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color disabledColor;
    }

    /// <summary>
    /// Base of the UI elements a user can interact with.
    /// </summary>
    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public Graphic targetGraphic;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, disabledColor = Color.white };

        public virtual bool IsInteractable()
        {
            return interactable;
        }
    }

    /// <summary>
    /// A button: a click calls onClick.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return _onClick; } }

        public virtual void OnPointerClick(PointerEventData eventData_)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            _onClick.Invoke();
        }
    }

    /// <summary>
    /// An on/off switch; in a group, turning one on turns the others off.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool _isOn;

        private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleGroup group;
        public Graphic graphic;

        public ToggleEvent onValueChanged { get { return _onValueChanged; } }

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                if (_isOn && group != null)
                {
                    group.NotifyToggleOn(this);
                }
                _onValueChanged.Invoke(_isOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData_)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            if (_isOn && group != null && !group.allowSwitchOff)
            {
                return;
            }
            isOn = !_isOn;
        }
    }

    /// <summary>
    /// Keeps at most one of its toggles on.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        public IEnumerable<Toggle> ActiveToggles()
        {
            foreach (Toggle toggle in Members())
            {
                if (toggle.isOn)
                {
                    yield return toggle;
                }
            }
        }

        internal void NotifyToggleOn(Toggle toggle_)
        {
            foreach (Toggle toggle in Members())
            {
                if (toggle != toggle_)
                {
                    toggle.isOn = false;
                }
            }
        }

        private List<Toggle> Members()
        {
            List<Toggle> members = new List<Toggle>();
            foreach (GameObject root in Runtime.AllRoots())
            {
                foreach (Toggle toggle in root.GetComponentsInChildren<Toggle>(true))
                {
                    if (toggle.group == this)
                    {
                        members.Add(toggle);
                    }
                }
            }
            return members;
        }
    }

    /// <summary>
    /// A text field the user types in.
    /// </summary>
    public class InputField : Selectable
    {
        [SerializeField] private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }
    }

    /// <summary>
    /// A scroll bar.
    /// </summary>
    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }

        public Direction direction;
        public float size = 1;
        public RectTransform handleRect;
    }

    #endregion

    #region Layout And Canvas

    /// <summary>
    /// A scrolling view of its content.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public MovementType movementType = MovementType.Elastic;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public float scrollSensitivity = 1;
        public Scrollbar horizontalScrollbar;
        public Scrollbar verticalScrollbar;
        public float verticalNormalizedPosition;

        public void Rebuild(CanvasUpdate executing_)
        {
        }
    }

    /// <summary>
    /// Scales a canvas to the screen.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            Expand,
            Shrink
        }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode;
        public float matchWidthOrHeight;
        public float referencePixelsPerUnit = 100;
    }

    /// <summary>
    /// Finds the graphics under a pointer.
    /// </summary>
    public class GraphicRaycaster : UIBehaviour
    {
        public enum BlockingObjects
        {
            None,
            TwoD,
            ThreeD,
            All
        }

        public bool ignoreReversedGraphics = true;
        public BlockingObjects blockingObjects;
    }

    /// <summary>
    /// Clips its children to its graphic.
    /// </summary>
    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic = true;
    }

    /// <summary>
    /// Padding of a layout group.
    /// </summary>
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }

    /// <summary>
    /// Lays out its children in a column.
    /// </summary>
    public class VerticalLayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment;
        public bool childForceExpandWidth = true;
        public bool childForceExpandHeight = true;
    }

    /// <summary>
    /// Sizes its object to its content.
    /// </summary>
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        public FitMode horizontalFit;
        public FitMode verticalFit;
    }

    /// <summary>
    /// Keeps its object at an aspect ratio.
    /// </summary>
    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode
        {
            None,
            WidthControlsHeight,
            HeightControlsWidth,
            FitInParent,
            EnvelopeParent
        }

        public AspectMode aspectMode;
        public float aspectRatio = 1;
    }

    /// <summary>
    /// A drop shadow behind a graphic.
    /// </summary>
    public class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }

    #endregion
}
