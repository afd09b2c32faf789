/*
 * Builds the PayoutTrainingMenu and CalculatorMenu scenes. Register first makes the PayoutTag and
 * minus-button templates through Host.CreateAsset and five blank guide sprites, keeps them in
 * static fields, then registers the scene builders, so every build of either scene reuses the same
 * templates and sprites. Each builder sets these shared references before Build.Fill creates the
 * rest of the manager's fields, then nests the created objects under their holders.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Payout scenes
/// <para> Description: PayoutTrainingMenu and CalculatorMenu, with the PayoutTag and minus-button templates they share </para>
/// </summary>
public static class PayoutScenes
{
    #region Constants

    /// <summary>
    /// One 100 x 100 blank sprite is made per name, in this order.
    /// </summary>
    private static readonly string[] GUIDE_NAMES = { "guideStraight", "guideSplit", "guideStreet", "guideCorner", "guideLine" };

    #endregion

    #region Fields

    private static GameObject _payoutTagPrefab;
    private static GameObject _minusButtonPrefab;
    private static List<Sprite> _payoutGuideImageList;

    #endregion

    public static void Register()
    {
        _payoutTagPrefab = Host.CreateAsset(BuildPayoutTag);
        // A root Button with an Image and a "Text" child label, as Build.Child makes it.
        _minusButtonPrefab = Host.CreateAsset(() => Build.Child<Button>(null, "btnMinus").gameObject);
        _payoutGuideImageList = new List<Sprite>();
        foreach (string guideName in GUIDE_NAMES)
        {
            _payoutGuideImageList.Add(Build.BlankSprite(guideName));
        }

        Host.RegisterScene(ConfigManager.SCENE_PAYOUT_TRAINING, BuildPayoutTraining);
        Host.RegisterScene(ConfigManager.SCENE_CALCULATOR, BuildCalculator);
    }

    #region Scenes

    private static void BuildPayoutTraining()
    {
        GameObject canvas = Build.Canvas(ConfigManager.SCENE_PAYOUT_TRAINING);
        PayoutTrainingManager manager = canvas.AddComponent<PayoutTrainingManager>();
        manager.headerController = Header.Create(canvas.transform, "mainMenu_payoutTraining");
        SetShared(manager);
        Build.Fill(manager);

        Build.MoveInto(manager, "_prepareGameHolder", "_txtGameInstructionsTitle", "_txtGameInstructionsContent", "_btnStartGame");
        Build.MoveInto(manager, "_answerQuestionsHolder", "_payoutTagHolder", "_txtCountDownTimer", "_txtQuestion", "_txtAnswer",
            "_inputFieldPlayerAnswer", "_btnSubmit", "_btnNextQuestion");
    }

    private static void BuildCalculator()
    {
        GameObject canvas = Build.Canvas(ConfigManager.SCENE_CALCULATOR);
        CalculatorManager manager = canvas.AddComponent<CalculatorManager>();
        manager.headerController = Header.Create(canvas.transform, "mainMenu_calculator");
        SetShared(manager);
        // Only the calculator gets the minus-button template.
        Build.Set(manager, "_minusButtonPrefab", _minusButtonPrefab);
        Build.Fill(manager);

        Build.MoveInto(manager, "_prepareGameHolder", "_btnStartGame");
        Build.MoveInto(manager, "_calculatorHolder", "_payoutTagHolder", "_minusButtonHolder", "_txtTotalAmount", "_btnClearAllAnswer");
    }

    /// <summary>
    /// The PayoutTag template and the guide sprites, the same for both scenes.
    /// </summary>
    private static void SetShared(BaseManager manager_)
    {
        Build.Set(manager_, "_payoutTagPrefab", _payoutTagPrefab);
        // Each manager gets its own copy of the list, so changing one scene's list leaves the
        // stored list and the other scene untouched; the sprites themselves are shared.
        Build.Set(manager_, "_payoutGuideImageList", new List<Sprite>(_payoutGuideImageList));
    }

    #endregion

    #region Prefabs

    private static GameObject BuildPayoutTag()
    {
        GameObject tag = new GameObject("PayoutTag", typeof(Image), typeof(Button));
        // The button's target graphic is the tag's own Image.
        tag.GetComponent<Button>().targetGraphic = tag.GetComponent<Image>();
        Build.Fill(tag.AddComponent<PayoutTag>());
        return tag;
    }

    #endregion
}
