/*
 * A toggle that carries a color. SetColor stores the color and paints both images with it, and
 * every change to the toggle is passed to the callback together with that stored color.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorCheckBox : MonoBehaviour
{
	public delegate void OnCheckboxChangedDelegate(Color color_, bool isOn_);
	public OnCheckboxChangedDelegate onCheckboxChangedCallback;

	[SerializeField]
	private Toggle _toggle = null;
	[SerializeField]
	private Image _imgBackground = null;
	[SerializeField]
	private Image _imgForeground = null;

	public Color Color
	{
		get;
		set;
	}

	public bool IsCheck
	{
		get
		{
			return _toggle.isOn;
		}
		set
		{
			_toggle.isOn = value;
		}
	}

	private void Awake()
	{
		// Because the listener is added in Awake, setting IsCheck from code also fires the
		// callback whenever the value actually changes.
		_toggle.onValueChanged.AddListener(OnCheckboxChanged);
	}

	public void SetColor(Color color_)
	{
		Color = color_;
		_imgBackground.color = color_;
		_imgForeground.color = color_;
	}

	private void OnCheckboxChanged(bool isOn_)
	{
		if (onCheckboxChangedCallback != null)
		{
			onCheckboxChangedCallback(Color, isOn_);
		}
	}
}
