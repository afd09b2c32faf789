/*
 * A persistent singleton that sets up the game once through Deploy and then serves the scenes for
 * sound, logging, scene changes, rate-me prompts and analytics. Deploy keeps its GameObject across
 * scene loads, creates the DataManager and ObjectPoolManager, builds four AudioSource children,
 * registers the debugger tags and log callback, and instantiates the scene transition prefab. The
 * sound and scene methods use objects that only Deploy creates, so they need Deploy to have run
 * first. Rate-me state lives in PlayerPrefs: a skip flag and the date of the last prompt. The
 * analytics methods each send a single custom event with a small parameter dictionary.
 */
using System.Collections.Generic;
using DG.Tweening;
using UDebug;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

/// <summary>
/// Game controller
/// <para> Description: Persistent controller of the game: data, object pools, sounds, logs, scenes, rate me and analytics </para>
/// </summary>
public class GameController : MonoBehaviourSingleton<GameController>
{
    #region Constants

    /// <summary>
    /// Names of the child GameObjects that CreateAudioPlayer makes, one AudioSource per name.
    /// </summary>
    private const string AUDIO_MUSIC_PLAYER_NAME = "AudioMusicPlayer";
    private const string AUDIO_EFFECTS_PLAYER_NAME = "AudioEffectsPlayer";
    private const string AUDIO_LOOP_PLAYER_NAME = "AudioLoopPlayer";
    private const string AUDIO_FADE_PLAYER_NAME = "AudioFadePlayer";

    /// <summary>
    /// Gives one string per calendar day, so two equal strings mean the same day.
    /// </summary>
    private const string RATE_ME_DATE_FORMAT = "yyyy-MM-dd";
    /// <summary>
    /// ConfigManager.APP_ID is appended to this prefix in OpenStoreApp.
    /// </summary>
    private const string STORE_APP_URL = "market://details?id=";

    // Clip paths in the order of SoundName
    private static readonly string[] SOUND_PATHS = new string[]
    {
        ConfigManager.RESOURCES_PATH_AUDIO_SOLID_BUTTON_CLICK_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_SOFT_BUTTON_CLICK_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_BEEP_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_TOGGLE_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_TICK_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_CORRECT_ANSWER_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_WRONG_ANSWER_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_POPUP_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_WHEEL_SPINNING_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_BALL_SPINNING_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_TIMER_COUNTING_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_LOSE_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_WIN_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_WIN_FIRE_CRACKERS_SFX,
        ConfigManager.RESOURCES_PATH_AUDIO_PLACE_CHIP_SFX,
    };

    #endregion

    #region Field Properties

    /// <summary>
    /// Set on the first Deploy so that later calls return at once.
    /// </summary>
    private bool _isDeployed;
    private SceneTransitionController _sceneTransitionController;
    private AudioSource _audioEffectsPlayer;
    private AudioSource _audioLoopPlayer;
    private AudioSource _audioFadePlayer;
    /// <summary>
    /// Handles of the running fade tweens, so a new fade or a stop can kill them first.
    /// </summary>
    private Tween _fadeVolumeTween;
    private Tween _fadePitchTween;

    #endregion

    #region Accessors

    /// <summary>
    /// Set by OnApplicationQuit and cleared again by Deploy.
    /// </summary>
    public static bool IsApplicationQuiting { get; private set; }

    public DataManager DataManager { get; private set; }
    public ObjectPoolManager ObjectPoolManager { get; private set; }
    public AudioSource AudioMusicPlayer { get; private set; }
    /// <summary>
    /// Set by callers and compared against the rate-me threshold in IsPromptRateMe.
    /// </summary>
    public int NumberOfEnterMainMenu { get; set; }

    #endregion

    #region Event Functions

    private void OnApplicationQuit()
    {
        IsApplicationQuiting = true;
    }

    #endregion

    #region Deploy

    /// <summary>
    /// Set up the game once per run: data, object pools, audio, debugger and scene transition
    /// </summary>
    public void Deploy()
    {
        // A second call returns here, so no duplicate audio players, pools or scene transition
        // object are created.
        if (_isDeployed)
        {
            return;
        }

        _isDeployed = true;
        IsApplicationQuiting = false;
        // The audio players are parented to this object, so they survive scene loads along with
        // it.
        DontDestroyOnLoad(gameObject);

        DataManager = new DataManager();
        DataManager.Initialize();

        ObjectPoolManager = new ObjectPoolManager();

        SetupAudioPlayers();
        SetupDebugger();
        SetupSceneTransition();
    }

    private void SetupAudioPlayers()
    {
        AudioMusicPlayer = CreateAudioPlayer(AUDIO_MUSIC_PLAYER_NAME);
        // Only music loops by default; the loop and fade players set loop themselves each time
        // they play.
        AudioMusicPlayer.loop = true;

        _audioEffectsPlayer = CreateAudioPlayer(AUDIO_EFFECTS_PLAYER_NAME);
        _audioLoopPlayer = CreateAudioPlayer(AUDIO_LOOP_PLAYER_NAME);
        _audioFadePlayer = CreateAudioPlayer(AUDIO_FADE_PLAYER_NAME);

        // The stored setting defaults to 1, and any other value mutes all four players. This call
        // must come after all four exist, because MuteSound writes to each of them.
        MuteSound(PlayerPrefs.GetInt(ConfigManager.PLAYER_PREFS_AUDIO_SOUND, 1) != 1);
    }

    private AudioSource CreateAudioPlayer(string name_)
    {
        GameObject audioPlayerGO = new GameObject(name_);
        // Passing false keeps the local transform, and the child moves with this object, which is
        // kept between scenes.
        audioPlayerGO.transform.SetParent(transform, false);
        return audioPlayerGO.AddComponent<AudioSource>();
    }

    private void SetupDebugger()
    {
        UIDebug.IsActive = ConfigManager.IS_DEBUG_MODE;
        UIDebug.Instance.AddTag(ConfigManager.DEBUGGER_TAG_TEST, Color.cyan);
        UIDebug.Instance.AddTag(ConfigManager.DEBUGGER_TAG_NORMAL, Color.white);
        UIDebug.Instance.AddTag(ConfigManager.DEBUGGER_TAG_WARNING, Color.yellow);
        UIDebug.Instance.AddTag(ConfigManager.DEBUGGER_TAG_ERROR, Color.red);
        // Every inserted log comes back through OnLogInserted and is mirrored to the Unity
        // console.
        UIDebug.Instance.SetLogInsertCallback(OnLogInserted);
    }

    private void SetupSceneTransition()
    {
        GameObject sceneTransitionPrefab = Resources.Load<GameObject>(ConfigManager.RESOURCES_PATH_PREFAB_SCENE_TRANSITION);
        GameObject sceneTransitionGO = Instantiate(sceneTransitionPrefab);
        _sceneTransitionController = sceneTransitionGO.GetComponent<SceneTransitionController>();
        // The transition controller is told which loading scene to use.
        _sceneTransitionController.SetLoadingScene(ConfigManager.SCENE_LOADING);
    }

    #endregion

    #region Sound

    public void PlayMusic(AudioClip audioClip_)
    {
        AudioMusicPlayer.clip = audioClip_;
        AudioMusicPlayer.Play();
    }

    public void StopMusic()
    {
        AudioMusicPlayer.Stop();
    }

    public void PlaySFX(SoundName soundName_, float volume_ = 1)
    {
        // PlayOneShot lets effects overlap on the one effects source. The clip is loaded from
        // Resources on each call.
        _audioEffectsPlayer.PlayOneShot(LoadSound(soundName_), volume_);
    }

    /// <summary>
    /// Play a sound in loop, it stops by itself after the duration when the duration is above 0
    /// </summary>
    public void PlaySFXLoop(SoundName soundName_, float duration_ = 0)
    {
        // Cancels a timed stop left by an earlier call. For example, after PlaySFXLoop(a, 2), a
        // call to PlaySFXLoop(b) one second later would otherwise be stopped at the two-second
        // mark.
        CancelInvoke("StopSFXLoop");

        _audioLoopPlayer.clip = LoadSound(soundName_);
        _audioLoopPlayer.loop = true;
        _audioLoopPlayer.Play();

        if (duration_ > 0)
        {
            // Invoke works by method name, so this string and the ones in CancelInvoke must match
            // StopSFXLoop.
            Invoke("StopSFXLoop", duration_);
        }
    }

    public void StopSFXLoop()
    {
        CancelInvoke("StopSFXLoop");
        _audioLoopPlayer.Stop();
    }

    /// <summary>
    /// Play a sound in loop while its volume and pitch are tweened over the duration
    /// </summary>
    public void PlaySFXFade(SoundName soundName_, float duration_, float fromVolume_, float toVolume_, float fromPitch_, float toPitch_)
    {
        // Kills the previous tweens so they stop pulling volume and pitch toward the old targets.
        KillSFXFadeTweens();

        _audioFadePlayer.clip = LoadSound(soundName_);
        _audioFadePlayer.loop = true;
        _audioFadePlayer.volume = fromVolume_;
        _audioFadePlayer.pitch = fromPitch_;
        _audioFadePlayer.Play();

        // DOTween moves volume and pitch from the starting values set above to the targets, both
        // over the same duration.
        _fadeVolumeTween = _audioFadePlayer.DOFade(toVolume_, duration_);
        _fadePitchTween = _audioFadePlayer.DOPitch(toPitch_, duration_);
    }

    public void StopSFXFade()
    {
        KillSFXFadeTweens();
        // Volume and pitch stay where the tweens left them, but the next PlaySFXFade sets them
        // again.
        _audioFadePlayer.Stop();
    }

    public void MuteSound(bool isMute_)
    {
        AudioMusicPlayer.mute = isMute_;
        _audioEffectsPlayer.mute = isMute_;
        _audioLoopPlayer.mute = isMute_;
        _audioFadePlayer.mute = isMute_;
    }

    private AudioClip LoadSound(SoundName soundName_)
    {
        // The enum value is used as an index, so SOUND_PATHS must list the paths in SoundName
        // order. A value past the end of the array throws IndexOutOfRangeException.
        return Resources.Load<AudioClip>(SOUND_PATHS[(int)soundName_]);
    }

    private void KillSFXFadeTweens()
    {
        if (_fadeVolumeTween != null)
        {
            _fadeVolumeTween.Kill();
            // Nulling the handle lets a later call skip this tween.
            _fadeVolumeTween = null;
        }

        if (_fadePitchTween != null)
        {
            _fadePitchTween.Kill();
            _fadePitchTween = null;
        }
    }

    #endregion

    #region Logs

    public void LogNormal(string log_, params object[] args_)
    {
        // UIDebug stores the log under the tag and then calls OnLogInserted.
        UIDebug.Instance.InsertLog(ConfigManager.DEBUGGER_TAG_NORMAL, log_, args_);
    }

    public void LogWarning(string log_, params object[] args_)
    {
        UIDebug.Instance.InsertLog(ConfigManager.DEBUGGER_TAG_WARNING, log_, args_);
    }

    public void LogError(string log_, params object[] args_)
    {
        UIDebug.Instance.InsertLog(ConfigManager.DEBUGGER_TAG_ERROR, log_, args_);
    }

    private void OnLogInserted(string tag_, string log_)
    {
        // The test and normal tags both fall to the default case, Debug.Log.
        switch (tag_)
        {
        case ConfigManager.DEBUGGER_TAG_WARNING:
            Debug.LogWarning(log_);
            break;
        case ConfigManager.DEBUGGER_TAG_ERROR:
            Debug.LogError(log_);
            break;
        default:
            Debug.Log(log_);
            break;
        }
    }

    #endregion

    #region Scenes

    public void OpenScene(string sceneName_)
    {
        _sceneTransitionController.OpenScene(sceneName_);
    }

    /// <summary>
    /// Change the language of the texts and open the active scene again, so every text is localized again
    /// </summary>
    public void ChangeLanguage(string language_)
    {
        StringLibraryManager.Instance.SetLanguage(language_);
        // Reopening the active scene through the transition rebuilds its texts in the new
        // language.
        OpenScene(SceneManager.GetActiveScene().name);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void OpenStoreApp()
    {
        Application.OpenURL(STORE_APP_URL + ConfigManager.APP_ID);
    }

    #endregion

    #region Rate Me

    /// <summary>
    /// Prompt rate me when the player has not skipped it, has entered the main menu enough times and was not prompted today
    /// </summary>
    public bool IsPromptRateMe()
    {
        // A skip flag saved as 1 disables the prompt for good.
        if (PlayerPrefs.GetInt(ConfigManager.PLAYER_PREFS_SKIP_RATE_ME, 0) == 1)
        {
            return false;
        }

        // The prompt waits until the main menu has been entered at least the configured number of
        // times.
        if (NumberOfEnterMainMenu < ConfigManager.NUMBER_OF_ATTEMP_TO_TRIGGER_RATE_ME)
        {
            return false;
        }

        // A date that was never saved reads as an empty string, which never matches today, so the
        // first check that passes the earlier tests returns true.
        return PlayerPrefs.GetString(ConfigManager.PLAYER_PREFS_RATE_ME_DATETIME, string.Empty) != GetToday();
    }

    public void SaveRateMeDateTime()
    {
        // Once this is saved, later checks on the same day return false.
        PlayerPrefs.SetString(ConfigManager.PLAYER_PREFS_RATE_ME_DATETIME, GetToday());
    }

    public void SaveIsSkipRateMe(bool isSkip_)
    {
        PlayerPrefs.SetInt(ConfigManager.PLAYER_PREFS_SKIP_RATE_ME, isSkip_ ? 1 : 0);
    }

    private string GetToday()
    {
        // DateTime.Today is the local date, and the invariant culture keeps the string the same
        // whatever the device's culture.
        return System.DateTime.Today.ToString(RATE_ME_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion

    #region Analytics

    public void AnalyticLanguage(string language_)
    {
        // Sends the chosen language as a single parameter.
        Analytics.CustomEvent(ConfigManager.ANALYTICS_PREFER_LANGUAGE, new Dictionary<string, object>
        {
            { ConfigManager.ANALYTICS_KEY_LANGUAGE, language_ },
        });
    }

    public void AnalyticMenuSelection(string menu_)
    {
        Analytics.CustomEvent(ConfigManager.ANALYTICS_MENU_SELECTION, new Dictionary<string, object>
        {
            { ConfigManager.ANALYTICS_KEY_MENU, menu_ },
        });
    }

    public void AnalyticMenuTimeSpent(string menu_, int timeSpentSec_)
    {
        // The menu name and the seconds spent are sent together in one event.
        Analytics.CustomEvent(ConfigManager.ANALYTICS_MENU_TIME_SPENT, new Dictionary<string, object>
        {
            { ConfigManager.ANALYTICS_KEY_MENU, menu_ },
            { ConfigManager.ANALYTICS_KEY_TIME_SPENT_SEC, timeSpentSec_ },
        });
    }

    #endregion
}
