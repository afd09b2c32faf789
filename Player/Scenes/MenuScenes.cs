/*
 * Registers builders for the Splash, Loading, MainMenu and Settings scenes and for the
 * SceneTransition and LanguageItem prefabs with Host. Each scene builder makes a canvas, adds the
 * scene's manager and lets Build.Fill create children for its empty serialized references. Fields
 * that need particular objects are set before Fill, which leaves them alone because it fills only
 * null fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Menu scenes
/// <para> Description: Splash, Loading, MainMenu and SettingsMenu, and the SceneTransition and LanguageItem prefabs </para>
/// </summary>
public static class MenuScenes
{
    #region Constants

    /// <summary>
    /// Each pair is a Button field of MainMenuManager and the localisation key given to that
    /// button's label.
    /// </summary>
    private static readonly string[][] MAIN_MENU_LABELS = new string[][]
    {
        new[] { "_btnViewTable", "mainMenu_viewTable" },
        new[] { "_btnAnalysis", "mainMenu_analysis" },
        new[] { "_btnPredictNumber", "mainMenu_predictNumber" },
        new[] { "_btnNumberMemory", "mainMenu_numberMemory" },
        new[] { "_btnPayoutTraining", "mainMenu_payoutTraining" },
        new[] { "_btnCalculator", "mainMenu_calculator" },
        new[] { "_btnSettings", "mainMenu_settings" },
        new[] { "_btnQuit", "mainMenu_quit" },
    };

    #endregion

    public static void Register()
    {
        Host.RegisterScene(ConfigManager.SCENE_SPLASH, BuildSplash);
        // Loading is registered with a builder that creates nothing, so the scene loads empty.
        Host.RegisterScene(ConfigManager.SCENE_LOADING, () => { });
        Host.RegisterScene(ConfigManager.SCENE_MAIN_MENU, BuildMainMenu);
        Host.RegisterScene(ConfigManager.SCENE_SETTINGS, BuildSettings);

        Host.RegisterPrefab(ConfigManager.RESOURCES_PATH_PREFAB_SCENE_TRANSITION, BuildSceneTransition);
        Host.RegisterPrefab("Prefabs/LanguageItem", () =>
        {
            GameObject item = new GameObject("LanguageItem");
            // Fill creates a child under the LanguageItem root for each empty component field of
            // the controller.
            Build.Fill(item.AddComponent<LanguageItemController>());
            return item;
        });
    }

    #region Scenes

    private static void BuildSplash()
    {
        GameObject canvas = Build.Canvas(ConfigManager.SCENE_SPLASH);
        SplashManager manager = canvas.AddComponent<SplashManager>();
        // headerController is skipped, so the splash gets no header object.
        Build.Fill(manager, "headerController");
        // The transition image starts black.
        Build.Get<Image>(manager, "_imgScreenTransition").color = Color.black;
    }

    private static void BuildMainMenu()
    {
        GameObject canvas = Build.Canvas(ConfigManager.SCENE_MAIN_MENU);
        MainMenuManager manager = canvas.AddComponent<MainMenuManager>();
        // One disabled BlurOptimized on the canvas is shared as the blur of all four popups.
        BlurOptimized blur = canvas.AddComponent<BlurOptimized>();
        blur.enabled = false;

        PopupSettings popupSettings = Build.Child<PopupSettings>(canvas.transform, "popupSettings");
        PopupSelectLanguage popupSelectLanguage = Build.Child<PopupSelectLanguage>(canvas.transform, "popupSelectLanguage");
        PopupRateMe popupRateMe = Build.Child<PopupRateMe>(canvas.transform, "popupRateMe");
        PopupQuit popupQuit = Build.Child<PopupQuit>(canvas.transform, "popupQuit");
        // The popups are created and linked to each other and to the manager before any Fill, so
        // Fill finds these fields set and adds no second copy of a popup.
        Build.Set(popupSettings, "_popupSelectLanguage", popupSelectLanguage);
        Build.Set(manager, "_popupSettings", popupSettings);
        Build.Set(manager, "_popupSelectLanguage", popupSelectLanguage);
        Build.Set(manager, "_popupRateMe", popupRateMe);
        Build.Set(manager, "_popupQuit", popupQuit);
        foreach (PopupBase popup in new PopupBase[] { popupSettings, popupSelectLanguage, popupRateMe, popupQuit })
        {
            Build.Set(popup, "_blurEffect", blur);
            Build.Fill(popup);
        }
        // The language list's content gets a ToggleGroup.
        Build.Get<ScrollRect>(popupSelectLanguage, "_svLanguages").content.gameObject.AddComponent<ToggleGroup>();

        Build.Fill(manager, "headerController");
        foreach (string[] label in MAIN_MENU_LABELS)
        {
            // The label is the Text child that Build.Child adds under each Button; includeInactive
            // finds it even when inactive.
            Build.Get<Button>(manager, label[0]).GetComponentInChildren<Text>(true).gameObject.AddComponent<LocalizeHelper>().localizeKey = label[1];
        }
    }

    private static void BuildSettings()
    {
        GameObject canvas = Build.Canvas(ConfigManager.SCENE_SETTINGS);
        SettingsManager manager = canvas.AddComponent<SettingsManager>();
        // The header is assigned before Fill so Fill leaves that field alone.
        manager.headerController = Header.Create(canvas.transform, "mainMenu_settings");
        Build.Fill(manager);
        // The audio toggle is nested under the general tab's content object.
        Build.MoveInto(manager, "_generalContent", "_toggleAudioSound");

        ToggleGroup tabs = canvas.AddComponent<ToggleGroup>();
        Toggle generalTab = Build.Get<Toggle>(manager, "_toggleGeneralTab");
        generalTab.group = tabs;
        Build.Get<Toggle>(manager, "_toggleGameTab").group = tabs;
        // Both tab toggles join one ToggleGroup on the canvas before the general tab is switched
        // on.
        generalTab.isOn = true;
    }

    #endregion

    #region Prefabs

    private static GameObject BuildSceneTransition()
    {
        GameObject transition = new GameObject("SceneTransition", typeof(Canvas), typeof(CanvasGroup));
        CanvasGroup canvasGroup = transition.GetComponent<CanvasGroup>();
        // Alpha 0 makes the transition start invisible.
        canvasGroup.alpha = 0;
        Build.Child<Image>(transition.transform, "Screen").color = Color.black;
        Build.Set(transition.AddComponent<SceneTransitionController>(), "_canvasGroup", canvasGroup);
        return transition;
    }

    #endregion
}
