using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single number selector
/// <para> Description: Contains single number value, button text and interact button </para>
/// </summary>
public class NumberPicker : MonoBehaviour
{
	#region Cache References

	private Button _btnNumber;
	private Image _imgNumber;
	private Text _txtNumber;

	#endregion

	/// <summary>
	/// Getters return null before Awake runs or when this object lacks the component.
	/// </summary>
	private void Awake()
	{
		_btnNumber = GetComponent<Button>();
		_imgNumber = GetComponent<Image>();
		// First Text found, this object included.
		_txtNumber = GetComponentInChildren<Text>();
	}

	public Button GetButton()
	{
		return _btnNumber;
	}

	public Image GetImage()
	{
		return _imgNumber;
	}

	public Text GetText()
	{
		return _txtNumber;
	}
}
