/*
 * Lets the player pick an interface language from a list built out of pooled rows. Initialize
 * registers a pool for language rows and fills the scroll view with one row per available
 * language, preselecting the saved one. Row toggles only record a pending choice. Confirm or Reset
 * write it to PlayerPrefs and switch language through GameController, and Clean releases the rows
 * and the pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PopupSelectLanguage : PopupBase
{
    #region Serialized Fields

    [SerializeField] private ScrollRect _svLanguages;
    [SerializeField] private Button _btnReset;
    [SerializeField] private Button _btnConfirm;

    #endregion

    #region Cache References

    /// <summary>
    /// Keyed by language code, with one entry per row created in SetupLanguageItems.
    /// </summary>
    private Dictionary<string, LanguageItemController> _languageItemControllerDict;

    #endregion

    #region Field Properties

    /// <summary>
    /// Pending choice, starting from the saved preference and changed by row toggles; nothing is
    /// saved until Confirm or Reset.
    /// </summary>
    private string _selectedLanguage;

    #endregion

    #region Inherit from Base

    /// <summary>
    /// The pool must be registered before SetupLanguageItems draws rows from it.
    /// </summary>
    public override void Initialize()
    {
        SetupPoolObjects();
        SetupLanguageItems();
    }

    public override void Clean()
    {
        if (GameController.IsApplicationQuiting)
        {
            return;
        }

        if (_languageItemControllerDict != null)
        {
            _languageItemControllerDict.Clear();
            _languageItemControllerDict = null;
        }

        // Pooled rows are removed before the pool's data entry is dropped.
        GameController.Instance.ObjectPoolManager.RemovePooledObjectsByID((int)PrefabKey.LANGUAGE_ITEM);
        GameController.Instance.ObjectPoolManager.RemoveObjectPoolData((int)PrefabKey.LANGUAGE_ITEM);
    }

    #endregion

    #region Methods

    private void SetupPoolObjects()
    {
        var key = PrefabKey.LANGUAGE_ITEM;
        var data = GameController.Instance.DataManager.GetObjectPoolDataByPrefabKey(key, 2, true);
        GameController.Instance.ObjectPoolManager.InsertObjectPoolData((int)key, data);
        GameController.Instance.ObjectPoolManager.SetupObjectPoolDataByID((int)key);
    }

    private void SetupLanguageItems()
    {
        _languageItemControllerDict = new Dictionary<string, LanguageItemController>();
        var languages = StringLibraryManager.Instance.GetAllLocalizeLanguages();
        var toggleGroup = _svLanguages.content.GetComponent<ToggleGroup>();

        // Falls back to the default language when no preference has been saved.
        _selectedLanguage = PlayerPrefs.GetString(ConfigManager.PLAYER_PREFS_LANGUAGE, ConfigManager.DEFAULT_LOCALIZATION_LANGUAGE);

        foreach (var language in languages)
        {
            // Instantiate language item
            var instantiated = GameController.Instance.ObjectPoolManager.GetObjectByID((int)PrefabKey.LANGUAGE_ITEM);
            // Passing false keeps the row's local position, rotation and scale relative to the new
            // parent instead of preserving its world placement.
            instantiated.transform.SetParent(_svLanguages.content, false);

            // Setup language item
            var languageItemCtrl = instantiated.GetComponent<LanguageItemController>();
            // The dictionary Add below throws on a repeated language, so the language list must
            // not contain duplicates.
            languageItemCtrl.Setup(language, toggleGroup, (language == _selectedLanguage), OnLanguageSelected);

            // Keep the reference
            _languageItemControllerDict.Add(language, languageItemCtrl);
        }
    }
	#endregion

	#region Event Functions

	protected override void OnEnable()
	{
		base.OnEnable();

		_btnReset.onClick.AddListener(OnResetClicked);
        _btnReset.onClick.AddListener(OnButtonSound);

		_btnConfirm.onClick.AddListener(OnConfirmClicked);
        _btnConfirm.onClick.AddListener(OnButtonSound);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		_btnReset.onClick.RemoveAllListeners();
		_btnConfirm.onClick.RemoveAllListeners();
	}
	#endregion

	#region Helper Methods

	/// <summary>
	/// Save and change current selected language
	/// </summary>
	private bool SaveAndChangeLanguage(string language_)
	{
		// Returns true only when language_ differs from the saved one, after saving it and
		// switching; the same language returns false and changes nothing.
		var oldLanguage = PlayerPrefs.GetString(ConfigManager.PLAYER_PREFS_LANGUAGE, ConfigManager.DEFAULT_LOCALIZATION_LANGUAGE);

		if (language_ != oldLanguage)
		{
			PlayerPrefs.SetString(ConfigManager.PLAYER_PREFS_LANGUAGE, language_);
			GameController.Instance.ChangeLanguage(language_);

			return true;
		}

		return false;
	}
    #endregion

    #region Event Callback Functions

    /// <summary>
    /// Only records the choice; the saved preference is untouched until Confirm or Reset.
    /// </summary>
    private void OnLanguageSelected(string language_)
    {
        _selectedLanguage = language_;
    }

    private void OnResetClicked()
    {
        _selectedLanguage = ConfigManager.DEFAULT_LOCALIZATION_LANGUAGE;

        // Close is called here only when the default language was already saved.
        if (!SaveAndChangeLanguage(_selectedLanguage))
        {
            Close();
        }
    }

    private void OnConfirmClicked()
    {
        if (!SaveAndChangeLanguage(_selectedLanguage))
        {
            Close();
        }

		// Logged whether or not the language changed.
		GameController.Instance.AnalyticLanguage(_selectedLanguage);
	}
	#endregion
}
