/*
 * Extends the state coloring to a Toggle: while it is on, the graphics keep the pressed colors,
 * and enter, release and exit events are ignored, so they cannot pull it back to highlighted or
 * normal. Value changes come in through onValueChanged, which is subscribed in OnEnable and
 * unsubscribed in OnDisable. Each change repaints to pressed or normal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIToggleStateTransitionHelper : UIStateTransitionHelper
{
    private Toggle _targetToggle;

    private bool _isOn;

    protected override void Awake()
    {
        base.Awake();
        if (_target == null)
        {
            return;
        }
        // This direct cast throws if the target Selectable is not a Toggle.
        _targetToggle = (Toggle)_target;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The listener is added after base.OnEnable has painted normal, and the block below then
        // replaces normal with pressed if the toggle is already on.
        _targetToggle.onValueChanged.AddListener(OnToggleChanged);

        if (_targetToggle.isOn)
        {
            // The colors are stored even when the toggle is not interactable, so Update shows them
            // once it becomes interactable.
            _currentColor = _pressedColor;
            _currentShadowOutlineColor = _pressedShadowOutlineColor;
            if (!_isInteractable)
            {
                return;
            }
            UpdateGraphicsColor(_currentColor);
            if (!_hasShadowOutline)
            {
                return;
            }
            UpdateShadowOutlineColor(_currentShadowOutlineColor);
        }
    }

    private void OnDisable()
    {
        _targetToggle.onValueChanged.RemoveListener(OnToggleChanged);
    }

    private void OnToggleChanged(bool isOn_)
    {
        // The stored colors are updated even while the toggle is not interactable, which keeps
        // them correct for the next repaint in Update.
        _currentColor = isOn_ ? _pressedColor : _normalColor;
        _currentShadowOutlineColor = isOn_ ? _pressedShadowOutlineColor : _normalShadowOutlineColor;
        if (!_isInteractable)
        {
            return;
        }
        UpdateGraphicsColor(_currentColor);
        if (!_hasShadowOutline)
        {
            return;
        }
        UpdateShadowOutlineColor(_currentShadowOutlineColor);
    }

    public override void OnPointerEnter(PointerEventData eventData_)
    {
        // While the toggle is on, enter is ignored so the pressed colors stay.
        if (_targetToggle.isOn)
        {
            return;
        }
        base.OnPointerEnter(eventData_);
    }

    public override void OnPointerUp(PointerEventData eventData_)
    {
        if (_targetToggle.isOn)
        {
            return;
        }
        base.OnPointerUp(eventData_);
    }

    public override void OnPointerExit(PointerEventData eventData_)
    {
        if (_targetToggle.isOn)
        {
            return;
        }
        base.OnPointerExit(eventData_);
    }
}
