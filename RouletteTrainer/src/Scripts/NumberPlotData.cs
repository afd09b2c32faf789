/*
 * Adds layout and look controls to the number display. Size changes go through the RectTransform's
 * sizeDelta: the width and height setters copy it, change one axis and write it back, so the other
 * axis is kept. The color tag and the CanvasGroup alpha are set directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberPlotData : NumberData
{
	[SerializeField]
	private Image _imgColorTag = null;
	[SerializeField]
	private CanvasGroup _canvasGroup = null;

	private RectTransform _rectTransform;

	protected override void Awake()
	{
		base.Awake();
		_rectTransform = GetComponent<RectTransform>();
	}

	public Vector2 GetSize()
	{
		return _rectTransform.sizeDelta;
	}

	public void SetSize(Vector2 size_)
	{
		_rectTransform.sizeDelta = size_;
	}

	public void SetWidth(float width_)
	{
		Vector2 size = _rectTransform.sizeDelta;
		size.x = width_;
		_rectTransform.sizeDelta = size;
	}

	public void SetHeight(float height_)
	{
		Vector2 size = _rectTransform.sizeDelta;
		size.y = height_;
		_rectTransform.sizeDelta = size;
	}

	public void SetColorTag(Color color_)
	{
		_imgColorTag.color = color_;
	}

	public void SetAlpha(float alpha_)
	{
		_canvasGroup.alpha = alpha_;
	}
}
