/*
 * Shows one chosen number in a slot, with -1 meaning the slot is empty. Setting Number rewrites
 * the label at once. ResetNumber empties the slot and restores the background and text colors
 * cached in Awake. Colors can be set directly or cross-faded, and a blink coroutine alternates a
 * yellow/black highlight with the colors it found when it started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Number Tag
/// <para> Description: Contain single number value and info </para>
/// </summary>
public class NumberTag : MonoBehaviour
{
	#region Serialized Fields

	[SerializeField] private Image _imgNumber;
	[SerializeField] private Button _btnNumber;
	[SerializeField] private Text _txtNumber;

	#endregion

	#region Field Properties

	// Cache colors
	private Color _imgColorCache;
	/// <summary>
	/// Captured in Awake before any number is shown, so ResetNumber can return the tag to its
	/// inspector colors after SetNumber or a blink has recolored it.
	/// </summary>
	private Color _txtColorCache;

	// Prefix
	private string _emptyStringPrefix = string.Empty;

	// Number
	private int _number = -1;

	#endregion

	#region Accessors

	/// <summary>
	/// Text shown for an empty tag; it takes effect the next time Number is assigned, not
	/// immediately.
	/// </summary>
	public string EmptyStringPrefix { set { _emptyStringPrefix = value; } }

	public int Number
	{
		get
		{
			return _number;
		}
		set
		{
			_number = value;
			UpdateNumberText(value);
		}
	}

	#endregion

	#region Event Functions

	private void Awake()
	{
		// Cache colors
		_imgColorCache = _imgNumber.color;
		_txtColorCache = _txtNumber.color;
	}

	#endregion

	#region Accessors

	public Button Button
	{
		get
		{
			return _btnNumber;
		}
		set
		{
			_btnNumber = value;
		}
	}

	public bool IsActive 
	{
		get 
		{
			return gameObject.activeSelf;
		}
		set 
		{
			gameObject.SetActive(value);
		}
	}

	public bool IsInteractable
	{
		get
		{
			return _btnNumber.interactable;
		}
		set
		{
			_btnNumber.interactable = value;
		}
	}

	#endregion

	#region Methods

	public void SetBackgroundColor(Color color_, bool useFade_ = false)
	{
		if (useFade_)
		{
			// Cross-fades over 0.2 s without touching alpha and using scaled time, so a zero time
			// scale holds the fade.
			_imgNumber.CrossFadeColor(color_, 0.2f, false, false);
		}
		else
		{
			_imgNumber.color = color_;
		}
	}

	public void SetTextColor(Color color_, bool useFade_ = false)
	{
		if (useFade_)
		{
			_txtNumber.CrossFadeColor(color_, 0.2f, false, false);
		}
		else
		{
			_txtNumber.color = color_;
		}
	}

	public void SetTextAlpha(float alpha_)
	{
		// CrossFadeAlpha dims the rendered text without changing Text.color; ResetNumber fades it
		// back to 1 to undo the 0.3 dim applied by HighlightNumberTagByNumber.
		_txtNumber.CrossFadeAlpha(alpha_, 0.2f, false);
	}

	/// <summary>
	/// Returns true only when the tag held a number, after clearing it to -1 and restoring the
	/// cached colors; on an empty tag only the alpha is restored and false is returned, which the
	/// tag controller uses to ignore clicks on empty slots.
	/// </summary>
	public bool ResetNumber()
	{
		SetTextAlpha(1f);

		if (Number >= 0)
		{
			Number = -1;
			SetBackgroundColor(_imgColorCache);
			SetTextColor(_txtColorCache);
			return true;
		}

		return false;
	}

	public void PlayBlinkEffect()
	{
		// Stopping by name first lets a new blink replace one still running instead of two
		// coroutines setting colors at once; the name form matters because StopCoroutine by string
		// only matches coroutines started by string.
		StopCoroutine("BlinkingEffect");
		StartCoroutine("BlinkingEffect");
	}

	#endregion

	#region Helper Methods

	private void UpdateNumberText(int number_)
	{
		_txtNumber.text = number_ < 0 ? _emptyStringPrefix : number_.ToString();
	}

	#endregion

	#region Blink Effect Coroutines

	private IEnumerator BlinkingEffect()
	{
		int blinkingCount = 0;
		Color bgColorOn = Color.yellow;
		Color txtColorOn = Color.black;
		// The off colors are whatever the tag shows when the blink starts, so the tag returns to
		// those between flashes.
		Color bgColorOff = _imgNumber.color;
		Color txtColorOff = _txtNumber.color;

		while (blinkingCount < ConfigManager.NUMBER_TAG_AMOUNT_OF_BLINKING_EFFECT)
		{
			// Even passes flash on and odd passes restore; with a count of 5, passes 0, 2 and 4
			// are on, so the tag ends highlighted, while an even count ends on the original
			// colors.
			var isOn = blinkingCount % 2 == 0;

			if (isOn)
			{
				SetBackgroundColor(bgColorOn);
				SetTextColor(txtColorOn);
			}
			else
			{
				SetBackgroundColor(bgColorOff);
				SetTextColor(txtColorOff);
			}

			blinkingCount++;
			yield return new WaitForSeconds(ConfigManager.NUMBER_TAG_BLINKING_EFFECT_INTERVAL_DURATION);
		}
	}

	#endregion
}
