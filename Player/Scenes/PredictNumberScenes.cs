/*
 * Builds the PredictNumberMenu and NumberMemoryMenu scenes. Each builder wires some manager fields
 * by hand, lets Build.Fill create the remaining serialized references, then reparents the created
 * objects under their holders; hand-built fields are either set before Fill, which then leaves
 * them alone, or named in its skip list and set after. Both scenes share NumbersPicker, a
 * scrolling list of 37 number buttons coloured from the manager's wheel lists, and
 * PredictNumberMenu also builds toggle groups from the difficulty and spin type enums.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Predict number scenes
/// <para> Description: PredictNumberMenu and NumberMemoryMenu, which share the 37-number picker </para>
/// </summary>
public static class PredictNumberScenes
{
    #region Constants

    /// <summary>
    /// Seven number tags, named tag1 to tag7.
    /// </summary>
    private const int NUMBER_TAG_COUNT = 7;

    /// <summary>
    /// Every value of the enum, in the order of their underlying values, each becoming one toggle.
    /// </summary>
    private static readonly GuessSpinningNumberManager.GuessSpinningNumberDifficulty[] DIFFICULTIES =
        (GuessSpinningNumberManager.GuessSpinningNumberDifficulty[])Enum.GetValues(typeof(GuessSpinningNumberManager.GuessSpinningNumberDifficulty));

    private static readonly GuessSpinningNumberManager.GuessSpinningNumberSpinType[] SPIN_TYPES =
        (GuessSpinningNumberManager.GuessSpinningNumberSpinType[])Enum.GetValues(typeof(GuessSpinningNumberManager.GuessSpinningNumberSpinType));

    // Ease out from 0 to 1: starts at slope 2, ends flat
    private static readonly Keyframe[] EASE_OUT_KEYS = { new Keyframe(0, 0, 0, 2), new Keyframe(1, 1, 0, 0) };

    #endregion

    public static void Register()
    {
        Host.RegisterScene(ConfigManager.SCENE_PREDICT_NUMBER, BuildPredictNumber);
        Host.RegisterScene(ConfigManager.SCENE_NUMBER_MEMORY, BuildNumberMemory);
    }

    #region Scenes

    private static void BuildPredictNumber()
    {
        GameObject canvas = Build.Canvas(ConfigManager.SCENE_PREDICT_NUMBER);
        GuessSpinningNumberManager manager = canvas.AddComponent<GuessSpinningNumberManager>();
        manager.headerController = Header.Create(canvas.transform, "mainMenu_predictNumber");
        // The manager gets the Canvas component of its own root object.
        Build.Set(manager, "_canvas", canvas.GetComponent<Canvas>());

        // Spin simulator: wheel and ball turn about the same centre, the ball is not carried by the wheel
        RectTransform maximizeParent = (RectTransform)Build.Child(canvas.transform, "maximizeSpinSimulator").transform;
        // spinSimulator is stretched to fill maximizeSpinSimulator; the minimize rect is a
        // separate, empty child of the canvas.
        RectTransform spinSimulator = (RectTransform)Build.Child(maximizeParent, "spinSimulator", typeof(AspectRatioFitter)).transform;
        Stretch(spinSimulator);
        Build.Set(manager, "_rectTransformMaximizeSpinSimulator", maximizeParent);
        Build.Set(manager, "_rectTransformMinimizeSpinSimulator", (RectTransform)Build.Child(canvas.transform, "minimizeSpinSimulator").transform);
        Build.Set(manager, "_spinSimulator", spinSimulator);
        Build.Set(manager, "_spinSimulatorAspectRatioFitter", spinSimulator.GetComponent<AspectRatioFitter>());
        Build.Set(manager, "_rectTransformSpinWheel", Build.Child<Image>(spinSimulator, "wheel").rectTransform);
        Build.Set(manager, "_rectTransformSpinBall", Build.Child<Image>(spinSimulator, "ball").rectTransform);
        // ballReference is an empty RectTransform under the same parent as the ball.
        Build.Set(manager, "_refRectTransformSpinBall", (RectTransform)Build.Child(spinSimulator, "ballReference").transform);
        // Each curve field gets its own AnimationCurve made from the same keys.
        Build.Set(manager, "_spinWheelEasingAnimation", new AnimationCurve(EASE_OUT_KEYS));
        Build.Set(manager, "_spinBallEasingAnimation", new AnimationCurve(EASE_OUT_KEYS));

        // Toggles creates the group as a child, stores it in _toggleGroupDifficulty and returns
        // the toggles; Easy starts on, and OneQuarters for spin type.
        Build.Set(manager, "_toggleDifficultyList", Toggles<GuessSpinningNumberDifficultyEnum, GuessSpinningNumberManager.GuessSpinningNumberDifficulty>(
            manager, "_toggleGroupDifficulty", DIFFICULTIES, GuessSpinningNumberManager.GuessSpinningNumberDifficulty.Easy));
        Build.Set(manager, "_toggleSpinTypeList", Toggles<GuessSpinningNumberSpinTypeEnum, GuessSpinningNumberManager.GuessSpinningNumberSpinType>(
            manager, "_toggleGroupSpinType", SPIN_TYPES, GuessSpinningNumberManager.GuessSpinningNumberSpinType.OneQuarters));

        // The tag container carries its own CanvasGroup, stored in _canvasGroupNumbersTag below.
        NumbersTagController tags = Build.Child(canvas.transform, "numbersTag", typeof(NumbersTagController), typeof(CanvasGroup)).GetComponent<NumbersTagController>();
        for (int i = 1; i <= NUMBER_TAG_COUNT; i++)
        {
            Button button = Build.Child<Button>(tags, "tag" + i);
            NumberTag tag = button.gameObject.AddComponent<NumberTag>();
            // Each tag is a Button from Build.Child, so its Image and Text label already exist and
            // are wired into NumberTag directly; the label starts as "-".
            Build.Set(tag, "_imgNumber", button.GetComponent<Image>());
            Build.Set(tag, "_btnNumber", button);
            Text text = button.GetComponentInChildren<Text>(true);
            text.text = "-";
            Build.Set(tag, "_txtNumber", text);
        }
        Build.Set(manager, "_numbersTagController", tags);
        Build.Set(manager, "_canvasGroupNumbersTag", tags.GetComponent<CanvasGroup>());
        Build.Set(manager, "_numbersPickerController", NumbersPicker(canvas.transform, manager));

        // By now the hand-built fields are set, so Fill creates only what is still null, including
        // the holders and buttons used below.
        Build.Fill(manager, "headerController");
        // These CanvasGroups go on buttons Fill has just created, so they must come after Fill.
        Build.Set(manager, "_canvasGroupBtnReplay", Build.Get<Button>(manager, "_btnReplay").gameObject.AddComponent<CanvasGroup>());
        Build.Set(manager, "_canvasGroupBtnRepickOptions", Build.Get<Button>(manager, "_btnRepickOptions").gameObject.AddComponent<CanvasGroup>());
        // The countdown text is moved under the object of its CanvasGroup.
        Build.Get<Text>(manager, "_txtCountDownTimer").transform.SetParent(Build.Get<CanvasGroup>(manager, "_canvasGroupCountDownTimer").transform, false);
        Build.Get<Text>(manager, "_txtSpinDirectionRandomIndicator").gameObject.AddComponent<LocalizeHelper>().localizeKey = "predictNumber_spin_type_random";

        Build.Set(manager, "_bgStatusNormalColor", Color.gray);
        Build.Set(manager, "_txtStatusNormalColor", Color.white);
        Build.Set(manager, "_bgStatusHighlightColor", Color.yellow);
        Build.Set(manager, "_txtStatusHighlightColor", Color.black);

        // Each listed object goes under the holder's GameObject, keeping its local coordinates.
        Into(manager, "_statusHolder", "_imgDifficultyStatus", "_txtDifficultyStatusTitle", "_txtDifficultyStatusValue",
            "_imgSpinStatus", "_txtSpinStatusTitle", "_txtSpinStatusValue");
        Into(manager, "_difficultySelectionHolder", "_toggleGroupDifficulty", "_btnProceedDifficultySelection");
        Into(manager, "_spinTypeSelectionHolder", "_toggleGroupSpinType", "_btnProceedSpinTypeSelection",
            "_toggleSpinDirection", "_imgSpinDirectionIndicator", "_txtSpinDirectionRandomIndicator");
        Into(manager, "_spinSimulationHolder", "_txtSpinDirection");
        Into(manager, "_guessNumbersHolder", "_canvasGroupCountDownTimer", "_numbersTagController", "_numbersPickerController",
            "_btnReplay", "_btnRepickOptions", "_txtResult", "_psWinningEffect");
    }

    private static void BuildNumberMemory()
    {
        GameObject canvas = Build.Canvas(ConfigManager.SCENE_NUMBER_MEMORY);
        NumberMemoryManager manager = canvas.AddComponent<NumberMemoryManager>();
        manager.headerController = Header.Create(canvas.transform, "mainMenu_numberMemory");
        // The skipped fields are built by hand below; without the skip, Fill would create its own
        // children for them.
        Build.Fill(manager, "headerController", "_numbersPickerController", "_rectTransformRoulette", "_rectTransformQuestionMark", "_imgQuestionMark");
        GameObject holder = Build.Get<GameObject>(manager, "_answerQuestionsHolder");

        // The question mark rides on the wheel, over the pocket of the answer
        Image roulette = Build.Child<Image>(holder.transform, "roulette");
        // The question mark is a child of the roulette image, so it moves and turns with it.
        Image questionMark = Build.Child<Image>(roulette, "questionMark");
        Build.Set(manager, "_rectTransformRoulette", roulette.rectTransform);
        Build.Set(manager, "_rectTransformQuestionMark", questionMark.rectTransform);
        Build.Set(manager, "_imgQuestionMark", questionMark);
        // The colour list is handed over as an array.
        Build.Set(manager, "_rouletteWheelColors", manager.ROULETTE_WHEEL_NUMBER_COLOR_LIST.ToArray());
        Build.Set(manager, "_numbersPickerController", NumbersPicker(holder.transform, manager));
    }

    #endregion

    #region Helpers

    /// <summary>
    /// The 37 number buttons 0 to 36, each named by its number, in its pocket's colour, in a scroller.
    /// </summary>
    private static NumbersPickerController NumbersPicker(Component parent_, BaseManager manager_)
    {
        // _numberPickerList is skipped in Fill and set once all buttons exist.
        NumbersPickerController picker = Build.Script<NumbersPickerController>(parent_, "numbersPicker", "_numberPickerList");
        Stretch(picker.GetComponent<RectTransform>());
        // Buttons go into the content object that Build.Child made for the ScrollRect.
        Transform content = Build.Get<ScrollRect>(picker, "_scroller").content;
        List<NumberPicker> numberPickers = new List<NumberPicker>();
        for (int number = 0; number <= 36; number++)
        {
            // Each button is named by its number and, added in order to fresh content, also sits
            // at that child index, so a path step such as "17" matches it by name or by index.
            Button button = Build.Child<Button>(content, number.ToString());
            // The two manager lists run in parallel by wheel position: the number's position in
            // ROULETTE_WHEEL_NUMBER_LIST picks its colour. If 0 were at position 0, button "0"
            // would take the first colour.
            button.GetComponent<Image>().color = manager_.ROULETTE_WHEEL_NUMBER_COLOR_LIST[manager_.ROULETTE_WHEEL_NUMBER_LIST.IndexOf(number)];
            button.GetComponentInChildren<Text>(true).color = Color.white;
            // NumberData carries the number, and each NumberPicker is collected for the
            // controller's list.
            button.gameObject.AddComponent<NumberData>().number = number;
            numberPickers.Add(button.gameObject.AddComponent<NumberPicker>());
        }
        Build.Set(picker, "_numberPickerList", numberPickers);
        return picker;
    }

    /// <summary>
    /// One toggle per value in a new toggle group, named after its value and carrying it; the given one on.
    /// </summary>
    private static Toggle[] Toggles<TData, TValue>(Component manager_, string groupField_, TValue[] values_, TValue on_) where TData : MonoBehaviour
    {
        // The group is named after the field without its leading underscore, as Fill would name
        // it, and is stored in that field.
        ToggleGroup group = Build.Child<ToggleGroup>(manager_, groupField_.TrimStart('_'));
        Build.Set(manager_, groupField_, group);
        Toggle[] toggles = new Toggle[values_.Length];
        for (int i = 0; i < values_.Length; i++)
        {
            // Names join "toggle" and the value's name, e.g. toggleEasy; each toggle joins the
            // group and its TData component's "value" field is set by reflection.
            toggles[i] = Build.Child<Toggle>(group, "toggle" + values_[i]);
            toggles[i].group = group;
            Build.Set(toggles[i].gameObject.AddComponent<TData>(), "value", values_[i]);
        }
        // The toggle for on_ is switched on only after all toggles have joined the group.
        toggles[Array.IndexOf(values_, on_)].isOn = true;
        return toggles;
    }

    /// <summary>
    /// Moves the objects of the manager's fields under the holder of holderField_.
    /// </summary>
    private static void Into(Component manager_, string holderField_, params string[] fields_)
    {
        Transform holder = Build.Get<GameObject>(manager_, holderField_).transform;
        foreach (string field in fields_)
        {
            UnityEngine.Object value = Build.Get<UnityEngine.Object>(manager_, field);
            // Accepts fields holding either a GameObject or a Component, whereas Build.MoveInto
            // reads each field as a Component.
            Transform transform = value is GameObject ? ((GameObject)value).transform : ((Component)value).transform;
            // false keeps local position, rotation and scale rather than world ones.
            transform.SetParent(holder, false);
        }
    }

    /// <summary>
    /// Anchors the rect to fill its parent, as the code that sizes it expects (a zero sizeDelta fills).
    /// </summary>
    private static void Stretch(RectTransform rect_)
    {
        rect_.anchorMin = Vector2.zero;
        rect_.anchorMax = Vector2.one;
        rect_.sizeDelta = Vector2.zero;
    }

    #endregion
}
