/*
 * Settings popup that shows the app version, lets the player switch sound on or off, and hands off
 * to the language popup. The sound toggle is stored inverted: a checked toggle means muted and
 * saves 0 under the audio pref, while an unchecked toggle saves 1. The pref defaults to 1, so a
 * fresh install starts with the toggle off and sound on. Listeners are attached in OnEnable and
 * stripped in OnDisable, so showing the popup again does not stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSettings : PopupBase
{
    [SerializeField] private Toggle _toggleAudioSound;
    [SerializeField] private Button _btnOpenSelectLanguage;
    [SerializeField] private Text _txtVersion;
    [SerializeField] private PopupSelectLanguage _popupSelectLanguage;

    public override void Initialize()
    {
        _toggleAudioSound.isOn = PlayerPrefs.GetInt(ConfigManager.PLAYER_PREFS_AUDIO_SOUND, 1) != 1;
        _txtVersion.text = StringLibraryManager.Instance.GetLocalization("app_version", ConfigManager.ANDROID_APP_VERSION);
    }

    public override void Clean()
    {
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        _toggleAudioSound.onValueChanged.AddListener(OnAudioSoundChanged);
        // Listeners run in the order added, so OnButtonSound runs before OnOpenSelectLanguage
        // closes this popup.
        _btnOpenSelectLanguage.onClick.AddListener(OnButtonSound);
        _btnOpenSelectLanguage.onClick.AddListener(OnOpenSelectLanguage);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _toggleAudioSound.onValueChanged.RemoveAllListeners();
        _btnOpenSelectLanguage.onClick.RemoveAllListeners();
    }

    private void OnAudioSoundChanged(bool isOn_)
    {
        if (!isOn_)
        {
            GameController.Instance.PlaySFX(SoundName.SFX_TOGGLE);
        }

        PlayerPrefs.SetInt(ConfigManager.PLAYER_PREFS_AUDIO_SOUND, isOn_ ? 0 : 1);
        GameController.Instance.MuteSound(isOn_);
    }

    private void OnOpenSelectLanguage()
    {
        Close();
        _popupSelectLanguage.Open();
    }
}
