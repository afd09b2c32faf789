/*
 * These tests cover the payout-training and calculator scenes through GameRun commands. For
 * training, Unity's Random is seeded before Start so the question is fixed. LoggedAnswer reads the
 * latest "Answer: N" line from the output. ShownTotal recomputes the total from the visible tags
 * using the TIERS/RATES table, and the two must match. For the calculator, each tag click adds one
 * chip, the minus buttons remove one by tier index, and the displayed total is checked.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The payout-training and calculator jobs, typed as a user types them in the Player.
/// </summary>
public class PayoutTests
{
    #region Constants

    /// <summary>
    /// TIERS and RATES are parallel arrays: tier i pays RATES[i] to one, e.g. Split pays 17.
    /// </summary>
    private static readonly string[] TIERS = { "Straight", "Split", "Street", "Corner", "Line" };
    private static readonly int[] RATES = { 35, 17, 11, 8, 5 };

    #endregion

    #region Helpers

    private static int LoggedAnswer(GameRun run_)
    {
        MatchCollection answers = Regex.Matches(run_.Output, @"Answer: (\d+)");
        // The last match is used, so after Next Question the new answer is read. With no logged
        // answer, the index is -1 and the call throws.
        return int.Parse(answers[answers.Count - 1].Groups[1].Value);
    }

    /// <summary>
    /// The sum of rate times chips over the tags as they show, and how many tags show chips.
    /// </summary>
    private static int ShownTotal(GameRun run_, out int tiers_)
    {
        int total = 0;
        tiers_ = 0;
        for (int i = 0; i < TIERS.Length; i++)
        {
            string quantity = run_.Text("Payout Tag [" + TIERS[i] + "]/txtQuantity");
            // An empty quantity means the tier is not part of the question, so it adds nothing and
            // is not counted.
            if (quantity.Length > 0)
            {
                // For example, 2 on Straight and 1 on Split give 35 * 2 + 17 * 1 = 87.
                total += RATES[i] * int.Parse(quantity);
                tiers_++;
            }
        }
        return total;
    }

    private static GameRun StartTraining(int seed_)
    {
        GameRun run = new GameRun(ConfigManager.SCENE_PAYOUT_TRAINING);
        // The seed is set after the scene has loaded but before Start is clicked, so the question
        // drawn on Start is the same every time.
        Random.InitState(seed_);
        run.Run("click btnStartGame");
        return run;
    }

    #endregion

    [Fact]
    public void TrainingTakesTheRightTotalThenAsksTheNextQuestion()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU))
        {
            run.Run("click btnPayoutTraining", "wait 1");
            Assert.Equal("How to Play", run.Text("txtGameInstructionsTitle"));
            Random.InitState(4);
            run.Run("click btnStartGame", "wait 2");
            int tiers;
            Assert.Equal(LoggedAnswer(run), ShownTotal(run, out tiers));
            // For this seed the question shows between two and four tiers.
            Assert.InRange(tiers, 2, 4);
            Assert.Equal("What is the total payout?", run.Text("txtQuestion"));

            run.Run("type inputFieldPlayerAnswer " + LoggedAnswer(run), "click btnSubmit", "wait 2");
            Assert.Equal("Correct!", run.Text("txtQuestion"));
            // A correct answer stops the timer at 0 and removes the submit button.
            Assert.Equal("0", run.Text("txtCountDownTimer"));
            Assert.Null(run.Find("btnSubmit"));

            run.Run("click btnNextQuestion");
            // Next Question logs a second answer line and restarts the timer at 20 with submit
            // shown again.
            Assert.Equal(2, Regex.Matches(run.Output, "Answer: ").Count);
            Assert.Equal("What is the total payout?", run.Text("txtQuestion"));
            Assert.Equal("20", run.Text("txtCountDownTimer"));
            Assert.NotNull(run.Find("btnSubmit"));
            Assert.Null(run.Find("btnNextQuestion"));
        }
    }

    [Fact]
    public void WrongOrEmptyAnswerKeepsTheQuestionOpen()
    {
        using (GameRun run = StartTraining(1))
        {
            int answer = LoggedAnswer(run);
            // An off-by-one answer and an empty answer are both wrong and leave the question open.
            foreach (string typed in new[] { (answer + 1).ToString(), string.Empty })
            {
                run.Run("type inputFieldPlayerAnswer " + typed, "click btnSubmit");
                Assert.Equal("Wrong!", run.Text("txtQuestion"));
                Assert.Null(run.Find("btnNextQuestion"));
            }
            run.Run("wait 2");
            // Two seconds after the start the timer reads 20 - 2 = 18, so the wrong answers did
            // not stop it.
            Assert.Equal("18", run.Text("txtCountDownTimer"));
            run.Run("type inputFieldPlayerAnswer " + answer, "click btnSubmit");
            Assert.Equal("Correct!", run.Text("txtQuestion"));
        }
    }

    [Fact]
    public void TimeUpShowsTheAnswerAndNextClearsTheOldTags()
    {
        using (GameRun run = StartTraining(2))
        {
            int answer = LoggedAnswer(run);
            // At 19.5 seconds there is no Next button yet; at 20 seconds time is up and the answer
            // is shown.
            run.Run("wait 19.5");
            Assert.Null(run.Find("btnNextQuestion"));
            run.Run("wait 0.5");
            Assert.Equal("The answer is " + answer, run.Text("txtAnswer"));
            Assert.Null(run.Find("btnSubmit"));

            run.Run("click btnNextQuestion");
            int tiers;
            Assert.Equal(LoggedAnswer(run), ShownTotal(run, out tiers));
            // The next question clears the previous answer text and replaces the tags with a new
            // set.
            Assert.Equal(string.Empty, run.Text("txtAnswer"));
        }
    }

    [Fact]
    public void CalculatorAddsRateTimesChipsAndMinusTakesOneAway()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU))
        {
            run.Run("click btnCalculator", "wait 1", "click btnStartGame");
            for (int i = 0; i < TIERS.Length; i++)
            {
                Assert.Equal(TIERS[i], run.Text("Payout Tag [" + TIERS[i] + "]/txtPayoutTier"));
                Assert.Equal("1:" + RATES[i], run.Text("Payout Tag [" + TIERS[i] + "]/txtBetRate"));
            }
            // Two Straights and one Split: 35 * 2 + 17 = 87.
            run.Run("click Payout Tag [Straight]", "click Payout Tag [Straight]", "click Payout Tag [Split]");
            Assert.Equal("87", run.Text("txtTotalAmount"));
            // Minus buttons are indexed in TIERS order. Button 0 removes one Straight (87 - 35 =
            // 52), and adding then removing a Street leaves it at 0 with the total unchanged.
            run.Run("click minusButtonHolder/0", "click Payout Tag [Street]", "click minusButtonHolder/2");
            Assert.Equal("1", run.Text("Payout Tag [Straight]/txtQuantity"));
            Assert.Equal("0", run.Text("Payout Tag [Street]/txtQuantity"));
            Assert.Equal("52", run.Text("txtTotalAmount"));
        }
    }

    [Fact]
    public void MinusStopsAtZeroAndClearAllStartsAgainFromZero()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_CALCULATOR))
        {
            // Button 4 is Line, which is already at 0, so two presses keep it at 0. The total
            // stays 17 from the one Split.
            run.Run("click btnStartGame", "click Payout Tag [Split]", "click minusButtonHolder/4", "click minusButtonHolder/4");
            Assert.Equal("0", run.Text("Payout Tag [Line]/txtQuantity"));
            Assert.Equal("17", run.Text("txtTotalAmount"));

            // Clear All sets every quantity and the total to 0. The next Line click gives 5, so
            // the total restarts from zero.
            run.Run("click Payout Tag [Corner]", "click btnClearAllAnswer");
            foreach (string tier in TIERS)
            {
                Assert.Equal("0", run.Text("Payout Tag [" + tier + "]/txtQuantity"));
            }
            Assert.Equal("0", run.Text("txtTotalAmount"));
            run.Run("click Payout Tag [Line]");
            Assert.Equal("5", run.Text("txtTotalAmount"));
        }
    }
}
