/*
 * Drills roulette payout arithmetic in two states: an instructions screen, then a question loop.
 * Each question picks bet types and quantities and shows them on payout tags that are built once
 * from bet data. It sums quantity times payout rate as the expected answer. A per-second countdown
 * ends the question on timeout, and submitting compares the typed integer with the sum.
 * ChangeState hides the old state and stops the timer before showing the new one, and can push the
 * old state onto the base navigation stack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PayoutTrainingManager : BaseManager
{
	/// <summary>
	/// The enum values double as page IDs on the navigation stack through int casts.
	/// </summary>
	public enum PayoutTrainingState { PrepareGame, AnswerQuestions }

	/// <summary>
	/// Starts at PrepareGame, the default first value, so Start shows the instructions without
	/// going through ChangeState.
	/// </summary>
	private PayoutTrainingState _state;
	private float _countDownTimer;
	private bool _currentIsPlayerAnswerCorrect;
	/// <summary>
	/// The truncated int of the summed payout, compared exactly with the player's input.
	/// </summary>
	private int _currentTotalAmountAnswer = 0;
	private int _playTimeupSFXCounter = 0;

	/// <summary>
	/// One tag per bet type, filled once from InitializeViews; Dictionary.Add throws on duplicates
	/// if SetupPayoutTags ran again.
	/// </summary>
	private Dictionary<BetType, PayoutTag> _currentPayoutTierDict = new Dictionary<BetType, PayoutTag>();
	/// <summary>
	/// Quantity per bet type for the current question; zero means the type is not part of the
	/// question.
	/// </summary>
	private Dictionary<BetType, int> _currentPayoutQuantityQuestionDict = new Dictionary<BetType, int>();

	[SerializeField]
	[Header("Scene GameObjects")]
	private List<Sprite> _payoutGuideImageList;
	[Header("Prefab GameObjects")]
	[SerializeField]
	private GameObject _payoutTagPrefab;
	[Header("Prepare Game GameObjects")]
	[SerializeField]
	private GameObject _prepareGameHolder;
	[SerializeField]
	private Text _txtGameInstructionsTitle = null;
	[SerializeField]
	private Text _txtGameInstructionsContent = null;
	[SerializeField]
	private Button _btnStartGame = null;
	[Header("Answer Questions GameObjects")]
	[SerializeField]
	private GameObject _answerQuestionsHolder;
	[SerializeField]
	private RectTransform _payoutTagHolder;
	[SerializeField]
	private Text _txtCountDownTimer = null;
	[SerializeField]
	private Text _txtQuestion = null;
	[SerializeField]
	private Text _txtAnswer = null;
	[SerializeField]
	private InputField _inputFieldPlayerAnswer = null;
	[SerializeField]
	private Button _btnSubmit = null;
	[SerializeField]
	private Button _btnNextQuestion = null;

	protected override void Awake()
	{
		base.Awake();
		// Filled in Awake so all five keys exist before GenerateQuestion writes to them by
		// indexer.
		ResetPayoutQuantityQuestionDict();
	}

	protected override void Start()
	{
		base.Start();

		StateHandler();
	}

	protected override void BackToPreviousPageHandler(int pageID_)
	{
		base.BackToPreviousPageHandler(pageID_);

		// Example: starting the game pushes PrepareGame (0) while moving to AnswerQuestions (1).
		// Back pops 0, which differs from the current state, so the state switches without
		// pushing. A further back finds the stack empty and opens the main menu. If the popped ID
		// equals the current state, popping again reaches the page before it.
		if (pageID_ == (int)_state)
		{
			BackToPreviousPage();
		}
		else
		{
			ChangeState((PayoutTrainingState)pageID_);
		}
	}

	protected override void SetupEventListeners()
	{
		base.SetupEventListeners();

		_btnStartGame.onClick.AddListener(OnStartGame);
		_btnSubmit.onClick.AddListener(OnSubmitAnswer);
		_btnNextQuestion.onClick.AddListener(OnNextQuestion);
	}

	protected override void CleanEventListeners()
	{
		base.CleanEventListeners();

		_btnStartGame.onClick.RemoveAllListeners();
		_btnSubmit.onClick.RemoveAllListeners();
		_btnNextQuestion.onClick.RemoveAllListeners();
	}

	protected override void InitializeViews()
	{
		base.InitializeViews();

		SetVisiblePrepareGameHolder(false);
		SetVisibleAnswerQuestionsHolder(false);

		SetupGameInstructions();
		SetupPayoutTags();
	}

	public void ChangeState(PayoutTrainingState newState_, bool keepNavigationHistory_ = false)
	{
		if (_state != newState_)
		{
			OldStateHandler();
			// Pushes the state being left, which is why this happens before _state is overwritten.
			if (keepNavigationHistory_) GoToNextPage((int)_state);
			_state = newState_;
			StateHandler();
		}
		else
		{
			// Asking for the current state only logs, so neither the old-state nor the new-state
			// handler runs.
			GameController.Instance.LogWarning("Change PayoutTrainingState failed, changing to same state.");
		}
	}

	private void OldStateHandler()
	{
		switch (_state)
		{
			case PayoutTrainingState.PrepareGame:
				SetVisiblePrepareGameHolder(false);
				break;
			case PayoutTrainingState.AnswerQuestions:
				SetVisibleAnswerQuestionsHolder(false);
				// Stops the countdown so it does not keep ticking and timing out while the
				// questions are hidden.
				StopCountDownAnswerQuestionTimer();
				break;
		}
	}

	private void StateHandler()
	{
		switch (_state)
		{
			case PayoutTrainingState.PrepareGame:
				SetVisiblePrepareGameHolder(true);
				break;
			case PayoutTrainingState.AnswerQuestions:
				SetVisibleAnswerQuestionsHolder(true);
				AnswerQuestionsHandler();
				break;
		}
	}

	private void SetupGameInstructions()
	{
		SetGameInstructionsTitleText(StringLibraryManager.Instance.GetLocalization("gameInstructions_title"));
		SetGameInstructionsContentText(StringLibraryManager.Instance.GetLocalization("payoutTraining_gameInstructions_content"));

	}

	/// <summary>
	/// Sets each of the five bet types to 0, adding the key if it is missing, so the dictionary
	/// always holds the same five keys.
	/// </summary>
	private void ResetPayoutQuantityQuestionDict()
	{
		if (!_currentPayoutQuantityQuestionDict.ContainsKey(BetType.Straight))
		{
			_currentPayoutQuantityQuestionDict.Add(BetType.Straight, 0);
		}
		else
		{
			_currentPayoutQuantityQuestionDict[BetType.Straight] = 0;
		}

		if (!_currentPayoutQuantityQuestionDict.ContainsKey(BetType.Split))
		{
			_currentPayoutQuantityQuestionDict.Add(BetType.Split, 0);
		}
		else
		{
			_currentPayoutQuantityQuestionDict[BetType.Split] = 0;
		}

		if (!_currentPayoutQuantityQuestionDict.ContainsKey(BetType.Corner))
		{
			_currentPayoutQuantityQuestionDict.Add(BetType.Corner, 0);
		}
		else
		{
			_currentPayoutQuantityQuestionDict[BetType.Corner] = 0;
		}

		if (!_currentPayoutQuantityQuestionDict.ContainsKey(BetType.Street))
		{
			_currentPayoutQuantityQuestionDict.Add(BetType.Street, 0);
		}
		else
		{
			_currentPayoutQuantityQuestionDict[BetType.Street] = 0;
		}

		if (!_currentPayoutQuantityQuestionDict.ContainsKey(BetType.Line))
		{
			_currentPayoutQuantityQuestionDict.Add(BetType.Line, 0);
		}
		else
		{
			_currentPayoutQuantityQuestionDict[BetType.Line] = 0;
		}
	}

	private void SetupPayoutTags()
	{
		// Straight
		BetData straightBetData = GameController.Instance.DataManager.BetDataDict[BetType.Straight];
		string localization = StringLibraryManager.Instance.GetLocalization("payoutTier_straight");
		// Sprites are taken by list position in the order Straight, Split, Street, Corner, Line,
		// so the guide list needs at least five entries in that order.
		Sprite guideSprite = _payoutGuideImageList[0];
		_currentPayoutTierDict.Add(straightBetData.betType, CreatePayoutTag(straightBetData.betType, localization, straightBetData.payoutRate, guideSprite));

		// Split
		BetData splitBetData = GameController.Instance.DataManager.BetDataDict[BetType.Split];
		localization = StringLibraryManager.Instance.GetLocalization("payoutTier_split");
		guideSprite = _payoutGuideImageList[1];
		_currentPayoutTierDict.Add(splitBetData.betType, CreatePayoutTag(splitBetData.betType, localization, splitBetData.payoutRate, guideSprite));

		// Street
		BetData streetBetData = GameController.Instance.DataManager.BetDataDict[BetType.Street];
		localization = StringLibraryManager.Instance.GetLocalization("payoutTier_street");
		guideSprite = _payoutGuideImageList[2];
		_currentPayoutTierDict.Add(streetBetData.betType, CreatePayoutTag(streetBetData.betType, localization, streetBetData.payoutRate, guideSprite));

		// Corner
		BetData cornerBetData = GameController.Instance.DataManager.BetDataDict[BetType.Corner];
		localization = StringLibraryManager.Instance.GetLocalization("payoutTier_corner");
		guideSprite = _payoutGuideImageList[3];
		_currentPayoutTierDict.Add(cornerBetData.betType, CreatePayoutTag(cornerBetData.betType, localization, cornerBetData.payoutRate, guideSprite));

		// Line
		BetData lineBetData = GameController.Instance.DataManager.BetDataDict[BetType.Line];
		localization = StringLibraryManager.Instance.GetLocalization("payoutTier_line");
		guideSprite = _payoutGuideImageList[4];
		_currentPayoutTierDict.Add(lineBetData.betType, CreatePayoutTag(lineBetData.betType, localization, lineBetData.payoutRate, guideSprite));
	}

	private PayoutTag CreatePayoutTag(BetType betType_, string payoutText_, float payoutRate_, Sprite guideSprite_)
	{
		GameObject clonedPayoutTagPrefab = GameObject.Instantiate(_payoutTagPrefab);
		PayoutTag payoutTag = clonedPayoutTagPrefab.GetComponent<PayoutTag>();
		// Passing false keeps the prefab's local UI layout values instead of preserving its world
		// position.
		payoutTag.transform.SetParent(_payoutTagHolder, false);

		payoutTag.IsInteractable = false;
		payoutTag.name = string.Format("Payout Tag [{0}]", betType_);
		payoutTag.SetPayoutTierText(payoutText_);
		// Shows the rate as a ratio; for example, a rate of 35 becomes "1:35".
		payoutTag.SetBetRateText("1:" + payoutRate_.ToString());
		payoutTag.SetQuantityText(string.Empty);
		payoutTag.SetGuideImage(guideSprite_);

		return payoutTag;
	}

	private void AnswerQuestionsHandler()
	{
		NextQuestion();
	}

	private void NextQuestion()
	{
		// Stopping first cancels any repeating tick left from the previous question, so two
		// countdowns never run at once.
		StopCountDownAnswerQuestionTimer();
		_currentTotalAmountAnswer = 0;

		ResetPayoutQuantityQuestionDict();
		ClearAllPayoutTagQuantityText();
		ResetPlayerAnswerInputFieldText();

		SetQuestionText(StringLibraryManager.Instance.GetLocalization("payoutTraining_questionTitle"));
		SetAnswerText(string.Empty);

		SetVisibleSubmitButton(true);
		SetVisibleNextQuestionButton(false);

		GenerateQuestion();
		UpdateQuestionPayoutTags();

		StartCountDownAnswerQuestionTimer();
	}

	private void GenerateQuestion()
	{
		List<BetType> availableBetTypeList = new List<BetType>()
		{
			BetType.Straight, BetType.Split, BetType.Street, BetType.Corner, BetType.Line
		};
		// Int Random.Range excludes the maximum, so 1 to 4 of the 5 bet types are picked, never
		// all five.
		int optionMin = UnityEngine.Random.Range(1, availableBetTypeList.Count);
		int quantityMin = 1;
		float answerAmount = 0;

		for (int i = 0; i < optionMin; i++)
		{
			int optionIndex = UnityEngine.Random.Range(0, availableBetTypeList.Count);
			// Only the first pick is at least 1; later picks may get 0, which adds nothing and
			// shows no quantity. For example, Straight ×2 and Split ×0 at rates 35 and 17 give 70.
			int quantity = UnityEngine.Random.Range(quantityMin, ConfigManager.PAYOUT_MAX_QUANTITY + 1);
			BetType option = availableBetTypeList[optionIndex];

			_currentPayoutQuantityQuestionDict[option] = quantity;
			answerAmount += quantity * GameController.Instance.DataManager.BetDataDict[option].payoutRate;

			// Removing the pick keeps any bet type from appearing twice in one question.
			availableBetTypeList.RemoveAt(optionIndex);
			quantityMin = 0;
		}

		GameController.Instance.LogWarning("Answer: {0}", answerAmount);
		// Float rates can give a fraction, which is dropped: 3 × 8.5 = 25.5 is stored as 25.
		_currentTotalAmountAnswer = (int)answerAmount;
	}

	private void UpdateQuestionPayoutTags()
	{
		foreach (KeyValuePair<BetType, int> item in _currentPayoutQuantityQuestionDict)
		{
			// Only positive quantities are written; ClearAllPayoutTagQuantityText has already
			// blanked every tag.
			if (item.Value > 0)
			{
				_currentPayoutTierDict[item.Key].SetQuantityText(item.Value.ToString());
			}
		}
	}

	private void CalculateResult()
	{
		int playerAnswer = 0;
		// Empty or non-numeric input counts as wrong instead of throwing.
		if (Int32.TryParse(_inputFieldPlayerAnswer.text, out playerAnswer))
		{
			_currentIsPlayerAnswerCorrect = playerAnswer == _currentTotalAmountAnswer;
		}
		else
		{
			_currentIsPlayerAnswerCorrect = false;
		}
	}

	private void StartCountDownAnswerQuestionTimer()
	{
		_countDownTimer = ConfigManager.PAYOUT_TRAINING_ANSWER_QUESTION_DURATION;
		SetCountDownTimerText(_countDownTimer.ToString());
		// The first tick comes after 1 second, then one every second. The method is looked up by
		// name, so renaming CountDownAnswerQuestionTimer would stop the countdown without a
		// compile error.
		InvokeRepeating("CountDownAnswerQuestionTimer", 1, 1);
	}

	private void StopCountDownAnswerQuestionTimer()
	{
		CancelInvoke("CountDownAnswerQuestionTimer");
		_countDownTimer = 0;
		SetCountDownTimerText(_countDownTimer.ToString());
	}

	private void CountDownAnswerQuestionTimer()
	{
		_countDownTimer--;
		SetCountDownTimerText(_countDownTimer.ToString());

		GameController.Instance.PlaySFX(SoundName.SFX_TIMER_COUNTING, 1);

		// With a duration of 10, ticks show 9 down to 0. The extra beep plays at 3, 2 and 1, and
		// reaching 0 ends the question.
		if (_countDownTimer <= 0)
		{
			StopCountDownAnswerQuestionTimer();
			ShowResultWithTimeup();
		}
		else if (_countDownTimer <= 3)
		{
			GameController.Instance.PlaySFX(SoundName.SFX_BEEP, 1);
		}
	}

	private void ShowResult()
	{
		// Only judges the answer and sets the message; swapping the Submit and Next buttons is
		// left to the callers.
		CalculateResult();

		string resultMessage = string.Empty;
		if (_currentIsPlayerAnswerCorrect)
		{
			resultMessage = StringLibraryManager.Instance.GetLocalization("payoutTraining_correctAnswer");
			GameController.Instance.PlaySFX(SoundName.SFX_CORRECT_ANSWER, 1);
		}
		else
		{
			resultMessage = StringLibraryManager.Instance.GetLocalization("payoutTraining_wrongAnswer");
			GameController.Instance.PlaySFX(SoundName.SFX_WRONG_ANSWER, 1);
		}
		SetQuestionText(resultMessage);
	}

	private void ShowResultWithTimeup()
	{
		ShowResult();

		// Only the timeout path reveals the expected total to the player.
		string totalAmountAnswerMessage = StringLibraryManager.Instance.GetLocalization("payoutTraining_totalAmountAnswer", _currentTotalAmountAnswer);
		SetVisibleSubmitButton(false);
		SetVisibleNextQuestionButton(true);
		SetAnswerText(totalAmountAnswerMessage);

		// Cancelling first stops a second repeating beep series from stacking on one that is still
		// running.
		CancelInvoke("PlayTimeUpSFX");
		InvokeRepeating("PlayTimeUpSFX", 0, ConfigManager.INTERVAL_PLAY_TIMEUP_SFX);
	}

	private void PlayTimeUpSFX()
	{
		_playTimeupSFXCounter++;

		// If the limit were 3, calls 1 to 3 would beep, and call 4 would cancel the repeat and
		// reset the counter for the next timeout.
		if (_playTimeupSFXCounter <= ConfigManager.NUMBER_OF_PLAY_TIMEUP_SFX)
		{
			GameController.Instance.PlaySFX(SoundName.SFX_BEEP, 1);
		}
		else
		{
			CancelInvoke("PlayTimeUpSFX");
			_playTimeupSFXCounter = 0;
		}
	}

	private void OnStartGame()
	{
		ChangeState(PayoutTrainingState.AnswerQuestions, true);
		GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK, 1);
	}

	private void OnSubmitAnswer()
	{
		ShowResult();
		GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK, 1);

		// A wrong answer leaves the timer running and Submit visible, so the player can retry
		// until time runs out.
		if (_currentIsPlayerAnswerCorrect)
		{
			StopCountDownAnswerQuestionTimer();
			SetVisibleSubmitButton(false);
			SetVisibleNextQuestionButton(true);
		}
	}

	private void OnNextQuestion()
	{
		NextQuestion();
		GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK, 1);
	}

	private void SetGameInstructionsTitleText(string message_)
	{
		_txtGameInstructionsTitle.text = message_;
	}

	private void SetGameInstructionsContentText(string message_)
	{
		_txtGameInstructionsContent.text = message_;
	}

	private void SetCountDownTimerText(string message_)
	{
		_txtCountDownTimer.text = message_;
	}

	private void SetQuestionText(string message_)
	{
		_txtQuestion.text = message_;
	}

	private void SetAnswerText(string message_)
	{
		_txtAnswer.text = message_;
	}

	private void ClearAllPayoutTagQuantityText()
	{
		foreach (KeyValuePair<BetType, PayoutTag> item in _currentPayoutTierDict)
		{
			item.Value.SetQuantityText(string.Empty);
		}
	}

	private void ResetPlayerAnswerInputFieldText()
	{
		_inputFieldPlayerAnswer.text = string.Empty;
	}

	private void SetVisiblePrepareGameHolder(bool isVisible_)
	{
		_prepareGameHolder.SetActive(isVisible_);
	}

	private void SetVisibleAnswerQuestionsHolder(bool isVisible_)
	{
		_answerQuestionsHolder.SetActive(isVisible_);
	}

	private void SetVisibleSubmitButton(bool isVisible_)
	{
		_btnSubmit.gameObject.SetActive(isVisible_);
	}

	private void SetVisibleNextQuestionButton(bool isVisible_)
	{
		_btnNextQuestion.gameObject.SetActive(isVisible_);
	}
}
