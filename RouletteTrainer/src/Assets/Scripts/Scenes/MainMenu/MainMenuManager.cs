/*
 * Drives the main menu, where each button plays a click sound and then opens a training scene or a
 * popup. When the views initialize, it raises the main-menu entry count, initializes the four
 * popups and, after one second, opens the rate-me popup if GameController asks for it. Escape
 * closes one open popup per press in a fixed order, or opens the quit popup when none is open.
 * OnDestroy cleans the popups before the base teardown.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu manager
/// <para> Description: Handles main menu view actions </para>
/// </summary>
public class MainMenuManager : BaseManager
{
	[Header("Main")]
	[SerializeField] private Button _btnViewTable;
	[SerializeField] private Button _btnAnalysis;
	[SerializeField] private Button _btnPredictNumber;
	[SerializeField] private Button _btnNumberMemory;
	[SerializeField] private Button _btnPayoutTraining;
	[SerializeField] private Button _btnCalculator;
	[SerializeField] private Button _btnSettings;
	[SerializeField] private Button _btnQuit;

	[Header("Popup")]
	[SerializeField] PopupSettings _popupSettings;
	[SerializeField] PopupSelectLanguage _popupSelectLanguage;
	[SerializeField] PopupRateMe _popupRateMe;
    [SerializeField] PopupQuit _popupQuit;

	#region Event Functions

	protected override void SetupEventListeners()
	{
		base.SetupEventListeners();

		// Sound listeners are added before the action listeners, and UnityEvent calls them in the
		// order added, so the click plays before the scene or popup opens.
		_btnViewTable.onClick.AddListener(OnButtonSound);
		_btnAnalysis.onClick.AddListener(OnButtonSound);
		_btnPredictNumber.onClick.AddListener(OnButtonSound);
		_btnNumberMemory.onClick.AddListener(OnButtonSound);
		_btnPayoutTraining.onClick.AddListener(OnButtonSound);
		_btnCalculator.onClick.AddListener(OnButtonSound);
		_btnSettings.onClick.AddListener(OnButtonSound);
        _btnQuit.onClick.AddListener(OnButtonSound);

        _btnViewTable.onClick.AddListener(OnOpenViewTableScene);
        _btnAnalysis.onClick.AddListener(OnOpenAnalysisScene);
        _btnPredictNumber.onClick.AddListener(OnOpenPredictNumberScene);
        _btnNumberMemory.onClick.AddListener(OnOpenNumberMemoryScene);
        _btnPayoutTraining.onClick.AddListener(OnOpenPayoutTrainingScene);
        _btnCalculator.onClick.AddListener(OnOpenCalculatorScene);
        _btnSettings.onClick.AddListener(OnOpenSettingsPopup);
        _btnQuit.onClick.AddListener(OnOpenQuitPopup);
    }

    protected override void CleanEventListeners()
    {
        base.CleanEventListeners();

        _btnViewTable.onClick.RemoveAllListeners();
        _btnPredictNumber.onClick.RemoveAllListeners();
        _btnNumberMemory.onClick.RemoveAllListeners();
        _btnPayoutTraining.onClick.RemoveAllListeners();
        _btnCalculator.onClick.RemoveAllListeners();
        _btnSettings.onClick.RemoveAllListeners();
    }

    protected override void InitializeViews()
    {
        // Counted on each entry to the menu, before the base setup runs.
        GameController.Instance.NumberOfEnterMainMenu++;
        
        base.InitializeViews();
        // Each popup builds its own content here; the language popup's rows come from an object
        // pool that its Clean later releases.
        _popupSettings.Initialize();
        _popupSelectLanguage.Initialize();
        _popupRateMe.Initialize();
        _popupQuit.Initialize();

        // Started by name; the rate-me check runs once per entry into the menu.
        StartCoroutine("WaitForCheckRateMePopup");
    }

    protected override void Update()
    {
        // Each Escape press closes at most one popup, checked in this order, so if two were open
        // the settings popup closes first.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (_popupSettings.IsOpened)
            {
                _popupSettings.Close();
            }
            else if (_popupSelectLanguage.IsOpened)
            {
                _popupSelectLanguage.Close();
            }
            else if (_popupRateMe.IsOpened)
            {
                _popupRateMe.Close();
            }
            else if (_popupQuit.IsOpened)
            {
                _popupQuit.Close();
            }
            else
            {
                // With no popup open, Escape asks for confirmation through the quit popup rather
                // than quitting directly.
                OnOpenQuitPopup();
            }
        }
    }
	#endregion

	protected override void OnDestroy()
	{
		// Popups are cleaned before base.OnDestroy runs.
		_popupSettings.Clean();
		_popupSelectLanguage.Clean();
		_popupRateMe.Clean();
        _popupQuit.Clean();

        base.OnDestroy();
	}

	#region Coroutine Functions

	private IEnumerator WaitForCheckRateMePopup()
	{
		// The rate-me decision is made one second after the menu initializes, not immediately.
		yield return new WaitForSeconds(1f);

		if (GameController.Instance.IsPromptRateMe())
		{
			_popupRateMe.Open();
		}
	}
	#endregion

	#region Event Callback Functions

	public void OnOpenViewTableScene()
    {
        // Each scene callback reports the same scene constant to analytics before opening it, so
        // the logged selection matches the loaded scene.
        GameController.Instance.AnalyticMenuSelection(ConfigManager.SCENE_VIEW_TABLE);
        GameController.Instance.OpenScene(ConfigManager.SCENE_VIEW_TABLE);
    }

    public void OnOpenAnalysisScene()
    {
        GameController.Instance.AnalyticMenuSelection(ConfigManager.SCENE_ANALYSIS);
        GameController.Instance.OpenScene(ConfigManager.SCENE_ANALYSIS);
    }

    public void OnOpenPredictNumberScene()
    {
        GameController.Instance.AnalyticMenuSelection(ConfigManager.SCENE_PREDICT_NUMBER);
        GameController.Instance.OpenScene(ConfigManager.SCENE_PREDICT_NUMBER);
    }

    public void OnOpenNumberMemoryScene()
    {
        GameController.Instance.AnalyticMenuSelection(ConfigManager.SCENE_NUMBER_MEMORY);
        GameController.Instance.OpenScene(ConfigManager.SCENE_NUMBER_MEMORY);
    }

    public void OnOpenPayoutTrainingScene()
    {
        GameController.Instance.AnalyticMenuSelection(ConfigManager.SCENE_PAYOUT_TRAINING);
        GameController.Instance.OpenScene(ConfigManager.SCENE_PAYOUT_TRAINING);
    }

    public void OnOpenCalculatorScene()
    {
        GameController.Instance.AnalyticMenuSelection(ConfigManager.SCENE_CALCULATOR);
        GameController.Instance.OpenScene(ConfigManager.SCENE_CALCULATOR);
    }

    /// <summary>
    /// Settings and quit open as popups over the menu instead of changing scene.
    /// </summary>
    public void OnOpenSettingsPopup()
    {
        _popupSettings.Open();
    }

    public void OnOpenQuitPopup()
    {
        _popupQuit.Open();
    }
    #endregion
}
