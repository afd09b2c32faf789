/*
 * Recolors a list of graphics, and optionally shadow or outline effects, to follow a Selectable's
 * pointer state. Entering or releasing shows the highlighted color, pressing shows pressed,
 * exiting shows normal, and the disabled color shows while the target is not interactable. The
 * pointer handlers store the state color in _currentColor and paint it. Update polls
 * IsInteractable each frame and, when it changes, paints either the stored state color or the
 * disabled color, so the state color comes back when interaction is re-enabled. Awake must find a
 * target, or the component turns itself off; the hooks are virtual so subclasses can change them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIStateTransitionHelper : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    [SerializeField]
    protected Selectable _target = null;
    [SerializeField]
    protected MaskableGraphic[] _graphicList = null;

    [SerializeField]
    [Header("Shadow/Outline (Optional)")]
    protected Shadow[] _shadowOutlineList = null;
    
    [SerializeField]
    protected Color _normalColor = Color.white;
    [SerializeField]
    protected Color _highlightedColor = Color.white;
    [SerializeField]
    protected Color _pressedColor = Color.white;
    [SerializeField]
    protected Color _disabledColor = Color.white;

    [SerializeField]
    protected Color _normalShadowOutlineColor = Color.white;
    [SerializeField]
    protected Color _highlightedShadowOutlineColor = Color.white;
    [SerializeField]
    protected Color _pressedShadowOutlineColor = Color.white;
    [SerializeField]
    protected Color _disabledShadowOutlineColor = Color.white;

    /// <summary>
    /// This caches the last interactable value seen, so Update repaints only when it changes.
    /// </summary>
    protected bool _isInteractable;
    /// <summary>
    /// This keeps the pointer-state color even while the disabled color is on screen.
    /// </summary>
    protected Color _currentColor;

    protected bool _hasShadowOutline;
    protected Color _currentShadowOutlineColor;

    protected virtual void Awake()
    {
        // A target assigned in the inspector takes precedence; otherwise a Selectable on the same
        // object is used.
        if (_target == null)
        {
            _target = GetComponent<Selectable>();
        }

        if (_target == null)
        {
            // Turning the component off keeps OnEnable and Update, which both call _target, from
            // running.
            enabled = false;
        }

        // This is checked once here, and every shadow update in this class and its subclass is
        // skipped when it is false, so a null shadow list is never iterated.
        _hasShadowOutline = _shadowOutlineList != null && _shadowOutlineList.Length > 0;
    }

    protected virtual void OnEnable()
    {
        // Each enable starts from normal, so a highlight or press left over from before the object
        // was disabled is dropped.
        _currentColor = _normalColor;
        _isInteractable = _target.IsInteractable();
        UpdateGraphicsColor(_isInteractable ? _currentColor : _disabledColor);

        if (_hasShadowOutline)
        {
            _currentShadowOutlineColor = _normalShadowOutlineColor;
            UpdateShadowOutlineColor(_isInteractable ? _currentShadowOutlineColor : _disabledShadowOutlineColor);
        }
    }

    protected virtual void Update()
    {
        // Polling each frame catches a change to interactable from any source, including a parent
        // CanvasGroup.
        if (_isInteractable != _target.IsInteractable())
        {
            _isInteractable = _target.IsInteractable();
            UpdateGraphicsColor(_isInteractable ? _currentColor : _disabledColor);
            if (!_hasShadowOutline)
            {
                return;
            }
            UpdateShadowOutlineColor(_isInteractable ? _currentShadowOutlineColor : _disabledShadowOutlineColor);
        }
    }
    #region IPointerEnterHandler implementation

    public virtual void OnPointerEnter(PointerEventData eventData_)
    {
        // While the target is not interactable, pointer events change nothing, so the previous
        // state color is what Update restores later.
        if (!_isInteractable)
        {
            return;
        }
        _currentColor = _highlightedColor;
        UpdateGraphicsColor(_currentColor);
        if (!_hasShadowOutline)
        {
            return;
        }
        _currentShadowOutlineColor = _highlightedShadowOutlineColor;
        UpdateShadowOutlineColor(_currentShadowOutlineColor);
    }
    #endregion

    #region IPointerDownHandler implementation
    public virtual void OnPointerDown(PointerEventData eventData_)
    {
        if (!_isInteractable)
        {
            return;
        }
        _currentColor = _pressedColor;
        UpdateGraphicsColor(_currentColor);
        if (!_hasShadowOutline)
        {
            return;
        }
        _currentShadowOutlineColor = _pressedShadowOutlineColor;
        UpdateShadowOutlineColor(_currentShadowOutlineColor);
    }
    #endregion

    #region IPointerUpHandler implementation
    public virtual void OnPointerUp(PointerEventData eventData_)
    {
        if (!_isInteractable)
        {
            return;
        }
        // Releasing returns to highlighted, not normal, and normal comes back only through
        // OnPointerExit.
        _currentColor = _highlightedColor;
        UpdateGraphicsColor(_currentColor);
        if (!_hasShadowOutline)
        {
            return;
        }
        _currentShadowOutlineColor = _highlightedShadowOutlineColor;
        UpdateShadowOutlineColor(_currentShadowOutlineColor);
    }
    #endregion

    #region IPointerExitHandler implementation
    public virtual void OnPointerExit(PointerEventData eventData_)
    {
        if (!_isInteractable)
        {
            return;
        }
        _currentColor = _normalColor;
        UpdateGraphicsColor(_currentColor);
        if (!_hasShadowOutline)
        {
            return;
        }
        _currentShadowOutlineColor = _normalShadowOutlineColor;
        UpdateShadowOutlineColor(_currentShadowOutlineColor);
    }
    #endregion

    protected virtual void UpdateGraphicsColor(Color color_)
    {
        // _graphicList has no null check here, so it must be assigned before any repaint.
        foreach (MaskableGraphic graphic in _graphicList)
        {
            graphic.color = color_;
        }
    }

    protected virtual void UpdateShadowOutlineColor(Color color_)
    {
        foreach (Shadow shadow in _shadowOutlineList)
        {
            shadow.effectColor = color_;
        }
    }
}
