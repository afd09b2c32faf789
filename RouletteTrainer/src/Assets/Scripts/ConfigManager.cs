/*
 * Holds the app's fixed settings as compile-time constants: the localization table and default
 * language, debug log tags, scene names, app identity and version strings, resource paths for
 * prefabs and audio clips, analytics event names and keys, and timing, count and alpha values for
 * UI animation and the training modes. The class is static and has only const members, so it has
 * no state and needs no setup. Each value is compiled into the code that reads it.
 */
using UnityEngine;

public static class ConfigManager
{
    #region Debug
    /// <summary>
    /// The path is relative and has no file extension, like the resource paths further down.
    /// </summary>
    public const string LOCALIZATION_PATH = "CSV/StringLibrary";
    public const string DEFAULT_LOCALIZATION_LANGUAGE = "English";
    #endregion

    #region Config
    /// <summary>
    /// Because this is a const bool, any check on it is settled at compile time, so changing it
    /// needs a rebuild.
    /// </summary>
    public const bool IS_DEBUG_MODE = false;
    /// <summary>
    /// The tags are plain lowercase words, and C# string equality is case-sensitive, so callers
    /// must match the spelling exactly.
    /// </summary>
    public const string DEBUGGER_TAG_TEST = "test";
    public const string DEBUGGER_TAG_NORMAL = "normal";
    public const string DEBUGGER_TAG_WARNING = "warning";
    public const string DEBUGGER_TAG_ERROR = "error";

    /// <summary>
    /// Scene names are free strings that nothing checks at compile time, so if a scene asset is
    /// renamed, its string here must be changed with it.
    /// </summary>
    public const string SCENE_SPLASH = "Splash";
    public const string SCENE_MAIN_MENU = "MainMenu";
    public const string SCENE_NUMBER_MEMORY = "NumberMemoryMenu";
    public const string SCENE_PAYOUT_TRAINING = "PayoutTrainingMenu";
    public const string SCENE_PREDICT_NUMBER = "PredictNumberMenu";
    public const string SCENE_VIEW_TABLE = "ViewTableMenu";
    public const string SCENE_ANALYSIS = "AnalysisMenu";
    public const string SCENE_CALCULATOR = "CalculatorMenu";
    public const string SCENE_SETTINGS = "SettingsMenu";
    public const string SCENE_LOADING = "Loading";

    public const string APP_ID = "com.garvorio.roulettetrainer";
    public const string IOS_APPLE_ID = "YOUR_APPLE_APP_ID";

    /// <summary>
    /// Each platform keeps its own version string; both now hold the same value, and each must be
    /// updated separately.
    /// </summary>
    public const string IOS_APP_VERSION = "1.7.1";
    public const string ANDROID_APP_VERSION = "1.7.1";
    
    /// <summary>
    /// This is 360 divided by 37, rounded to five decimals, so 37 sections of this size add up to
    /// FULL_SPIN_ANGLE.
    /// </summary>
    public const float ROULETTE_SECTION_ANGLE = 9.72973f;
    public const float SCENE_TRANSITION_DURATION = 0.5f;
    public const int NUMBER_OF_ATTEMP_TO_TRIGGER_RATE_ME = 3;

    /// <summary>
    /// These are key strings; after a rename, lookups with the new string no longer find a value
    /// saved under the old one.
    /// </summary>
    public const string PLAYER_PREFS_AUDIO_SOUND = "audio_sound";
    public const string PLAYER_PREFS_LANGUAGE = "localize_language";
    public const string PLAYER_PREFS_SKIP_RATE_ME = "skip_rate_me";
    public const string PLAYER_PREFS_RATE_ME_DATETIME = "rate_me_datetime";
    #endregion

    #region Audio
    public const string RESOURCES_PATH_PREFAB_SCENE_TRANSITION = "Prefabs/SceneTransition";

    /// <summary>
    /// This points at the same clip as RESOURCES_PATH_AUDIO_WHEEL_SPINNING_SFX.
    /// </summary>
    public const string RESOURCES_PATH_AUDIO_SPLASH_MUSIC = "Audio/sfx_wheel_spinning";

    public const string RESOURCES_PATH_AUDIO_BACKGROUND_MUSIC = "Audio/music_background";

    public const string RESOURCES_PATH_AUDIO_SOLID_BUTTON_CLICK_SFX = "Audio/sfx_solidButtonClick";
    public const string RESOURCES_PATH_AUDIO_SOFT_BUTTON_CLICK_SFX = "Audio/sfx_softButtonClick";
    public const string RESOURCES_PATH_AUDIO_BEEP_SFX = "Audio/sfx_beep";
    public const string RESOURCES_PATH_AUDIO_TOGGLE_SFX = "Audio/sfx_toggle";
    public const string RESOURCES_PATH_AUDIO_TICK_SFX = "Audio/sfx_tick";
    public const string RESOURCES_PATH_AUDIO_CORRECT_ANSWER_SFX = "Audio/sfx_correctAnswer";
    public const string RESOURCES_PATH_AUDIO_WRONG_ANSWER_SFX = "Audio/sfx_wrongAnswer";
    public const string RESOURCES_PATH_AUDIO_POPUP_SFX = "Audio/sfx_popup";
    public const string RESOURCES_PATH_AUDIO_WHEEL_SPINNING_SFX = "Audio/sfx_wheel_spinning";
    public const string RESOURCES_PATH_AUDIO_BALL_SPINNING_SFX = "Audio/sfx_ball_spinning";
    public const string RESOURCES_PATH_AUDIO_TIMER_COUNTING_SFX = "Audio/sfx_timerCounting";
    public const string RESOURCES_PATH_AUDIO_LOSE_SFX = "Audio/sfx_lose";
    public const string RESOURCES_PATH_AUDIO_WIN_SFX = "Audio/sfx_win";
    public const string RESOURCES_PATH_AUDIO_WIN_FIRE_CRACKERS_SFX = "Audio/sfx_winFireCrackers";
    public const string RESOURCES_PATH_AUDIO_PLACE_CHIP_SFX = "Audio/sfx_placeChip";
    #endregion

    #region Analytics
    /// <summary>
    /// Event names come first and parameter keys after; all are free strings that nothing checks at
    /// compile time.
    /// </summary>
    public const string ANALYTICS_PREFER_LANGUAGE = "preferLanguage";
    public const string ANALYTICS_MENU_TIME_SPENT = "menuTimeSpent";
    public const string ANALYTICS_MENU_SELECTION = "menuSelection";

    public const string ANALYTICS_KEY_LANGUAGE = "language";
    public const string ANALYTICS_KEY_TIME_SPENT_SEC = "timeSpentSec";
    public const string ANALYTICS_KEY_MENU = "menu";
    #endregion

    #region UI
    public const float POPUP_SETTINGS_ANIMATION_DURATION = 0.3f;

    /// <summary>
    /// A full turn in degrees; ROULETTE_SECTION_ANGLE times 37 gives this value back.
    /// </summary>
    public const float FULL_SPIN_ANGLE = 360f;
    public const int NUMBER_OF_WHEEL_SPIN_ROUNDS = 1;
    public const int NUMBER_OF_BALL_SPIN_ROUNDS = 1;
    public const float WHEEL_SPIN_SPEED = 100f;
    public const float DURATION_TIME_FOR_GUESS_NUMBERS = 10f;     // time duration for time attack
    public const float TIME_FOR_WARN_GUESS = 3f;    // time to count warn

    public const float EXTRA_WHEEL_SPIN_DURATION = 3f;
    public const float EXTRA_BALL_SPIN_DURATION = 5f;

    public const int MARGIN_FACTOR = 1;

    public const string NUMBER_TAG_EMPTY_STRING_PREFIX = "-";
    /// <summary>
    /// If each blink takes one interval, seven blinks 0.2 apart take 7 × 0.2 = 1.4 in the
    /// interval's time unit.
    /// </summary>
    public const int NUMBER_TAG_AMOUNT_OF_BLINKING_EFFECT = 7;
    public const float NUMBER_TAG_BLINKING_EFFECT_INTERVAL_DURATION = 0.2f;

    public const float SPIN_SIMULATOR_MINIMIZE_MAXIMIZE_DURATION = 0.5f;

    public const float NUMBER_PICKER_SHOW_HIDE_DURATION = 0.5f;
    public const float TIMER_SHOW_HIDE_DURATION = 1.5f;
    public const float BUTTON_SHOW_HIDE_DURATION = 1.0f;

    public const float SHOW_WIN_RESULT_TEXT_DURATION = 1f;
    public const float SHOW_LOSE_RESULT_TEXT_DURATION = 1.5f;

    /// <summary>
    /// If the plays are spaced by INTERVAL_PLAY_TIMEUP_SFX, the third one starts 2 × 0.2 = 0.4
    /// after the first.
    /// </summary>
    public const int NUMBER_OF_PLAY_TIMEUP_SFX = 3;
    public const float INTERVAL_PLAY_TIMEUP_SFX = 0.2f;

    /// <summary>
    /// These are alpha values on a 0 to 1 scale, so number plots keep more opacity (0.9) than side
    /// bets (0.7).
    /// </summary>
    public const float NUMBER_PLOT_GRAY_OUT_ALPHA = 0.9f;
    public const float SIDE_BETS_PLOT_GRAY_OUT_ALPHA = 0.7f;

    public const float NUMBER_TRAINING_ANSWER_QUESTION_DURATION = 10f;
    public const int NUMBER_OF_QUESTION_NUMBER_TAGS = 2;

    public const string NUMBER_TAG_QUESTION_STRING_PREFIX = "?";
    #endregion

    #region NumberMemoryConfig
    /// <summary>
    /// These values sit next to the general EXTRA_WHEEL_SPIN_DURATION and
    /// NUMBER_OF_WHEEL_SPIN_ROUNDS and give the number memory mode its own numbers: 3 and 2.
    /// </summary>
    public const float NUMBER_MEMORY_WHEEL_SPIN_DURATION = 3f;
    public const int NUMBER_MEMORY_NUMBER_OF_WHEEL_SPIN_ROUNDS = 2;
    #endregion

    #region PayoutTrainingConfig
    /// <summary>
    /// The int literal 20 is implicitly converted to the float 20f.
    /// </summary>
    public const float PAYOUT_TRAINING_ANSWER_QUESTION_DURATION = 20;
    public const int PAYOUT_MAX_QUANTITY = 5;
    #endregion
}
