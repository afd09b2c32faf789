using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The menu scenes' jobs, typed as a user types them in the Player.
/// </summary>
public class MenuTests
{
    [Fact]
    public void SplashFadesThenOpensMainMenuThroughLoading()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_SPLASH))
        {
            Assert.True(GameController.Instance.AudioMusicPlayer.isPlaying);
            run.Run("wait 7");
            Assert.Equal(ConfigManager.SCENE_SPLASH, SceneManager.GetActiveScene().name);
            run.Run("wait 1");
            Assert.Equal(ConfigManager.SCENE_MAIN_MENU, SceneManager.GetActiveScene().name);
            Assert.Equal("View Table", run.Text("btnViewTable/Text"));
            Assert.DoesNotContain("menuTimeSpent", run.Output);
        }
    }
}
