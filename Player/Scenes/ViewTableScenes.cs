/*
 * Registers two scene builders and three prefab factories with Host; when a scene is built, it
 * makes a canvas, adds that scene's manager component and wires the manager's private fields to
 * newly created, named child objects through Build.Set. The view-table scene creates the 37 number
 * images, 0 to 36, before Build.Fill runs on the plot and then on the manager. The analysis scene
 * nests holders, buttons, toggles and texts through Field, whose returned component becomes the
 * parent of the next children, and fills a bet table with a slot for each bet of a single-zero
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// View table scenes
/// <para> Description: ViewTableMenu and AnalysisMenu, and the Chip, RouletteCutoff and AnalysisItem prefabs </para>
/// </summary>
public static class ViewTableScenes
{
    #region Constants

    /// <summary>
    /// The 18 red numbers; Black is built as their complement within 1 to 36, so 0 is in neither.
    /// </summary>
    private static readonly int[] RED_NUMBERS = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };
    /// <summary>
    /// Each entry is appended to field names, so "Payout" gives the fields
    /// _toggleSortAnalysisByPayout and _imgSortAnalysisByPayout.
    /// </summary>
    private static readonly string[] SORT_TYPES = { "Numbers", "Payout", "Chances", "NetPayout" };

    #endregion

    /// <summary>
    /// Only hands the builders and factories to Host; nothing is created until Host calls them.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(ConfigManager.SCENE_VIEW_TABLE, BuildViewTable);
        Host.RegisterScene(ConfigManager.SCENE_ANALYSIS, BuildAnalysis);

        Host.RegisterPrefab("Prefabs/Chip", () =>
        {
            GameObject chip = new GameObject("Chip", typeof(Image));
            Build.Fill(chip.AddComponent<ChipController>());
            return chip;
        });
        Host.RegisterPrefab("Prefabs/RouletteCutoff", () =>
        {
            GameObject cutoff = new GameObject("RouletteCutoff", typeof(Image));
            // Filled, so the image's fill amount decides how much of it is drawn.
            cutoff.GetComponent<Image>().type = Image.Type.Filled;
            return cutoff;
        });
        Host.RegisterPrefab("Prefabs/AnalysisItem", () =>
        {
            GameObject item = new GameObject("AnalysisItem");
            Build.Fill(item.AddComponent<AnalysisItemController>());
            return item;
        });
    }

    #region Scenes

    private static void BuildViewTable()
    {
        GameObject canvas = Build.Canvas(ConfigManager.SCENE_VIEW_TABLE);
        ViewWheelTableManager manager = canvas.AddComponent<ViewWheelTableManager>();
        manager.headerController = Header.Create(canvas.transform, "mainMenu_viewTable");
        Build.Set(manager, "_canvas", canvas.GetComponent<Canvas>());

        // The numbers first, so that a number's child index is its name
        NumbersPlotController plot = Build.Child(canvas.transform, "numbersPlot").AddComponent<NumbersPlotController>();
        // Added in number order, so a number's index in this list equals the number.
        List<Image> numbers = new List<Image>();
        for (int number = 0; number <= 36; number++)
        {
            numbers.Add(Build.Child<Image>(plot, number.ToString()));
        }
        // Set before Build.Fill(plot), and the plot is given to the manager before
        // Build.Fill(manager).
        Build.Set(plot, "_numberList", numbers);
        Build.Fill(plot);
        Build.Set(manager, "_numbersPlotController", plot);

        Build.Fill(manager);
        // _imgSegment is read only after Build.Fill(manager) has run.
        Build.Get<Image>(manager, "_imgSegment").type = Image.Type.Filled;
    }

    private static void BuildAnalysis()
    {
        GameObject canvas = Build.Canvas(ConfigManager.SCENE_ANALYSIS);
        AnalysisManager manager = canvas.AddComponent<AnalysisManager>();
        manager.headerController = Header.Create(canvas.transform, "mainMenu_analysis");

        // Canvas > bettingHolder > betTable, with the three buttons beside the table under
        // bettingHolder.
        Component betting = Field(manager, "_bettingHolder", canvas.transform, typeof(GameObject));
        BetTableController table = Build.Script<BetTableController>(betting, "betTable");
        Build.Set(manager, "_betTableController", table);
        // The slots become children of the table's transform, one GameObject per bet.
        BuildBetSlots(table.transform);
        Field(manager, "_btnAnalysis", betting, typeof(Button));
        Field(manager, "_btnUndoBet", betting, typeof(Button));
        Field(manager, "_btnClearBets", betting, typeof(Button));

        Component analysis = Field(manager, "_analysisHolder", canvas.transform, typeof(GameObject));
        Component wheel = Field(manager, "_analysisRouletteWheel", analysis, typeof(GameObject));
        Field(manager, "_rouletteWheelCutoffHolder", wheel, typeof(GameObject));
        Component profitChances = Field(manager, "_analysisProfitChances", analysis, typeof(GameObject));
        Field(manager, "_txtProfitChances", profitChances, typeof(Text));
        Component boardHeader = Field(manager, "_analysisBoardHeader", analysis, typeof(GameObject));
        foreach (string sortType in SORT_TYPES)
        {
            // For each sort type, a toggle under the board header and its image under the toggle.
            Component toggle = Field(manager, "_toggleSortAnalysisBy" + sortType, boardHeader, typeof(Toggle));
            Field(manager, "_imgSortAnalysisBy" + sortType, toggle, typeof(Image));
        }
        Field(manager, "_analysisItemsHolder", analysis, typeof(GameObject));
        Field(manager, "_txtNoDataToAnalysis", analysis, typeof(Text)).gameObject.AddComponent<LocalizeHelper>().localizeKey = "analysis_noData";

        Build.Set(manager, "_colorWin", Color.green);
        Build.Set(manager, "_colorLoss", Color.red);
        Build.Set(manager, "_colorFair", Color.yellow);
    }

    #endregion

    #region Bet Slots

    /// <summary>
    /// Every bet of a single-zero table, the numbers 1 to 36 laid out in 12 streets of 3.
    /// </summary>
    private static void BuildBetSlots(Transform table_)
    {
        // Straight bets on every number, zero included: 37 slots.
        for (int number = 0; number <= 36; number++)
        {
            Slot(table_, BetType.Straight, number);
        }
        // Zero splits 0-1, 0-2 and 0-3.
        for (int number = 1; number <= 3; number++)
        {
            Slot(table_, BetType.Split, 0, number);
        }
        for (int number = 1; number <= 36; number++)
        {
            // In a street of 3, only the last number (3, 6, ... 36) has no right neighbour;
            // numbers up to 33 have one 3 higher. For 17: Split 17-18, Split 17-20 and Corner
            // 17-18-20-21; 36 gets none of these.
            bool hasRight = number % 3 != 0;
            bool hasNextStreet = number <= 33;
            if (hasRight)
            {
                Slot(table_, BetType.Split, number, number + 1);
            }
            if (hasNextStreet)
            {
                Slot(table_, BetType.Split, number, number + 3);
            }
            if (hasRight && hasNextStreet)
            {
                Slot(table_, BetType.Corner, number, number + 1, number + 3, number + 4);
            }
            // A street starts on numbers 1, 4, ... 34: 12 streets.
            if (number % 3 == 1)
            {
                Slot(table_, BetType.Street, number, number + 1, number + 2);
            }
            if (number % 3 == 1 && hasNextStreet)
            {
                Slot(table_, "Line " + number + "-" + (number + 5), BetType.Line, Numbers(n => n >= number && n < number + 6));
            }
        }
        Slot(table_, BetType.Basket, 0, 1, 2);
        Slot(table_, BetType.Basket, 0, 2, 3);
        Slot(table_, BetType.TopLine, 0, 1, 2, 3);
        for (int i = 1; i <= 3; i++)
        {
            int index = i;
            // Column 3 matches n % 3 == 0 (3, 6, ... 36), column 1 gives 1, 4, ... 34; Dozen 2
            // gives (n - 1) / 12 == 1, the numbers 13 to 24.
            Slot(table_, "Column " + index, BetType.Column, Numbers(n => n % 3 == index % 3));
            Slot(table_, "Dozen " + index, BetType.Dozen, Numbers(n => (n - 1) / 12 == index - 1));
        }
        Slot(table_, "Red", BetType.Red, RED_NUMBERS);
        Slot(table_, "Black", BetType.Black, Numbers(n => !RED_NUMBERS.Contains(n)));
        // Numbers only draws from 1 to 36, so 0 is neither even nor low.
        Slot(table_, "Odd", BetType.Odd, Numbers(n => n % 2 == 1));
        Slot(table_, "Even", BetType.Even, Numbers(n => n % 2 == 0));
        Slot(table_, "Low", BetType.Low, Numbers(n => n <= 18));
        Slot(table_, "High", BetType.High, Numbers(n => n > 18));
    }

    /// <summary>
    /// A bet slot named by its bet and its numbers, e.g. `Split 17-20`, `Top Line 0-1-2-3`.
    /// </summary>
    private static void Slot(Transform table_, BetType betType_, params int[] numbers_)
    {
        // Every other bet is named after its enum value, joined to its numbers by hyphens.
        string betName = betType_ == BetType.TopLine ? "Top Line" : betType_.ToString();
        Slot(table_, betName + " " + string.Join("-", numbers_), betType_, numbers_);
    }

    private static void Slot(Transform table_, string name_, BetType betType_, int[] numbers_)
    {
        // Each slot gets an Image, a Button and a BetSlotController; numberList is a new list,
        // separate from the array passed in.
        BetSlotController slot = Build.Child(table_, name_, typeof(Image), typeof(Button)).AddComponent<BetSlotController>();
        slot.betType = betType_;
        slot.numberList = new List<int>(numbers_);
    }

    /// <summary>
    /// The numbers 1 to 36 that match.
    /// </summary>
    private static int[] Numbers(Func<int, bool> match_)
    {
        // Ascending, from 1 to 36; 0 never matches.
        return Enumerable.Range(1, 36).Where(match_).ToArray();
    }

    #endregion

    #region Fields

    /// <summary>
    /// A new child under the parent, named after the field, set to the field (a GameObject or a component).
    /// </summary>
    private static Component Field(Component owner_, string field_, Component parent_, Type type_)
    {
        // The child's name drops the leading underscores: "_btnAnalysis" gives "btnAnalysis".
        Component created = Build.Child(parent_, field_.TrimStart('_'), type_);
        // A GameObject field receives the child's GameObject, any other field the component
        // itself; the object cast gives both branches one type.
        Build.Set(owner_, field_, type_ == typeof(GameObject) ? (object)created.gameObject : created);
        return created;
    }

    #endregion
}
