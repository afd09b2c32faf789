/*
 * Controls the settings screen on top of BaseManager. Two tab toggles show or hide their content
 * panels, and an audio toggle saves its value in PlayerPrefs and mutes or unmutes sound through
 * GameController. The screen has a single-value state enum: Start pushes that state as a page id,
 * and the back handler either leaves the screen or switches state. Listeners are attached and
 * detached through BaseManager's setup and clean-up hooks.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : BaseManager
{
    public enum SettingsState
    {
        Main
    }

    SettingsState _state;

    [Header("General GameObjects")]
    [SerializeField]
    Toggle _toggleGeneralTab;
    [SerializeField]
    GameObject _generalContent;

    [SerializeField]
    Toggle _toggleAudioSound;

    [Header("Game GameObjects")]
    [SerializeField]
    Toggle _toggleGameTab;
    [SerializeField]
    GameObject _gameContent;

    protected override void Start()
    {
        base.Start();

        // Default
        GoToNextPage((int)_state);

        // Runs the entry handler for the starting state; its Main branch does nothing.
        StateHandler();
    }

    #region Update View / Received Events

    /// <summary>
    /// When the requested page is the current state, the whole screen navigates back. Any other id
    /// is cast to a state and passed to ChangeState.
    /// </summary>
    protected override void BackToPreviousPageHandler(int pageID_)
    {
        base.BackToPreviousPageHandler(pageID_);

        if (pageID_ == (int)_state)
        {
            BackToPreviousPage();
            return;
        }
        ChangeState((SettingsState)pageID_);
    }

    protected override void SetupEventListeners()
    {
        base.SetupEventListeners();
        _toggleGeneralTab.onValueChanged.AddListener(OnGeneralTab);
        _toggleGameTab.onValueChanged.AddListener(OnGameTab);

        _toggleAudioSound.onValueChanged.AddListener(OnAudioSound);
    }

    protected override void CleanEventListeners()
    {
        base.CleanEventListeners();
        _toggleGeneralTab.onValueChanged.RemoveAllListeners();
        _toggleGameTab.onValueChanged.RemoveAllListeners();
        _toggleAudioSound.onValueChanged.RemoveAllListeners();
    }

    /// <summary>
    /// Panels are synced to the toggles' initial isOn because onValueChanged does not fire for
    /// values set in the inspector. The saved audio flag defaults to 1 (sound on) when no key
    /// exists. Assigning isOn raises OnAudioSound only if the value actually changes and a listener
    /// is attached.
    /// </summary>
    protected override void InitializeViews()
    {
        base.InitializeViews();
        _generalContent.SetActive(_toggleGeneralTab.isOn);
        _gameContent.SetActive(_toggleGameTab.isOn);

        // Default
        _toggleAudioSound.isOn = PlayerPrefs.GetInt(ConfigManager.PLAYER_PREFS_AUDIO_SOUND, 1) == 1;
    }

    public override void GoToNextPage(int pageID_)
    {
        base.GoToNextPage(pageID_);
    }
    #endregion

    #region State handling
    /// <summary>
    /// Runs in this order: exit the old state, assign the new one, enter it, then push it as a
    /// page. Requesting the current state only logs a warning.
    /// </summary>
    public void ChangeState(SettingsState newState_)
    {
        if (_state != newState_)
        {
            OldStateHandler();
            _state = newState_;
            StateHandler();
            GoToNextPage((int)_state);
        }
        else
        {
            GameController.Instance.LogWarning("Change SettingsState failed, changing to same state.");
        }
    }

    private void OldStateHandler()
    {
        switch (_state)
        {
            case SettingsState.Main:
                
            break;
        }
    }

    private void StateHandler()
    {
        switch (_state)
        {
            case SettingsState.Main:
                
            break;
        }
    }
    #endregion

    #region Event Handlers
    private void OnGeneralTab(bool isOn_)
    {
        _generalContent.SetActive(isOn_);
    }

    /// <summary>
    /// Unlike the general tab, switching the game tab also plays the click sound.
    /// </summary>
    private void OnGameTab(bool isOn_)
    {
        _gameContent.SetActive(isOn_);
        // Play SFX
        GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
    }

    /// <summary>
    /// Stores 1 or 0 so that the default of 1 in InitializeViews reads back as on; turning the
    /// toggle off mutes sound.
    /// </summary>
    private void OnAudioSound(bool isOn_)
    {
        PlayerPrefs.SetInt(ConfigManager.PLAYER_PREFS_AUDIO_SOUND, isOn_ ? 1 : 0);
        GameController.Instance.MuteSound(!isOn_);
    }
    #endregion
}
