/*
 * Drives the view-table and analysis scenes with the command strings of GameRun (click, begindrag,
 * drag, key, wait) and checks the UI they leave behind: segment count text, Image alpha, wheel
 * angle, analysis rows, cutoff counts and the active scene. Each test holds its GameRun in a using
 * block, so the run is disposed when the test ends. The helpers read analysis rows from the
 * children of analysisItemsHolder, in hierarchy order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The view table and analysis jobs, typed as a user types them in the Player.
/// </summary>
public class ViewTableTests
{
    #region View Table

    [Fact]
    public void ViewTableDragMovesTheSegmentOnePocketPerStepAndEscapeGoesBack()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU))
        {
            run.Run("click btnViewTable", "wait 1");
            Assert.Equal("4", run.Text("txtNumberOfSegments"));
            // The plus click raises the count from 4 to 5 before the drag, so the segment spans
            // the five pockets listed below.
            run.Run("click btnPlusNumberOfSegments", "begindrag imgSegment 668 320", "drag imgSegment 568 420");
            // Wheel pockets 1, 0, 36, 35, 34: 26, 0, 32, 15, 19
            Assert.Equal("5", run.Text("txtNumberOfSegments"));
            // By these asserts, a number covered by the segment has alpha 0 and an uncovered one
            // 0.9, as pocket 19 shows before and after the second drag.
            Assert.Equal(0f, Alpha(run, "numbersPlot/19"));
            Assert.Equal(0.7f, Alpha(run, "imgFirst12RowSideBets"));

            run.Run("drag imgSegment 468 320");
            Assert.Equal(0f, Alpha(run, "numbersPlot/3"));
            Assert.Equal(0.9f, Alpha(run, "numbersPlot/19"));
            Assert.Equal(0f, Alpha(run, "imgFirst12RowSideBets"));
            // One pocket is 360/37 ≈ 9.72973°, so two pockets plus half a pocket give about
            // 24.324°, checked to 3 decimal places.
            Assert.Equal(2 * 9.72973f + 4.864865f, run.Find("imgSegment").transform.localEulerAngles.z, 3);

            run.Run("key escape", "wait 1");
            Assert.Equal(ConfigManager.SCENE_MAIN_MENU, SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void SegmentCountWrapsFrom1To37AndBack()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_VIEW_TABLE))
        {
            // Three minus clicks take the default 4 down to 1; the fourth must wrap to 37, not 0.
            run.Run("click btnMinusNumberOfSegments", "click btnMinusNumberOfSegments", "click btnMinusNumberOfSegments");
            Assert.Equal("1", run.Text("txtNumberOfSegments"));
            run.Run("click btnMinusNumberOfSegments");
            Assert.Equal("37", run.Text("txtNumberOfSegments"));
            // With all 37 pockets in the segment, the fill covers the whole circle and no number
            // is left uncovered.
            Assert.Equal(1f, run.Find("imgSegment").GetComponent<Image>().fillAmount);
            Assert.Equal(0f, Alpha(run, "numbersPlot/17"));
            run.Run("click btnPlusNumberOfSegments");
            Assert.Equal("1", run.Text("txtNumberOfSegments"));
            Assert.Equal(0.9f, Alpha(run, "numbersPlot/17"));
        }
    }

    #endregion

    #region Analysis

    [Fact]
    public void AnalysisOfStraight17AndRedShowsItsRowsCutoffsAndProfitChance()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_MAIN_MENU))
        {
            // The second btnAnalysis click, after the two bets, runs the analysis; the short wait
            // gives it a frame or more to build the rows.
            run.Run("click btnAnalysis", "wait 1", "click Straight 17", "click Red", "click btnAnalysis", "wait 0.1");

            // Straight 17 hits 1 in 37 (2.70 %) and returns 36 against the 2 chips staked, so net
            // 34. Red covers 18 of 37 (48.65 %) and returns 2, so net 0. The other 18 numbers lose
            // both chips.
            Assert.Equal(new[] { "17|36|2.70 %|34", Reds() + "|2|48.65 %|0", "|-2|48.65 %|-2" }, Rows(run));
            // Colours follow net result: profit green, break-even yellow, loss red.
            Assert.Equal(new[] { Color.green, Color.yellow, Color.red }, RowTransforms(run).Select(row => row.Find("imgBackground").GetComponent<Image>().color));
            Assert.Equal("2.70 %", run.Text("txtProfitChances"));
            // 18 numbers without a bet: 0 and 26 side by side, then the 16 other blacks but 17 one by one
            Assert.Equal(17, run.Find("rouletteWheelCutoffHolder").transform.childCount);
            Assert.Null(run.Find("txtNoDataToAnalysis"));
        }
    }

    [Fact]
    public void UndoTakesTheLastChipBackAndClearLeavesNoDataToAnalyse()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_ANALYSIS))
        {
            // The first undo, with no bet placed, must do nothing; the two reds stack on one chip
            // showing quantity 2.
            run.Run("click btnUndoBet", "click Red", "click Red", "click Split 0-1");
            Assert.Equal("2", run.Text("chipsHolder/0/txtQuantity"));
            run.Run("click btnUndoBet", "click btnUndoBet");
            // Two undos remove the split and one red, leaving one chip whose quantity text is
            // empty.
            Assert.Equal(string.Empty, run.Text("chipsHolder/0/txtQuantity"));
            Assert.Equal(1, run.Find("chipsHolder").transform.childCount);

            run.Run("click Corner 1-2-4-5", "click btnClearBets");
            Assert.Equal(0, run.Find("chipsHolder").transform.childCount);
            run.Run("click btnAnalysis");
            Assert.Equal("No bets to analyse", run.Text("txtNoDataToAnalysis"));
            Assert.Null(run.Find("analysisBoardHeader"));
        }
    }

    [Fact]
    public void EachSortToggleReordersTheRowsBothWays()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_ANALYSIS))
        {
            // Each first click on a toggle sorts ascending and the second descending, so the same
            // row moves from first to last.
            run.Run("click Straight 17", "click Red", "click btnAnalysis", "wait 0.1");
            string[][] sorts =
            {
                new[] { "Numbers", "|-2|48.65 %|-2" },
                new[] { "Payout", "|-2|48.65 %|-2" },
                new[] { "Chances", "17|36|2.70 %|34" },
                new[] { "NetPayout", "|-2|48.65 %|-2" },
            };
            foreach (string[] sort in sorts)
            {
                run.Run("click toggleSortAnalysisBy" + sort[0]);
                Assert.Equal(sort[1], Rows(run).First());
                run.Run("click toggleSortAnalysisBy" + sort[0]);
                Assert.Equal(sort[1], Rows(run).Last());
            }
        }
    }

    [Fact]
    public void BackKeepsTheBetsAndHomeClearsThePoolsForASecondVisit()
    {
        using (GameRun run = new GameRun(ConfigManager.SCENE_ANALYSIS))
        {
            // Going back and analysing again must keep both bets, giving the same 3 rows and 17
            // cutoffs.
            run.Run("click Straight 17", "click Red", "click btnAnalysis", "wait 0.1", "click btnBack", "click btnAnalysis", "wait 0.1");
            Assert.Equal(3, Rows(run).Length);
            Assert.Equal(17, run.Find("rouletteWheelCutoffHolder").transform.childCount);

            run.Run("click btnHome", "wait 1");
            Assert.Equal(ConfigManager.SCENE_MAIN_MENU, SceneManager.GetActiveScene().name);
            // Leaving through Home must empty the pool, or stale items would show on the next
            // visit.
            Assert.Equal(0, Host.Roots.First(root => root.name == "ObjectPool").transform.childCount);

            run.Run("click btnAnalysis", "wait 1", "click Black", "click btnAnalysis", "wait 0.1");
            // A single chip on Black returns 2 for net 1 on 18 of 37; the 19 other numbers lose 1
            // (51.35 %). Two rows and 19 cutoffs prove the earlier bets are gone.
            Assert.Equal(new[] { "2, 4, 6, 8, 10, 11, 13, 15, 17, 20, 22, 24, 26, 28, 29, 31, 33, 35|2|48.65 %|1", "|-1|51.35 %|-1" }, Rows(run));
            Assert.Equal(19, run.Find("rouletteWheelCutoffHolder").transform.childCount);
        }
    }

    #endregion

    #region Helpers

    private static float Alpha(GameRun run_, string path_)
    {
        return run_.Find(path_).GetComponent<Image>().color.a;
    }

    private static Transform[] RowTransforms(GameRun run_)
    {
        Transform holder = run_.Find("analysisItemsHolder").transform;
        // GetChild order is the order the rows are shown in.
        return Enumerable.Range(0, holder.childCount).Select(holder.GetChild).ToArray();
    }

    /// <summary>
    /// Each row as numbers|payout|chances|net, in the order shown.
    /// </summary>
    private static string[] Rows(GameRun run_)
    {
        return RowTransforms(run_)
            .Select(row => string.Join("|", new[] { "txtNumbers", "txtPayout", "txtChances", "txtNetWinLoss" }.Select(text => row.Find(text).GetComponent<Text>().text)))
            .ToArray();
    }

    private static string Reds()
    {
        // Same order and separator as the txtNumbers of the Red row.
        return "1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36";
    }

    #endregion
}
