/*
 * Turns clicks on a fixed set of number buttons into number events. Start indexes each picker by
 * the number in its NumberData and wires its button. After that, lookups by number can enable a
 * button or read its colors. A click is forwarded through onNumberPickedCallback while the
 * component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Numbers picker controller
/// <para> Description: Handles number selector actions </para>
/// </summary>
public class NumbersPickerController : MonoBehaviour
{
	#region Serialized Fields

	[SerializeField] private ScrollRect _scroller;
	[SerializeField] private List<NumberPicker> _numberPickerList;

	#endregion

	#region Cache References

	private RectTransform _rectTransform;
	/// <summary>
	/// Filled in Start, so lookups made before Start find no entry and fall back to their defaults.
	/// </summary>
	private Dictionary<int, NumberPicker> _numberPickerDictList = new Dictionary<int, NumberPicker>();

	#endregion

	#region Delegates

	// Number picker event delegate
	public delegate void PickNumberEvent(int number_);

	#endregion

	#region Events

	// On pick number event
	public PickNumberEvent onNumberPickedCallback;

	#endregion

	#region Accessors

	public RectTransform RectTransform { get { return _rectTransform; } }

	#endregion

	#region Event Functions

	private void Awake()
	{
		_rectTransform = GetComponent<RectTransform>();
	}

	private void Start()
	{
		foreach (NumberPicker numberPicker in _numberPickerList)
		{
			var numberData = numberPicker.GetComponent<NumberData>();
			// Dictionary.Add throws if two pickers carry the same number, so each NumberData
			// number must be unique.
			_numberPickerDictList.Add(numberData.number, numberPicker);

			AddListener(numberPicker.GetButton());
		}
	}

	private void OnDestroy()
	{
		foreach (NumberPicker numberPicker in _numberPickerList)
		{
			numberPicker.GetButton().onClick.RemoveAllListeners();
		}
	}

	#endregion

	#region Methods

	private void AddListener(Button button_)
	{
		// The lambda captures this button so the click handler can read that button's NumberData.
		button_.onClick.AddListener(() => OnNumberClicked(button_));
	}

	public void SetNumberActiveStatus(int number_, bool isActive_)
	{
		if (_numberPickerDictList.ContainsKey(number_))
		{
			_numberPickerDictList[number_].GetButton().interactable = isActive_;
		}
	}

	public Color GetNumberBackgroundColor(int number_)
	{
		if (_numberPickerDictList.ContainsKey(number_))
		{
			return _numberPickerDictList[number_].GetImage().color;
		}

		// An unknown number gives white rather than failing.
		return Color.white;
	}

	public Color GetNumberTextColor(int number_)
	{
		if (_numberPickerDictList.ContainsKey(number_))
		{
			return _numberPickerDictList[number_].GetText().color;
		}

		return Color.white;
	}

	/// <summary>
	/// Unlike SetNumberActiveStatus, this walks the serialized list directly, so it works even
	/// before Start has built the dictionary.
	/// </summary>
	public void ResetAllNumbersStatus(bool isActive_ = true)
	{
		foreach (NumberPicker numberPicker in _numberPickerList)
		{
			numberPicker.GetButton().interactable = isActive_;
		}
	}

	private void OnNumberClicked(Button button_)
	{
		// Clicks are ignored while this component is disabled, which freezes picking without
		// unhooking listeners; a button without NumberData, or no subscriber, is also ignored.
		if (enabled)
		{
			var numberData = button_.GetComponent<NumberData>();

			if (numberData != null && onNumberPickedCallback != null)
			{
				onNumberPickedCallback(numberData.number);
			}
		}
	}

	#endregion
}
