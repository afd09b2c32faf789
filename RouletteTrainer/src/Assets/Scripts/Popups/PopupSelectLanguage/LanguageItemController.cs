/*
 * One row in the language list. Setup shows the localized name, stores the language code and joins
 * the toggle to a shared group. Turning the toggle on plays a sound and passes the stored code to
 * the callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Language item controller
/// <para> Description: Manages language selection </para>
/// </summary>
public class LanguageItemController : MonoBehaviour
{
	#region Serialized Fields

	[SerializeField] private Text _txtLanguage;
	[SerializeField] private Toggle _tgCheckbox;

	#endregion

	#region Field Properties

	private string _value;
	private OnSelectDelegate _onSelectEvent;

	#endregion

	#region Delegators

	// On select delegate
	public delegate void OnSelectDelegate(string value_);
	#endregion

	#region Event Functions

	private void Start()
	{
		_tgCheckbox.onValueChanged.AddListener(OnCheckboxValueChanged);
	}

	private void OnDestroy()
	{
		_tgCheckbox.onValueChanged.RemoveListener(OnCheckboxValueChanged);
	}

	#endregion

	#region Methods

	public void Setup(string language_, ToggleGroup toggleGroup_, bool isSelected_, OnSelectDelegate onSelectCallback_)
	{
		var lang = StringLibraryManager.Instance.GetLocalization(language_);
		// The default language gets the localized word for default appended in parentheses.
		if (language_ == ConfigManager.DEFAULT_LOCALIZATION_LANGUAGE)
		{
			lang += string.Format("({0})", StringLibraryManager.Instance.GetLocalization("default"));
		}
		_txtLanguage.text = lang;
		_value = language_;

		_tgCheckbox.group = toggleGroup_;
		// The toggle listener is attached in Start, so setting isOn before Start has run does not
		// fire the callback.
		_tgCheckbox.isOn = isSelected_;

		_onSelectEvent = onSelectCallback_;
	}

	private void OnCheckboxValueChanged(bool isOn_)
	{
		// In a toggle group, switching rows turns the old toggle off and the new one on; only the
		// on change reports, so each switch gives one callback.
		if (isOn_)
		{
			GameController.Instance.PlaySFX(SoundName.SFX_TOGGLE);

			if (_onSelectEvent != null)
			{
				_onSelectEvent(_value);
			}
		}
	}

	#endregion
}
