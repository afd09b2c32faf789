/*
 * These xUnit tests check the object pool, the string library, the rate-me prompt and the saved
 * mute setting. Each test starts the game in a scene through GameRun and then calls
 * GameController's managers directly. The pool tests register their own pool entry before taking
 * or returning objects. The language and audio tests write PlayerPrefs before a run, and start it
 * with keepPlayerPrefs_ so the game reads those values when it starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The rules of the classes the build added: object pool, string library, rate me, saved mute.
/// </summary>
public class BuildTests
{
    #region Object Pool

    /// <summary>
    /// The prefab key's enum value doubles as the pool ID, so the pool entry and the prefab data
    /// share one key.
    /// </summary>
    private const int POOL_ID = (int)PrefabKey.LANGUAGE_ITEM;

    // The settings scene does not pool language items: the pool is the test's own
    private static ObjectPoolManager SetupPool(int quantity_, bool growable_)
    {
        ObjectPoolManager pool = GameController.Instance.ObjectPoolManager;
        // The pool data must be inserted under the ID before SetupObjectPoolDataByID is called for
        // that same ID.
        pool.InsertObjectPoolData(POOL_ID, GameController.Instance.DataManager.GetObjectPoolDataByPrefabKey(PrefabKey.LANGUAGE_ITEM, quantity_, growable_));
        pool.SetupObjectPoolDataByID(POOL_ID);
        return pool;
    }

    [Fact]
    public void NonGrowablePoolHandsOutItsFreeObjectThenNullUntilItIsReturned()
    {
        using (new GameRun(ConfigManager.SCENE_SETTINGS))
        {
            ObjectPoolManager pool = SetupPool(1, false);
            // With quantity 1 and no growth, the first request takes the only object. The second
            // request gets null. Returning the object deactivates it, and the next request hands
            // back that same instance.
            GameObject item = pool.GetObjectByID(POOL_ID);
            Assert.True(item != null && item.activeSelf);
            Assert.Null(pool.GetObjectByID(POOL_ID));
            pool.DestroyObjectByID(POOL_ID, item);
            Assert.False(item.activeSelf);
            Assert.Same(item, pool.GetObjectByID(POOL_ID));
        }
    }

    [Fact]
    public void GrowablePoolCreatesAnotherObjectWhenEmpty()
    {
        using (new GameRun(ConfigManager.SCENE_SETTINGS))
        {
            ObjectPoolManager pool = SetupPool(1, true);
            GameObject first = pool.GetObjectByID(POOL_ID);
            // With growth on, an empty pool makes a new instance instead of returning null.
            GameObject second = pool.GetObjectByID(POOL_ID);
            Assert.True(second != null);
            Assert.NotSame(first, second);
        }
    }

    [Fact]
    public void ObjectsDestroyedWithTheirSceneAreNeverHandedOut()
    {
        using (new GameRun(ConfigManager.SCENE_SETTINGS))
        {
            ObjectPoolManager pool = SetupPool(1, false);
            GameObject item = pool.GetObjectByID(POOL_ID);
            // Parenting the item under a root object of the active scene means the scene load
            // destroys it, and Host.Frame lets that destruction happen. After setup runs again,
            // the pool must hand out a new object rather than the destroyed one.
            item.transform.SetParent(SceneManager.GetActiveScene().GetRootGameObjects()[0].transform, false);
            SceneManager.LoadScene(ConfigManager.SCENE_LOADING);
            Host.Frame();
            pool.SetupObjectPoolDataByID(POOL_ID);
            GameObject next = pool.GetObjectByID(POOL_ID);
            Assert.True(next != null);
            Assert.NotSame(item, next);
        }
    }

    [Fact]
    public void RemovePooledObjectsDestroysFreeAndUsedObjects()
    {
        using (new GameRun(ConfigManager.SCENE_SETTINGS))
        {
            ObjectPoolManager pool = SetupPool(2, false);
            GameObject used = pool.GetObjectByID(POOL_ID);
            GameObject free = pool.GetObjectByID(POOL_ID);
            // One object stays in use and one goes back as free. After removal, both kinds must be
            // destroyed.
            pool.DestroyObjectByID(POOL_ID, free);
            pool.RemovePooledObjectsByID(POOL_ID);
            Host.Frame();
            // `== null` uses Unity's overloaded equality, which reports destroyed objects as null;
            // Assert.Null would only check the C# reference.
            Assert.True(used == null);
            Assert.True(free == null);
        }
    }

    #endregion

    #region String Library

    [Fact]
    public void SavedSpanishLocalizesTextsWithFormatArguments()
    {
        // PlayerPrefs are cleared and the language is saved before the run starts.
        // keepPlayerPrefs_ stops GameRun from wiping them, so the game starts in Spanish.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString(ConfigManager.PLAYER_PREFS_LANGUAGE, "Spanish");
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU, keepPlayerPrefs_: true))
        {
            Assert.Equal("Ver mesa", run.Text("btnViewTable/Text"));
            run.Run("click btnSettings", "wait 1");
            Assert.Equal("Versión 1.7.1", run.Text("popupSettings/txtVersion"));
        }
    }

    [Fact]
    public void ChangeLanguageReopensTheSceneInThatLanguage()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU))
        {
            Assert.Equal("View Table", run.Text("btnViewTable/Text"));
            // ChangeLanguage reopens the scene; the two-second wait covers that reload before the
            // label is read.
            GameController.Instance.ChangeLanguage("Spanish");
            run.Run("wait 2");
            Assert.Equal("Ver mesa", run.Text("btnViewTable/Text"));
        }
    }

    [Fact]
    public void EmptyCellFallsBackToEnglishAndUnknownKeyIsItself()
    {
        using (new GameRun(ConfigManager.SCENE_LOADING))
        {
            // The CSV has a key column followed by one column per language. "hello" has an empty
            // Spanish cell, so the English text is used. The "list" cells are quoted because they
            // contain commas, so the parser must keep each quoted cell whole. A key missing from
            // the table comes back unchanged.
            Host.RegisterResource(ConfigManager.LOCALIZATION_PATH, new TextAsset("key,English,Spanish\nhello,Hello,\nlist,\"a, b\",\"c, d\"\n"));
            try
            {
                StringLibraryManager.Instance.SetLanguage("Spanish");
                Assert.Equal("Hello", StringLibraryManager.Instance.GetLocalization("hello"));
                Assert.Equal("c, d", StringLibraryManager.Instance.GetLocalization("list"));
                Assert.Equal("missing_key", StringLibraryManager.Instance.GetLocalization("missing_key"));
            }
            finally
            {
                // Unregistering in finally makes later tests load the real localization file even
                // if an assertion fails.
                Host.RegisterResource(ConfigManager.LOCALIZATION_PATH, null);
            }
        }
    }

    #endregion

    #region Game Controller

    private static void EnterMainMenu()
    {
        SceneManager.LoadScene(ConfigManager.SCENE_MAIN_MENU);
        // Two frames let the newly loaded main menu start before the prompt is checked.
        Host.Frame();
        Host.Frame();
    }

    [Fact]
    public void RateMeFromThirdMainMenuEntryUnlessSkippedOrSavedToday()
    {
        using (new GameRun(ConfigManager.SCENE_MAIN_MENU))
        {
            GameController game = GameController.Instance;
            // The GameRun start is the first main-menu entry, so this call makes the second entry
            // and the next call makes the third. The prompt only turns true after the third entry.
            EnterMainMenu();
            Assert.False(game.IsPromptRateMe());
            EnterMainMenu();
            Assert.True(game.IsPromptRateMe());
            // The skip flag suppresses the prompt, and clearing it brings the prompt back. Saving
            // the rate-me date suppresses it again.
            game.SaveIsSkipRateMe(true);
            Assert.False(game.IsPromptRateMe());
            game.SaveIsSkipRateMe(false);
            Assert.True(game.IsPromptRateMe());
            game.SaveRateMeDateTime();
            Assert.False(game.IsPromptRateMe());
        }
    }

    [Fact]
    public void SavedMuteMutesEveryAudioSourceOfTheNextRun()
    {
        string[] players = { "AudioMusicPlayer", "AudioEffectsPlayer", "AudioLoopPlayer", "AudioFadePlayer" };
        // Splash, where the built game starts, has no settings popup to mute the sound again
        using (new GameRun(ConfigManager.SCENE_SPLASH))
        {
            Assert.False(GameController.Instance.AudioMusicPlayer.mute);
            // This value carries into the second run because that run is started with
            // keepPlayerPrefs_.
            PlayerPrefs.SetInt(ConfigManager.PLAYER_PREFS_AUDIO_SOUND, 0);
        }
        using (new GameRun(ConfigManager.SCENE_SPLASH, keepPlayerPrefs_: true))
        {
            foreach (string player in players)
            {
                // Each player is looked up as a child of GameController, and its name is the
                // assertion message so a failure names the unmuted source.
                Assert.True(GameController.Instance.transform.Find(player).GetComponent<AudioSource>().mute, player);
            }
        }
    }

    #endregion
}
