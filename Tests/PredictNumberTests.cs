/*
 * These tests cover the predict-number and number-memory scenes. Open starts at the main menu,
 * seeds Unity's Random with 5 and clicks the scene button, so each run draws the same values. Spin
 * goes through the difficulty and spin-type steps and holds the wheel for one second. Results are
 * read from the last "Spin result: N" or "Answer: N" line in the output. The tests check the
 * number tags, the countdown, the result colours and where the ball stops relative to the wheel's
 * pockets.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The predict-number and number-memory jobs, typed as a user types them in the Player.
/// </summary>
public class PredictNumberTests
{
    #region Helpers

    /// <summary>
    /// A wheel of 37 pockets, so each pocket spans 360 / 37 ≈ 9.73 degrees.
    /// </summary>
    private const float POCKET_ANGLE = 360f / 37;

    private static GameRun Open(string button_)
    {
        GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU);
        Random.InitState(5);
        run.Run("click " + button_, "wait 1");
        return run;
    }

    /// <summary>
    /// Proceeds with the difficulty and the spin type as they are, then holds and releases the wheel. Returns the logged result.
    /// </summary>
    private static int Spin(GameRun run_)
    {
        run_.Run("click btnProceedDifficultySelection", "click btnProceedSpinTypeSelection", "down wheel", "wait 1", "up wheel");
        return LastLogged(run_, "Spin result");
    }

    private static int LastLogged(GameRun run_, string label_)
    {
        // The last match is read, so repeated spins return the latest value. With no match, Last
        // throws.
        return int.Parse(Regex.Matches(run_.Output, label_ + @": (\d+)").Last().Groups[1].Value);
    }

    private static bool IsInteractable(GameRun run_, string name_)
    {
        return run_.Find(name_).GetComponent<Selectable>().IsInteractable();
    }

    private static Color NumberColor(int number_)
    {
        BaseManager manager = Object.FindObjectOfType<BaseManager>();
        // The colour list is parallel to the wheel's number order, so a number's colour comes from
        // its position on the wheel.
        return manager.ROULETTE_WHEEL_NUMBER_COLOR_LIST[manager.ROULETTE_WHEEL_NUMBER_LIST.IndexOf(number_)];
    }

    #endregion

    [Fact]
    public void PredictNumberSpinsAndWinsWithTheResultPicked()
    {
        using (GameRun run = Open("btnPredictNumber"))
        {
            run.Run("click toggleHard");
            Assert.Equal("Hard", run.Text("txtDifficultyStatusValue"));
            // A half spin shows the direction indicator filled to 0.5, and the direction toggle
            // switches to anticlockwise.
            run.Run("click btnProceedDifficultySelection", "click toggleHalfQuarters", "click toggleSpinDirection");
            Assert.Equal("Half Spin", run.Text("txtSpinStatusValue"));
            Assert.Equal(0.5f, run.Find("imgSpinDirectionIndicator").GetComponent<Image>().fillAmount);
            run.Run("click btnProceedSpinTypeSelection");
            Assert.Equal("Anticlockwise", run.Text("txtSpinDirection"));

            run.Run("down wheel", "wait 1");
            // While the wheel is held, the loop player plays the spinning clip and the wheel has
            // already turned.
            AudioSource loop = GameController.Instance.transform.Find("AudioLoopPlayer").GetComponent<AudioSource>();
            Assert.True(loop.isPlaying && loop.clip.name == "sfx_wheel_spinning");
            Assert.NotEqual(0, run.Find("wheel").transform.localEulerAngles.z);
            run.Run("up wheel");
            int result = LastLogged(run, "Spin result");
            // After release, Back and Home are hidden and a 10-second pick countdown starts.
            Assert.Null(run.Find("btnBack"));
            Assert.Null(run.Find("btnHome"));
            Assert.Equal("10", run.Text("txtCountDownTimer"));

            // Wrapping with % 37 keeps this a valid, different number, e.g. a result of 36 gives
            // 0.
            int other = (result + 1) % 37;
            // Picks fill the tags in order. The tag holding the result takes that number's wheel
            // colour, and a picked number's button is disabled.
            run.Run("click " + other, "click " + result);
            Assert.Equal(other.ToString(), run.Text("numbersTag/tag1/Text"));
            Assert.Equal(result.ToString(), run.Text("numbersTag/tag2/Text"));
            Assert.Equal(NumberColor(result), run.Find("numbersTag/tag2").GetComponent<Image>().color);
            Assert.False(IsInteractable(run, result.ToString()));
            run.Run("wait 7");
            // 10 - 7 = 3 seconds left.
            Assert.Equal("3", run.Text("txtCountDownTimer"));
            run.Run("wait 3");
            // When the countdown reaches 0, the tags can no longer be clicked.
            Assert.False(IsInteractable(run, "tag1"));

            // On a win the text is yellow and the particle effect plays. The missed tag is dimmed
            // to alpha 0.3 and the winning tag stays at 1.
            run.Run("wait 6.5");
            Text txtResult = run.Find("txtResult").GetComponent<Text>();
            Assert.Equal("WIN", txtResult.text);
            Assert.Equal(Color.yellow, txtResult.color);
            Assert.True(run.Find("psWinningEffect").GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(0.3f, run.Find("tag1/Text").GetComponent<Text>().canvasRenderer.GetAlpha(), 2);
            Assert.Equal(1f, run.Find("tag2/Text").GetComponent<Text>().canvasRenderer.GetAlpha(), 2);

            // The ball stops over the result's pocket of the wheel
            float wheel = run.Find("wheel").transform.eulerAngles.z;
            float ball = run.Find("ball").transform.eulerAngles.z;
            // The ball's angle relative to the wheel is wrapped into 0–360 and divided by the
            // pocket angle. % 37 folds a full turn back to 0, e.g. 359° → 36.9 → 37 → 0. The
            // pocket index is then mapped through the wheel's number order.
            int pocket = Mathf.RoundToInt(Mathf.Repeat(ball - wheel, 360) / POCKET_ANGLE) % 37;
            Assert.Equal(result, Object.FindObjectOfType<BaseManager>().ROULETTE_WHEEL_NUMBER_LIST[pocket]);

            run.Run("click btnHome", "wait 1");
            Assert.Equal(ConfigManager.SCENE_MAIN_MENU, SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void APickPastTheLastTagIsRefusedAndAnEmptiedTagFreesItsNumber()
    {
        using (GameRun run = Open("btnPredictNumber"))
        {
            // Guru gives a single tag, so the second pick is refused, the refusal is logged, and
            // button 6 stays enabled.
            run.Run("click toggleGuru");
            Spin(run);
            run.Run("click 5", "click 6");
            Assert.Contains("No more number tag available", run.Output);
            Assert.Equal("5", run.Text("tag1/Text"));
            Assert.True(IsInteractable(run, "6"));

            // Clicking a filled tag empties it to "-" and frees its number for a new pick.
            run.Run("click tag1");
            Assert.Equal("-", run.Text("tag1/Text"));
            Assert.True(IsInteractable(run, "5"));
            run.Run("click 6");
            Assert.Equal("6", run.Text("tag1/Text"));
        }
    }

    [Fact]
    public void ALoseShowsRedThenRepickToGuruLeavesOneTag()
    {
        using (GameRun run = Open("btnPredictNumber"))
        {
            int result = Spin(run);
            // The default difficulty offers 7 tags.
            Assert.Equal(7, run.Find("numbersTag").GetComponentsInChildren<NumberTag>().Length);
            run.Run("click " + (result + 1) % 37, "wait 17");
            Text txtResult = run.Find("txtResult").GetComponent<Text>();
            Assert.Equal("LOSE", txtResult.text);
            Assert.Equal(Color.red, txtResult.color);
            Assert.False(run.Find("psWinningEffect").GetComponent<ParticleSystem>().isPlaying);

            // Repick goes back to difficulty selection. After the next spin Guru leaves one tag.
            run.Run("click btnRepickOptions", "click toggleGuru");
            Assert.Equal("Guru", run.Text("txtDifficultyStatusValue"));
            Spin(run);
            Assert.Single(run.Find("numbersTag").GetComponentsInChildren<NumberTag>());
            // The lose round dimmed the picked and the empty tags; a new round shows them all again
            Assert.All(run.Find("numbersTag").GetComponentsInChildren<Text>(true), text_ => Assert.Equal(1f, text_.canvasRenderer.GetAlpha()));
        }
    }

    [Fact]
    public void TheBallLandsAPocketEitherSideOfItsSpinTypeOrOnIt()
    {
        using (GameRun run = Open("btnPredictNumber"))
        {
            run.Run("click btnProceedDifficultySelection", "click btnProceedSpinTypeSelection");
            HashSet<int> pockets = new HashSet<int>();
            // Six spins with the default spin type and the same seed must land on all of pockets
            // 8, 9 and 10 and on no other pocket. The ball angle is negated because a clockwise
            // turn lowers z.
            for (int i = 0; i < 6; i++)
            {
                run.Run("down wheel", "wait 1", "up wheel", "wait 17");
                // A quarter spin clockwise from pocket 0 goes nine pockets round
                pockets.Add(Mathf.RoundToInt(Mathf.Repeat(-run.Find("ball").transform.eulerAngles.z, 360) / POCKET_ANGLE));
                run.Run("click btnReplay");
            }
            Assert.Equal(new[] { 8, 9, 10 }, pockets.OrderBy(pocket_ => pocket_));
        }
    }

    [Fact]
    public void AnUnlockedBallStartsWhereTheMousePressesTheWheel()
    {
        using (GameRun run = Open("btnPredictNumber"))
        {
            // With the ball unlocked, the press position sets the ball's start angle: this press
            // gives 90 degrees, within one degree.
            Object.FindObjectOfType<GuessSpinningNumberManager>().isLockBall = false;
            run.Run("click btnProceedDifficultySelection", "click btnProceedSpinTypeSelection", "down wheel 568 420");
            Assert.Equal(90f, run.Find("ball").transform.eulerAngles.z, 1);
        }
    }

    [Fact]
    public void NumberMemoryAsksAgainOnlyAfterTheRightNumber()
    {
        using (GameRun run = Open("btnNumberMemory"))
        {
            // The first answer is logged as soon as the scene opens. Clicking it straight away
            // does not ask a new question.
            int answer = LastLogged(run, "Answer");
            run.Run("click " + answer);
            Assert.Single(Regex.Matches(run.Output, "Answer: "));

            // After 3 seconds the question mark takes the answer's colour. A wrong number still
            // asks nothing new, and the right one logs a second answer and removes the question
            // mark.
            run.Run("wait 3");
            Assert.Equal(NumberColor(answer), run.Find("questionMark").GetComponent<Image>().color);
            run.Run("click " + (answer + 1) % 37);
            Assert.Single(Regex.Matches(run.Output, "Answer: "));
            run.Run("click " + answer);
            Assert.Equal(2, Regex.Matches(run.Output, "Answer: ").Count);
            Assert.Null(run.Find("questionMark"));
        }
    }
}
