/*
 * Payout calculator screen with two states: a prepare panel with a start button, and a calculator
 * panel of five payout tags, each paired with a minus button. Tapping a tag adds one to that bet
 * type's count, and tapping its minus button removes one, never going below zero. After each
 * change the total is recomputed as the sum of payout rate times count over all bet types. The
 * counts live in _currentPayoutQuantityDict, which Awake fills with zeros, and ChangeState moves
 * between the panels, optionally recording the previous state as a page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CalculatorManager : BaseManager
{
    public enum CalculatorState
    {
        PrepareGame,
        Calculator
    }

    /// <summary>
    /// Starts as PrepareGame, the enum's default value, so the first StateHandler call shows the
    /// prepare panel.
    /// </summary>
    private CalculatorState _state;

    [SerializeField]
    [Header("Scene GameObjects")]
    private List<Sprite> _payoutGuideImageList;
    [SerializeField]
    [Header("Prefab GameObjects")]
    private GameObject _payoutTagPrefab;
    [SerializeField] private GameObject _minusButtonPrefab;
    [Header("Prepare Game GameObjects")]
    [SerializeField] private GameObject _prepareGameHolder;
    [SerializeField] private Button _btnStartGame;
    [Header("Calculator GameObjects")]
    [SerializeField] private GameObject _calculatorHolder;
    [SerializeField] private RectTransform _payoutTagHolder;
    [SerializeField] private RectTransform _minusButtonHolder;
    [SerializeField] private Text _txtTotalAmount;
    [SerializeField] private Button _btnClearAllAnswer;

    /// <summary>
    /// Payout tag per bet type; filled once by SetupPayoutTags and read whenever a count label must
    /// change.
    /// </summary>
    private Dictionary<BetType, PayoutTag> _currentPayoutTierDict = new Dictionary<BetType, PayoutTag>();
    private Dictionary<BetType, Button> _currentMinusButtonDict = new Dictionary<BetType, Button>();
    /// <summary>
    /// Count the player has entered per bet type; CalculateTotalAmount looks up every key in
    /// BetDataDict, so each key needs an entry there.
    /// </summary>
    private Dictionary<BetType, int> _currentPayoutQuantityDict = new Dictionary<BetType, int>();

    protected override void Awake()
    {
        base.Awake();
        ResetPayoutQuantityPlayerAnswerDict();
    }

    protected override void Start()
    {
        base.Start();
        StateHandler();
    }

    /// <summary>
    /// A pageID_ equal to the current state means this manager has no earlier page of its own, so
    /// navigation leaves it. Any other ID is a state that ChangeState recorded, and it is restored
    /// with keepNavigationHistory_ false so going back records no new page.
    /// </summary>
    protected override void BackToPreviousPageHandler(int pageID_)
    {
        base.BackToPreviousPageHandler(pageID_);
        if (pageID_ == (int)_state)
        {
            BackToPreviousPage();
        }
        else
        {
            ChangeState((CalculatorState)pageID_, false);
        }
    }

    protected override void SetupEventListeners()
    {
        base.SetupEventListeners();
        _btnStartGame.onClick.AddListener(OnStartGame);
        _btnClearAllAnswer.onClick.AddListener(OnClearAllAnswer);
    }

    protected override void CleanEventListeners()
    {
        base.CleanEventListeners();
        _btnStartGame.onClick.RemoveAllListeners();
        _btnClearAllAnswer.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Both panels start hidden, and StateHandler shows the one for the current state.
    /// SetupPayoutTags and SetupMinusButtons use Dictionary.Add, so running this a second time
    /// would throw on duplicate keys.
    /// </summary>
    protected override void InitializeViews()
    {
        base.InitializeViews();
        SetVisiblePrepareGameHolder(false);
        SetVisibleCalculatorHolder(false);
        SetupPayoutTags();
        SetupMinusButtons();
    }

    /// <summary>
    /// The old panel is hidden before _state changes, because OldStateHandler switches on _state.
    /// With keepNavigationHistory_, the old state's ID is passed to GoToNextPage first; for
    /// example, OnStartGame moves from PrepareGame to Calculator and passes 0. Requesting the
    /// current state only logs a warning.
    /// </summary>
    public void ChangeState(CalculatorState newState_, bool keepNavigationHistory_ = false)
    {
        if (_state != newState_)
        {
            OldStateHandler();
            if (keepNavigationHistory_)
            {
                GoToNextPage((int)_state);
            }
            _state = newState_;
            StateHandler();
        }
        else
        {
            GameController.Instance.LogWarning("Change CalculatorState failed, changing to same state.");
        }
    }

    private void OldStateHandler()
    {
        switch (_state)
        {
            case CalculatorState.PrepareGame:
                SetVisiblePrepareGameHolder(false);
                break;
            case CalculatorState.Calculator:
                SetVisibleCalculatorHolder(false);
                break;
        }
    }

    private void StateHandler()
    {
        switch (_state)
        {
            case CalculatorState.PrepareGame:
                SetVisiblePrepareGameHolder(true);
                break;
            // Entering the calculator refreshes every tag, so labels that CreatePayoutTag left
            // blank show the current counts, such as 0.
            case CalculatorState.Calculator:
                SetVisibleCalculatorHolder(true);
                UpdateQuestionPayoutTags();
                break;
        }
    }

    /// <summary>
    /// Sets each of the five bet types to 0, adding the key if it is absent. This lets it serve
    /// both for the first fill in Awake and for clearing later, without duplicate-key errors.
    /// </summary>
    private void ResetPayoutQuantityPlayerAnswerDict()
    {
        if (!_currentPayoutQuantityDict.ContainsKey(BetType.Straight))
        {
            _currentPayoutQuantityDict.Add(BetType.Straight, 0);
        }
        else
        {
            _currentPayoutQuantityDict[BetType.Straight] = 0;
        }

        if (!_currentPayoutQuantityDict.ContainsKey(BetType.Split))
        {
            _currentPayoutQuantityDict.Add(BetType.Split, 0);
        }
        else
        {
            _currentPayoutQuantityDict[BetType.Split] = 0;
        }

        if (!_currentPayoutQuantityDict.ContainsKey(BetType.Corner))
        {
            _currentPayoutQuantityDict.Add(BetType.Corner, 0);
        }
        else
        {
            _currentPayoutQuantityDict[BetType.Corner] = 0;
        }

        if (!_currentPayoutQuantityDict.ContainsKey(BetType.Street))
        {
            _currentPayoutQuantityDict.Add(BetType.Street, 0);
        }
        else
        {
            _currentPayoutQuantityDict[BetType.Street] = 0;
        }

        if (!_currentPayoutQuantityDict.ContainsKey(BetType.Line))
        {
            _currentPayoutQuantityDict.Add(BetType.Line, 0);
        }
        else
        {
            _currentPayoutQuantityDict[BetType.Line] = 0;
        }
    }

    /// <summary>
    /// Tags are built in the order straight, split, street, corner, line, and guide sprites are
    /// taken by index 0 to 4 in that same order. _payoutGuideImageList therefore needs at least
    /// five sprites arranged to match. Each bet type must exist in BetDataDict or the lookup
    /// throws.
    /// </summary>
    private void SetupPayoutTags()
    {
        // Create straight
        var data = GameController.Instance.DataManager.BetDataDict[BetType.Straight];
        string payoutText = StringLibraryManager.Instance.GetLocalization("payoutTier_straight");
        Sprite guideSprite = _payoutGuideImageList[0];
        _currentPayoutTierDict.Add(data.betType, CreatePayoutTag(data.betType, payoutText, data.payoutRate, guideSprite));

        // Create split
        data = GameController.Instance.DataManager.BetDataDict[BetType.Split];
        payoutText = StringLibraryManager.Instance.GetLocalization("payoutTier_split");
        guideSprite = _payoutGuideImageList[1];
        _currentPayoutTierDict.Add(data.betType, CreatePayoutTag(data.betType, payoutText, data.payoutRate, guideSprite));

        // Create street
        data = GameController.Instance.DataManager.BetDataDict[BetType.Street];
        payoutText = StringLibraryManager.Instance.GetLocalization("payoutTier_street");
        guideSprite = _payoutGuideImageList[2];
        _currentPayoutTierDict.Add(data.betType, CreatePayoutTag(data.betType, payoutText, data.payoutRate, guideSprite));

        // Create corner
        data = GameController.Instance.DataManager.BetDataDict[BetType.Corner];
        payoutText = StringLibraryManager.Instance.GetLocalization("payoutTier_corner");
        guideSprite = _payoutGuideImageList[3];
        _currentPayoutTierDict.Add(data.betType, CreatePayoutTag(data.betType, payoutText, data.payoutRate, guideSprite));

        // Create line
        data = GameController.Instance.DataManager.BetDataDict[BetType.Line];
        payoutText = StringLibraryManager.Instance.GetLocalization("payoutTier_line");
        guideSprite = _payoutGuideImageList[4];
        _currentPayoutTierDict.Add(data.betType, CreatePayoutTag(data.betType, payoutText, data.payoutRate, guideSprite));
    }

    /// <summary>
    /// Parenting with worldPositionStays false keeps the prefab's local layout inside the holder.
    /// Setting IsInteractable uses the tag's Button, which PayoutTag fetches in Awake; Unity runs
    /// Awake during Instantiate when the prefab is active. A payout rate of 17 shows as "1:17", and
    /// the quantity label stays empty until the calculator state fills it.
    /// </summary>
    private PayoutTag CreatePayoutTag(BetType betType_, string payoutText_, float payoutRate_, Sprite guideSprite_)
    {
        var payoutTagObject = Instantiate(_payoutTagPrefab);
        var payoutTag = payoutTagObject.GetComponent<PayoutTag>();
        payoutTag.transform.SetParent(_payoutTagHolder, false);
        payoutTag.IsInteractable = true;
        payoutTag.name = string.Format("Payout Tag [{0}]", betType_);
        payoutTag.SetPayoutTierText(payoutText_);
        payoutTag.SetBetRateText("1:" + payoutRate_.ToString());
        payoutTag.SetQuantityText(string.Empty);
        payoutTag.SetGuideImage(guideSprite_);
        payoutTag.BetType = betType_;
        payoutTag.onPayoutOnClicked = OnPayoutTagClicked;

        return payoutTag;
    }

    /// <summary>
    /// Buttons are created in the same bet-type order as SetupPayoutTags, so the nth minus button
    /// lines up with the nth tag when both holders lay out their children in order.
    /// </summary>
    private void SetupMinusButtons()
    {
        Button btnMinus;
        BetType betType;

        betType = BetType.Straight;
        btnMinus = CreateMinusButton(betType);
        _currentMinusButtonDict.Add(betType, btnMinus);

        betType = BetType.Split;
        btnMinus = CreateMinusButton(betType);
        _currentMinusButtonDict.Add(betType, btnMinus);

        betType = BetType.Street;
        btnMinus = CreateMinusButton(betType);
        _currentMinusButtonDict.Add(betType, btnMinus);

        betType = BetType.Corner;
        btnMinus = CreateMinusButton(betType);
        _currentMinusButtonDict.Add(betType, btnMinus);

        betType = BetType.Line;
        btnMinus = CreateMinusButton(betType);
        _currentMinusButtonDict.Add(betType, btnMinus);
    }

    private Button CreateMinusButton(BetType payoutTier_)
    {
        var btnMinusObject = Instantiate(_minusButtonPrefab);
        var btnMinus = btnMinusObject.GetComponent<Button>();
        btnMinus.transform.SetParent(_minusButtonHolder, false);
        AddMinusButtonEventListener(btnMinus, payoutTier_);
        return btnMinus;
    }

    /// <summary>
    /// The lambda captures payoutTier_, which is a separate parameter for each call, so each button
    /// decrements its own bet type.
    /// </summary>
    private void AddMinusButtonEventListener(Button button_, BetType payoutTier_)
    {
        button_.onClick.AddListener(() => { OnMinusPayoutTagQuantity(payoutTier_); });
    }

    /// <summary>
    /// Update all payout tag quantity texts.
    /// </summary>
    private void UpdateQuestionPayoutTags()
    {
        foreach (var payoutTierKVP in _currentPayoutTierDict)
        {
            // A tag whose bet type has no count entry shows 0.
            string quantity = "0";
            if (_currentPayoutQuantityDict.ContainsKey(payoutTierKVP.Key))
            {
                quantity = _currentPayoutQuantityDict[payoutTierKVP.Key].ToString();
            }
            payoutTierKVP.Value.SetQuantityText(quantity);
        }
    }

    /// <summary>
    /// Adds value_, which the handlers pass as +1 or -1, then clamps at zero: a count of 0 with -1
    /// becomes -1 and is reset to 0. An unknown bet type changes no count, but the total is still
    /// recomputed.
    /// </summary>
    private void AddMinusPayoutQuantity(BetType payoutTier_, int value_)
    {
        if (_currentPayoutQuantityDict.ContainsKey(payoutTier_))
        {
            _currentPayoutQuantityDict[payoutTier_] += value_;
            if (_currentPayoutQuantityDict[payoutTier_] < 0)
            {
                _currentPayoutQuantityDict[payoutTier_] = 0;
            }
            _currentPayoutTierDict[payoutTier_].SetQuantityText(_currentPayoutQuantityDict[payoutTier_].ToString());
        }
        CalculateTotalAmount();
    }

    /// <summary>
    /// Sums payout rate times count over every entry. For example, 2 taps on a rate-17 tag and 1 on
    /// a rate-8 tag give 34 + 8 = 42. Float formatting is used, so non-integer rates show decimals.
    /// </summary>
    private void CalculateTotalAmount()
    {
        float total = 0;
        foreach (var payoutQuantityKVP in _currentPayoutQuantityDict)
        {
            total += GameController.Instance.DataManager.BetDataDict[payoutQuantityKVP.Key].payoutRate * payoutQuantityKVP.Value;
        }
        SetTotalAmountText(total.ToString());
    }

    private void OnStartGame()
    {
        ChangeState(CalculatorState.Calculator, true);
        GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
    }

    private void OnPayoutTagClicked(BetType payoutTier_)
    {
        AddMinusPayoutQuantity(payoutTier_, 1);
        GameController.Instance.PlaySFX(SoundName.SFX_TICK);
    }

    private void OnMinusPayoutTagQuantity(BetType payoutTier_)
    {
        AddMinusPayoutQuantity(payoutTier_, -1);
        GameController.Instance.PlaySFX(SoundName.SFX_SOFT_BUTTON_CLICK);
    }

    /// <summary>
    /// Writes "0" directly instead of calling CalculateTotalAmount, since all counts are about to
    /// be zeroed; UpdateQuestionPayoutTags then shows 0 on every tag.
    /// </summary>
    private void OnClearAllAnswer()
    {
        SetTotalAmountText("0");
        ResetPayoutQuantityPlayerAnswerDict();
        UpdateQuestionPayoutTags();
        GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
    }

    private void SetTotalAmountText(string message_)
    {
        _txtTotalAmount.text = message_;
    }

    /// <summary>
    /// Blanks every quantity label, unlike UpdateQuestionPayoutTags, which writes the counts.
    /// </summary>
    private void ClearAllPayoutTagQuantityText()
    {
        foreach (var payoutTagKVP in _currentPayoutTierDict)
        {
            payoutTagKVP.Value.SetQuantityText(string.Empty);
        }
    }

    private void SetVisiblePrepareGameHolder(bool isVisible_)
    {
        _prepareGameHolder.SetActive(isVisible_);
    }

    private void SetVisibleCalculatorHolder(bool isVisible_)
    {
        _calculatorHolder.SetActive(isVisible_);
    }
}
