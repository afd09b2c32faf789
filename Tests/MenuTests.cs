/*
 * These tests drive the menu scenes the way a user would, with click, key, type and wait commands
 * sent through GameRun. They check the active scene, UI texts, toggle states, the mute state of
 * every AudioSource, PlayerPrefs, and the analytics and URL lines captured in Output. Several
 * tests run two GameRuns in a row; the second keeps PlayerPrefs, which checks that a saved setting
 * takes effect on the next start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu scenes' jobs, typed as a user types them in the Player.
/// </summary>
public class MenuTests
{
    #region Helpers

    private static void OpenLanguagePopup(GameRun run_)
    {
        // The half-second waits let each popup finish opening before the next click.
        run_.Run("click btnSettings", "wait 0.5", "click btnOpenSelectLanguage", "wait 0.5");
    }

    private static bool IsOn(GameRun run_, string path_)
    {
        return run_.Find(path_).GetComponent<Toggle>().isOn;
    }

    private static bool AllMuted()
    {
        // All is true when the scene holds no AudioSource, so this only means something when
        // sources exist.
        return Object.FindObjectsOfType<AudioSource>().All(source => source.mute);
    }

    #endregion

    [Fact]
    public void SplashFadesThenOpensMainMenuThroughLoading()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_SPLASH))
        {
            Assert.True(GameController.Instance.AudioMusicPlayer.isPlaying);
            // At 7 seconds the splash is still showing; by 8 seconds the main menu is active. The
            // menu is reached through the loading scene.
            run.Run("wait 7");
            Assert.Equal(ConfigManager.SCENE_SPLASH, SceneManager.GetActiveScene().name);
            run.Run("wait 1");
            Assert.Equal(ConfigManager.SCENE_MAIN_MENU, SceneManager.GetActiveScene().name);
            Assert.Equal("View Table", run.Text("btnViewTable/Text"));
            // Arriving from the splash must not log a time-spent event.
            Assert.DoesNotContain("menuTimeSpent", run.Output);
        }
    }

    [Fact]
    public void EachSceneButtonSendsItsSelectionAndOpensItsScene()
    {
        string[][] buttons =
        {
            new[] { "btnViewTable", ConfigManager.SCENE_VIEW_TABLE },
            new[] { "btnAnalysis", ConfigManager.SCENE_ANALYSIS },
            new[] { "btnPredictNumber", ConfigManager.SCENE_PREDICT_NUMBER },
            new[] { "btnNumberMemory", ConfigManager.SCENE_NUMBER_MEMORY },
            new[] { "btnPayoutTraining", ConfigManager.SCENE_PAYOUT_TRAINING },
            new[] { "btnCalculator", ConfigManager.SCENE_CALCULATOR },
        };
        foreach (string[] button in buttons)
        {
            // Each button gets a fresh run, so the time-spent count starts at zero. The wait of 2
            // seconds before the click is logged as timeSpentSec=2.
            using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU))
            {
                run.Run("wait 2", "click " + button[0], "wait 1");
                Assert.Contains("Analytics: menuSelection {menu=" + button[1] + "}", run.Output);
                Assert.Contains("Analytics: menuTimeSpent {menu=MainMenu, timeSpentSec=2}", run.Output);
                Assert.Equal(button[1], SceneManager.GetActiveScene().name);
            }
        }
    }

    [Fact]
    public void SettingsPopupMutesAndSavesAndOpensTheLanguagePopup()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU))
        {
            run.Run("click btnSettings", "wait 0.5");
            Assert.Equal("Version 1.7.1", run.Text("popupSettings/txtVersion"));
            // One click mutes every source and saves 0 for sound.
            run.Run("click popupSettings/toggleAudioSound");
            Assert.True(AllMuted());
            Assert.Equal(0, PlayerPrefs.GetInt(ConfigManager.PLAYER_PREFS_AUDIO_SOUND));
            run.Run("click btnOpenSelectLanguage", "wait 0.5");
            // Opening the language popup also closes the settings popup.
            Assert.Null(run.Find("popupSettings"));
            Assert.NotNull(run.Find("popupSelectLanguage"));
        }
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU, true))
        {
            // The second run starts muted from the saved value. In this popup the toggle reads on
            // while muted, and clicking it unmutes every source.
            Assert.True(AllMuted());
            run.Run("click btnSettings", "wait 0.5");
            Assert.True(IsOn(run, "popupSettings/toggleAudioSound"));
            run.Run("click popupSettings/toggleAudioSound");
            Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), source => source.mute);
        }
    }

    [Fact]
    public void LanguagePopupSavesTheLanguageAndReopensTheMenuInIt()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU))
        {
            OpenLanguagePopup(run);
            // Row 0 is English and is checked when no language is saved.
            Assert.Equal("English(default)", run.Text("svLanguages/Content/0/txtLanguage"));
            Assert.Equal("Español", run.Text("svLanguages/Content/1/txtLanguage"));
            Assert.True(IsOn(run, "svLanguages/Content/0/tgCheckbox"));
            run.Run("click btnConfirm", "wait 1");
            Assert.Null(run.Find("popupSelectLanguage"));
            // Confirming the language already in use closes the popup without logging a time-spent
            // event.
            Assert.DoesNotContain("menuTimeSpent", run.Output);

            OpenLanguagePopup(run);
            run.Run("click svLanguages/Content/1/tgCheckbox");
            // Checking row 1 unchecks row 0, so only one language can be selected at a time.
            Assert.False(IsOn(run, "svLanguages/Content/0/tgCheckbox"));
            run.Run("click btnConfirm", "wait 1");
            // Confirming Spanish logs the choice, saves it, and reopens the menu in Spanish.
            Assert.Contains("Analytics: preferLanguage {language=Spanish}", run.Output);
            Assert.Equal("Spanish", PlayerPrefs.GetString(ConfigManager.PLAYER_PREFS_LANGUAGE));
            Assert.Equal("Ver mesa", run.Text("btnViewTable/Text"));

            OpenLanguagePopup(run);
            // Reset goes back to English.
            run.Run("click btnReset", "wait 1");
            Assert.Equal("View Table", run.Text("btnViewTable/Text"));
        }
    }

    [Fact]
    public void RateMeOpensAfterTheThirdEntryUntilRatedOrDated()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU))
        {
            OpenLanguagePopup(run);
            // The run's start is the first menu entry and the Spanish confirm reopens the menu for
            // the second. No prompt appears after that.
            run.Run("click svLanguages/Content/1/tgCheckbox", "click btnConfirm", "wait 2");
            Assert.Null(run.Find("popupRateMe"));
            OpenLanguagePopup(run);
            // The reset reopens the menu for the third entry. The prompt is still absent 1.5
            // seconds later and present 2.5 seconds later.
            run.Run("click btnReset", "wait 1.5");
            Assert.Null(run.Find("popupRateMe"));
            run.Run("wait 1");
            Assert.NotNull(run.Find("popupRateMe"));
            // Rate Now opens the store page, closes the popup, sets the skip flag to 1 and saves
            // today's date as yyyy-MM-dd.
            run.Run("click btnRateNow", "wait 0.5");
            Assert.Contains("OpenURL: market://details?id=" + ConfigManager.APP_ID, run.Output);
            Assert.Null(run.Find("popupRateMe"));
            Assert.Equal(1, PlayerPrefs.GetInt(ConfigManager.PLAYER_PREFS_SKIP_RATE_ME));
            Assert.Equal(System.DateTime.Today.ToString("yyyy-MM-dd"), PlayerPrefs.GetString(ConfigManager.PLAYER_PREFS_RATE_ME_DATETIME));
        }
    }

    [Fact]
    public void EscapeClosesTheOpenPopupElseAsksToQuit()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU))
        {
            // The first Escape closes the open popup. The second, with no popup open, shows the
            // quit popup, and confirming it quits the host and sets IsApplicationQuiting.
            run.Run("click btnSettings", "wait 0.5", "key escape", "wait 0.5");
            Assert.Null(run.Find("popupSettings"));
            run.Run("key escape", "wait 0.5");
            Assert.NotNull(run.Find("popupQuit"));
            run.Run("click btnConfirmQuit");
            Assert.True(Host.HasQuit);
            Assert.True(GameController.IsApplicationQuiting);
        }
    }

    [Fact]
    public void SettingsSceneTabsAndSoundThenBackToTheMenu()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_SETTINGS))
        {
            Assert.NotNull(run.Find("generalContent"));
            Assert.Null(run.Find("gameContent"));
            // The game tab hides the general content, where the sound toggle lives. Clicking the
            // selected tab again keeps it shown.
            run.Run("click toggleGameTab");
            Assert.Null(run.Find("generalContent"));
            Assert.NotNull(run.Find("gameContent"));
            Assert.Null(run.Find("toggleAudioSound"));
            run.Run("click toggleGameTab");
            Assert.NotNull(run.Find("gameContent"));
            run.Run("click toggleGeneralTab");
            Assert.Null(run.Find("gameContent"));

            // In the settings scene the toggle starts on with sound on, and one click mutes every
            // source and saves 0.
            Assert.True(IsOn(run, "toggleAudioSound"));
            run.Run("click toggleAudioSound");
            Assert.True(AllMuted());
            Assert.Equal(0, PlayerPrefs.GetInt(ConfigManager.PLAYER_PREFS_AUDIO_SOUND));

            run.Run("click btnBack", "wait 1");
            Assert.Equal(ConfigManager.SCENE_MAIN_MENU, SceneManager.GetActiveScene().name);
        }
        using (GameRun run = new GameRun(ConfigManager.SCENE_SETTINGS, true))
        {
            // The next run reads the saved 0 and shows the toggle off.
            Assert.False(IsOn(run, "toggleAudioSound"));
            run.Run("click btnHome", "wait 1");
            Assert.Equal(ConfigManager.SCENE_MAIN_MENU, SceneManager.GetActiveScene().name);
        }
    }
}
