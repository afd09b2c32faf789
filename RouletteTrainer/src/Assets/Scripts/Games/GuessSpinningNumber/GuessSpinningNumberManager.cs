/*
 * Runs a roulette prediction drill in Unity that moves through the GuessSpinningNumberState steps:
 * pick a difficulty, pick a spin type and direction, press and release the wheel, guess numbers
 * under a countdown, then see the result. ChangeState hides the current step through
 * OldStateHandler and shows the next through StateHandler, and can push the old step onto the
 * navigation history. On pointer release the wheel and ball get DOTween rotations, and
 * CalculateResult fixes the winning number from the same spin type and random margin that drive
 * the ball tween. The countdown hands control to StopGuessNumbers, and the ball tween's completion
 * moves to ShowResult, which compares the result with the picked number tags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening;

public class GuessSpinningNumberManager : BaseManager {

    /// <summary>
    /// When isLockWheelSpin is true, pressing the wheel does not start the free spin in Update, and
    /// releasing it does not tween the wheel, so only the ball moves.
    /// </summary>
    [Header("Configs")]
    public bool isLockWheelSpin;
    /// <summary>
    /// When isLockBall is true, the ball is reset to zero rotation on press and drag events are
    /// ignored; when false, the ball follows the pointer before launch.
    /// </summary>
    public bool isLockBall = true;

    #region enum
    /// <summary>
    /// The numeric values double as page IDs for the navigation history; the three states marked
    /// Disabled are never pushed to that history because GoToNextPage drops them.
    /// </summary>
    public enum GuessSpinningNumberState {
        SelectDifficulty,
        SelectSpin,
        SpinSimulation,
        StartGuessNumbers, //Disabled
        StopGuessNumbers, //Disabled
        ShowResult //Disabled
    }

    public enum GuessSpinningNumberDifficulty {
        Easy,
        Medium,
        Hard,
        Guru
    }

    /// <summary>
    /// The order matters: OnRouletteWheelStartSpin resolves Random by drawing from index 1 upward,
    /// so Random must stay first.
    /// </summary>
    public enum GuessSpinningNumberSpinType {
        Random,
        FullQuarters,
        ThreeQuarters,
        HalfQuarters,
        OneQuarters
    }
    #endregion

    /// <summary>
    /// Starts as SelectDifficulty, the enum default, which is the state Start shows first.
    /// </summary>
    private GuessSpinningNumberState _state;
    private GuessSpinningNumberDifficulty _difficulty;
    /// <summary>
    /// The player's selection, which may be Random; _currentSpinType holds the concrete type
    /// actually used for a spin.
    /// </summary>
    private GuessSpinningNumberSpinType _spinType = GuessSpinningNumberSpinType.OneQuarters;
    /// <summary>
    /// Busy flag for the wheel: set on press and when the wheel tween starts, cleared when it
    /// completes. While set, a new press is ignored.
    /// </summary>
    private bool _isRouletteWheelSpinning;
    /// <summary>
    /// Busy flag for the ball, set by the ball tween's OnStart and cleared on completion; it blocks
    /// new presses, releases and drags.
    /// </summary>
    private bool _isRouletteBallSpinning;
    /// <summary>
    /// Fixed at release time by CalculateResult, before the ball finishes moving, and read by
    /// ShowResultHandler.
    /// </summary>
    private int _currentResultNumber;
    private bool _spinWheelDirectionClockwise = true;
    private bool _spinBallDirectionClockwise = true;
    private bool _isWin;
    private float _countDownTimer;
    private int _playTimeupSFXCounter;
    /// <summary>
    /// Drives the manual per-frame rotation in Update while the pointer is held; this is separate
    /// from _isRouletteWheelSpinning, which also covers the tween after release.
    /// </summary>
    private bool _isSpinningRouletteWheel;
    /// <summary>
    /// Random is replaced by a concrete type on each press, so the angle, round-count and pitch
    /// lookups always receive a non-random value here.
    /// </summary>
    private GuessSpinningNumberSpinType _currentSpinType = GuessSpinningNumberSpinType.OneQuarters;
    /// <summary>
    /// Both durations are set in InitializeViews as the guessing time plus an extra amount.
    /// </summary>
    private float _currentWheelSpinningDuration;
    private float _currentBallSpinningDuration;
    /// <summary>
    /// Full height of the numbers picker, read before it is first hidden, because hiding sets its
    /// height offset to the negative of this value.
    /// </summary>
    private float _currentNumbersPickerHeight;

    #region Scene GameObject
    [Header("Scene GameObjects")]

    [SerializeField]
    private Canvas _canvas;

    [SerializeField]
    private RectTransform _spinSimulator;

    [SerializeField]
    private RectTransform _rectTransformMaximizeSpinSimulator;

    [SerializeField]
    private RectTransform _rectTransformMinimizeSpinSimulator;

    [SerializeField]
    private AspectRatioFitter _spinSimulatorAspectRatioFitter;

    [SerializeField]
    private RectTransform _rectTransformSpinWheel;

    [SerializeField]
    private RectTransform _rectTransformSpinBall;

    [SerializeField]
    private RectTransform _refRectTransformSpinBall;

    [SerializeField]
    private AnimationCurve _spinWheelEasingAnimation;

    [SerializeField]
    private AnimationCurve _spinBallEasingAnimation;

    [SerializeField]
    private NumbersPickerController _numbersPickerController;

    #endregion

    #region Status GameObject
    [Header("Status GameObjects")]

    [SerializeField]
    private GameObject _statusHolder;

    [SerializeField]
    private Image _imgDifficultyStatus;

    [SerializeField]
    private Text _txtDifficultyStatusTitle;

    [SerializeField]
    private Text _txtDifficultyStatusValue;

    [SerializeField]
    private Image _imgSpinStatus;

    [SerializeField]
    private Text _txtSpinStatusTitle;

    [SerializeField]
    private Text _txtSpinStatusValue;

    [SerializeField]
    private Color _bgStatusNormalColor;

    [SerializeField]
    private Color _txtStatusNormalColor;

    [SerializeField]
    private Color _bgStatusHighlightColor;

    [SerializeField]
    private Color _txtStatusHighlightColor;

    #endregion

    #region Difficulty Selection GameObject
    [Header("Difficulty Selection GameObjects")]

    [SerializeField]
    private GameObject _difficultySelectionHolder;

    [SerializeField]
    private ToggleGroup _toggleGroupDifficulty;

    [SerializeField]
    private Toggle[] _toggleDifficultyList;

    [SerializeField]
    private Button _btnProceedDifficultySelection;

    #endregion

    #region Spin Type Selection GameObject
    [Header("Spin Type Selection GameObjects")]

    [SerializeField]
    private GameObject _spinTypeSelectionHolder;

    [SerializeField]
    private ToggleGroup _toggleGroupSpinType;

    [SerializeField]
    private Toggle[] _toggleSpinTypeList;

    [SerializeField]
    private Button _btnProceedSpinTypeSelection;

    [SerializeField]
    private Toggle _toggleSpinDirection;

    [SerializeField]
    private Image _imgSpinDirectionIndicator;

    [SerializeField]
    private Text _txtSpinDirectionRandomIndicator;

    #endregion

    #region Spin Simulation GameObject
    [Header("Spin Simulation GameObjects")]

    [SerializeField]
    private GameObject _spinSimulationHolder;

    [SerializeField]
    private Text _txtSpinDirection;

    #endregion

    #region Guess Numbers GameObject
    [Header("Guess Numbers GameObjects")]

    [SerializeField]
    private CanvasGroup _canvasGroupCountDownTimer;

    [SerializeField]
    private Text _txtCountDownTimer;

    [SerializeField]
    private GameObject _guessNumbersHolder;

    [SerializeField]
    private NumbersTagController _numbersTagController;

    [SerializeField]
    private CanvasGroup _canvasGroupNumbersTag;

    [SerializeField]
    private CanvasGroup _canvasGroupBtnReplay;

    [SerializeField]
    private CanvasGroup _canvasGroupBtnRepickOptions;

    [SerializeField]
    private Button _btnReplay;

    [SerializeField]
    private Button _btnRepickOptions;

    [SerializeField]
    private Text _txtResult;

    [SerializeField]
    private ParticleSystem _psWinningEffect;

    #endregion

    #region lifecycle
    /// <summary>
    /// StateHandler is called directly, not through ChangeState, because _state already holds the
    /// starting step and ChangeState refuses a change to the same state.
    /// </summary>
    protected override void Start() {
        base.Start();

        StateHandler();
    }

    /// <summary>
    /// While the pointer is held on an unlocked wheel, it spins at a constant speed; scaling by
    /// smoothDeltaTime keeps the speed in degrees per second regardless of frame rate.
    /// </summary>
    protected override void Update() {
        base.Update();

        if (_isSpinningRouletteWheel) {
            // Rotating about Vector3.back turns the wheel clockwise on screen, and Vector3.forward
            // turns it anticlockwise.
            _rectTransformSpinWheel.Rotate(_spinWheelDirectionClockwise ? Vector3.back : Vector3.forward, Time.smoothDeltaTime * ConfigManager.WHEEL_SPIN_SPEED);
        }
    }
    #endregion

    #region navigation
    /// <summary>
    /// If the requested page is the current state, the base class handles going back; otherwise it
    /// jumps to that state without pushing history, so going back does not add new entries.
    /// </summary>
    protected override void BackToPreviousPageHandler(int pageID_) {
        base.BackToPreviousPageHandler(pageID_);

        if (pageID_ == (int)_state) {
            BackToPreviousPage();
        } else {
            ChangeState((GuessSpinningNumberState)pageID_);
        }
    }
    #endregion

    #region Event Listeners
    /// <summary>
    /// Pointer down on the wheel starts its free spin, pointer up launches the wheel and ball
    /// tweens and computes the result, and drag moves the ball before launch.
    /// </summary>
    protected override void SetupEventListeners() {
        base.SetupEventListeners();

        foreach(Toggle toggle in _toggleDifficultyList) {
            toggle.onValueChanged.AddListener(OnDifficultyChanged);
        }
        _btnProceedDifficultySelection.onClick.AddListener(OnProceedDifficultySelection);

        foreach(Toggle toggle in _toggleSpinTypeList) {
            toggle.onValueChanged.AddListener(OnSpinTypeChanged);
        }
        _btnProceedSpinTypeSelection.onClick.AddListener(OnProceedSpinTypeSelection);

        _toggleSpinDirection.onValueChanged.AddListener(OnSpinDirectionChanged);

        // The EventTrigger is added at runtime, so the wheel object needs a raycast-target graphic
        // to receive pointer events.
        EventTrigger eventTrigger = _rectTransformSpinWheel.gameObject.AddComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener(OnRouletteWheelStartSpin);
        eventTrigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback.AddListener(OnRouletteBallStartSpin);
        eventTrigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Drag;
        entry.callback.AddListener(OnRouletteBallMove);
        eventTrigger.triggers.Add(entry);

        // Callbacks from the picker and tag controllers are plain delegate assignments, so each
        // one replaces any earlier handler instead of adding to it.
        _numbersTagController.onNumberResetCallback = OnNumberRemoved;
        _numbersPickerController.onNumberPickedCallback = OnNumberPicked;
        _btnReplay.onClick.AddListener(OnReplay);
        _btnRepickOptions.onClick.AddListener(OnRepickOptions);
    }

    /// <summary>
    /// Only the UnityEvent listeners are removed here; the delegate fields and the wheel's
    /// EventTrigger entries stay as set up.
    /// </summary>
    protected override void CleanEventListeners() {
        base.CleanEventListeners();

        foreach (Toggle toggle in _toggleDifficultyList) {
            toggle.onValueChanged.RemoveAllListeners();
        }
        _btnProceedDifficultySelection.onClick.RemoveAllListeners();

        foreach (Toggle toggle in _toggleSpinTypeList) {
            toggle.onValueChanged.RemoveAllListeners();
        }
        _btnProceedSpinTypeSelection.onClick.RemoveAllListeners();

        _toggleSpinDirection.onValueChanged.RemoveAllListeners();
        _btnReplay.onClick.RemoveAllListeners();
        _btnRepickOptions.onClick.RemoveAllListeners();
    }
    #endregion

    #region View handler
    /// <summary>
    /// Puts every panel into its hidden or default form without animation, so the first
    /// StateHandler call starts from a known layout.
    /// </summary>
    protected override void InitializeViews() {
        base.InitializeViews();

        // The height must be captured before SetVisibleNumbersPicker(false) below, which shrinks
        // the picker using this value.
        _currentNumbersPickerHeight = _numbersPickerController.RectTransform.rect.height;

        SetSpinDirectionToggleText(StringLibraryManager.Instance.GetLocalization(_spinBallDirectionClockwise ? "predictNumber_spin_direction_clockwise" : "predictNumber_spin_direction_anticlockwise"));

        UpdateDifficultySelectionStatusView();
        UpdateSpinSelectionStatusView();

        SetVisibleSpinSimulator(false);
        SetVisibleNumbersPicker(false, false);

        SetVisibleDifficultySelectionHolder(false);
        SetVisibleSpinTypeSelectionHolder(false);
        SetVisibleSpinSimulationHolder(false);
        SetVisibleGuessNumbersHolder(false);
        SetVisibleReplayButton(false, false);
        SetVisibleRepickOptionsButton(false, false);
        SetVisibleResultText(false);
        SetVisibleCountDownTimer(false, false);
        SetVisibleNumbersTagHolder(false, false);

        _psWinningEffect.Stop();

        // The wheel is set to turn against the ball; OnSpinDirectionChanged keeps the same
        // opposite pairing when the toggle changes.
        _spinWheelDirectionClockwise = !_spinBallDirectionClockwise; //opposite of direction of the ball by default

        // Setting isOn to true can fire OnSpinDirectionChanged if the toggle was off, which sets
        // both directions and refreshes the label.
        _toggleSpinDirection.isOn = true; //reset spin direction toggle

        // The extra amounts are added to the guessing time, so the wheel and ball move through the
        // countdown and then beyond it by those amounts.
        _currentWheelSpinningDuration = ConfigManager.DURATION_TIME_FOR_GUESS_NUMBERS + ConfigManager.EXTRA_WHEEL_SPIN_DURATION;
        _currentBallSpinningDuration = ConfigManager.DURATION_TIME_FOR_GUESS_NUMBERS + ConfigManager.EXTRA_BALL_SPIN_DURATION;
    }
    #endregion

    #region page navigation
    /// <summary>
    /// Dropping StartGuessNumbers, StopGuessNumbers and ShowResult here means ChangeState with
    /// history enabled never records them, so back navigation only lands on the three selection and
    /// simulation steps.
    /// </summary>
    public override void GoToNextPage(int pageID_) {
        switch ((GuessSpinningNumberState)pageID_) {
            case GuessSpinningNumberState.StartGuessNumbers:
            case GuessSpinningNumberState.StopGuessNumbers:
            case GuessSpinningNumberState.ShowResult:
                //disable the state to keep navigation history
                return;
            default:
                base.GoToNextPage(pageID_);
                break;
        }
    }
    #endregion

    #region state handler
    /// <summary>
    /// A same-state request only logs a warning. Otherwise the current step is torn down, the old
    /// state is pushed as a page if requested, and then the new step is shown.
    /// </summary>
    public void ChangeState(GuessSpinningNumberState newState_, bool keepNavigationHistory_ = false) {
        if (_state != newState_) {
            // This must run before _state is overwritten, since it switches on the state being
            // left.
            OldStateHandler();

            // GoToNextPage receives the old state's number, so the history records where the
            // player came from, not where they are going.
            if (keepNavigationHistory_) {
                GoToNextPage((int)_state);
            }

            _state = newState_;

            StateHandler();
        } else {
            GameController.Instance.LogWarning("Change GuessSpinningNumberState failed, changing to same state.");
        }
    }

    /// <summary>
    /// StartGuessNumbers and StopGuessNumbers hide nothing when left, so their panels stay up into
    /// ShowResult, which hides them when it is left in turn.
    /// </summary>
    private void OldStateHandler() {
        switch (_state) {
            case GuessSpinningNumberState.SelectDifficulty:
                SetVisibleDifficultySelectionHolder(false);
                SetHighlightDifficultyStatus(false);
                break;
            case GuessSpinningNumberState.SelectSpin:
                SetVisibleSpinTypeSelectionHolder(false);
                SetHighlightSpinStatus(false);
                break;
            case GuessSpinningNumberState.SpinSimulation:
                SetVisibleStatusHolder(false);
                SetVisibleSpinSimulationHolder(false);
                SetVisibleSpinSimulator(false);
                break;
            case GuessSpinningNumberState.StartGuessNumbers:
                break;
            case GuessSpinningNumberState.StopGuessNumbers:
                break;
            case GuessSpinningNumberState.ShowResult:
                SetVisibleGuessNumbersHolder(false);
                SetVisibleSpinSimulator(false);
                SetVisibleReplayButton(false, false);
                SetVisibleRepickOptionsButton(false, false);
                SetVisibleResultText(false);
                SetVisibleNumbersTagHolder(false, false);
                break;
        }
    }

    /// <summary>
    /// SelectSpin refreshes the direction indicator, because the spin type or direction may have
    /// changed since it was last drawn.
    /// </summary>
    private void StateHandler() {
        switch (_state) {
            case GuessSpinningNumberState.SelectDifficulty:
                SetVisibleStatusHolder(true);
                SetVisibleDifficultySelectionHolder(true);
                SetHighlightDifficultyStatus(true);
                break;
            case GuessSpinningNumberState.SelectSpin:
                SetVisibleStatusHolder(true);
                SetVisibleSpinTypeSelectionHolder(true);
                SetHighlightSpinStatus(true);
                UpdateSpinDirectionIndicatorView();
                break;
            case GuessSpinningNumberState.SpinSimulation:
                SetVisibleSpinSimulator(true);
                SetVisibleStatusHolder(true);
                SetVisibleSpinSimulationHolder(true);
                break;
            case GuessSpinningNumberState.StartGuessNumbers:
                // The header back and home buttons stay hidden from the start of guessing until
                // ShowResult shows them again, so the player cannot leave during the countdown.
                headerController.SetVisibleBackButton(false);
                headerController.SetVisibleHomeButton(false);
                SetVisibleSpinSimulator(true);
                SetVisibleCountDownTimer(true);
                SetVisibleGuessNumbersHolder(true);
                SetVisibleNumbersPicker(true);
                SetVisibleNumbersTagHolder(true);
                StartGuessNumbersHandler();
                break;
            case GuessSpinningNumberState.StopGuessNumbers:
                SetVisibleCountDownTimer(false);
                SetVisibleSpinSimulator(true);
                SetVisibleNumbersPicker(false);
                StopGuessNumbersHandler();
                break;
            case GuessSpinningNumberState.ShowResult:
                headerController.SetVisibleBackButton(true);
                headerController.SetVisibleHomeButton(true);
                SetVisibleNumbersPicker(false);
                ShowResultHandler();
                break;
        }
    }
    #endregion

    #region utility
    /// <summary>
    /// Returns a random offset in sections that makes the landing spot vary around the chosen spin
    /// distance.
    /// </summary>
    private int GenerateMarginNumber() {
        int marginRange = ConfigManager.MARGIN_FACTOR;
        // The integer Range excludes its upper bound, so the + 1 makes the result symmetric: with
        // MARGIN_FACTOR 2 it is one of -2, -1, 0, 1 or 2.
        return UnityEngine.Random.Range(-marginRange, marginRange + 1);
    }

    /// <summary>
    /// Converts a spin type into a number of wheel sections by taking that fraction of the list and
    /// rounding to the nearest whole, with halves rounding down. For example, with 10 entries:
    /// OneQuarters gives ceil(2.5 - 0.5) = 2, HalfQuarters 5, ThreeQuarters ceil(7.5 - 0.5) = 7,
    /// FullQuarters 10.
    /// </summary>
    private int GetRouletteNumberIndexFromSpinType(GuessSpinningNumberSpinType spinType_) {
        switch (spinType_) {
            case GuessSpinningNumberSpinType.FullQuarters:
                return (int)Mathf.Ceil(ROULETTE_WHEEL_NUMBER_LIST.Count - 0.5f);
            case GuessSpinningNumberSpinType.ThreeQuarters:
                return (int)Mathf.Ceil((ROULETTE_WHEEL_NUMBER_LIST.Count * 0.75f) - 0.5f);
            case GuessSpinningNumberSpinType.HalfQuarters:
                return (int)Mathf.Ceil((ROULETTE_WHEEL_NUMBER_LIST.Count * 0.5f) - 0.5f);
            case GuessSpinningNumberSpinType.OneQuarters:
                return (int)Mathf.Ceil((ROULETTE_WHEEL_NUMBER_LIST.Count * 0.25f) - 0.5f);
        }

        // Random has no case and yields 0, but callers receive _currentSpinType, which is never
        // Random.
        return 0;
    }

    /// <summary>
    /// Adds the margin to a section count and wraps it with a modulo once the sum goes past the
    /// list length. For example, with 10 entries, 9 + 3 = 12 becomes 2, while 8 + 1 = 9 is returned
    /// unchanged.
    /// </summary>
    private int ApplyMargin(int rouletteNumberIndex_, int marginNumber_) {
        int numberIndex = rouletteNumberIndex_ + marginNumber_;

        if (numberIndex > ROULETTE_WHEEL_NUMBER_LIST.Count) {
            return numberIndex % ROULETTE_WHEEL_NUMBER_LIST.Count;
        }
        return numberIndex;
    }

    /// <summary>
    /// Adds one full spin to a negative angle so it is expressed as the equivalent positive angle;
    /// non-negative angles pass through unchanged.
    /// </summary>
    private float NormalizeAngle(float angle_) {
        return angle_ < 0 ? ConfigManager.FULL_SPIN_ANGLE + angle_ : angle_;
    }

    /// <summary>
    /// Maps an angle to a wheel section index: the absolute angle is shifted by a fixed offset,
    /// divided by the section size, truncated, and wrapped by the list length, so angles just under
    /// a full turn map back to index 0.
    /// </summary>
    private int GetRouletteNumberIndexByAngle(float angle_) {
        float currentAngle = Mathf.Abs(angle_);
        currentAngle += 4.864865f;
        return (int)(currentAngle / ConfigManager.ROULETTE_SECTION_ANGLE) % ROULETTE_WHEEL_NUMBER_LIST.Count;
    }

    /// <summary>
    /// Returns how far the ball must turn to line up with the start of the section its current
    /// angle falls in, so that whole-section targets land on section boundaries.
    /// </summary>
    private float GetSpinBallSnapOffsetAngle(float ballAngle_) {
        int nearestNumberIndex = GetRouletteNumberIndexByAngle(ballAngle_);
        float nearestNumberAngle = nearestNumberIndex * ConfigManager.ROULETTE_SECTION_ANGLE;

        float offsetAngle = nearestNumberAngle - ballAngle_;
        // When the wrapped index puts the nearest section on the far side of a full turn, the
        // difference would exceed one section, so the offset is taken to the full-turn mark
        // instead.
        if (Mathf.Abs(offsetAngle) > ConfigManager.ROULETTE_SECTION_ANGLE) {
            offsetAngle = ConfigManager.FULL_SPIN_ANGLE - ballAngle_;
        }

        return offsetAngle;
    }

    /// <summary>
    /// Index must lie in 0..Count-1; callers wrap with modulo first.
    /// </summary>
    private int GetRouletteNumberByIndex(int index_) {
        return ROULETTE_WHEEL_NUMBER_LIST[index_];
    }
    #endregion

    #region action
    /// <summary>
    /// Rotates the ball so it points toward the pointer. The screen point is converted into the
    /// reference rect's local space, and the signed angle between the reference's own position
    /// direction and the pointer direction becomes the ball's z rotation.
    /// </summary>
    private void UpdateRouletteBallPosition(Vector2 inputPosition_) {
        Vector2 position;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_refRectTransformSpinBall, inputPosition_, _canvas.worldCamera, out position);

        // DeltaAngle returns the shortest signed difference in the range -180 to 180, so the ball
        // never winds past half a turn from its reference direction.
        float angle = Mathf.DeltaAngle(Mathf.Atan2(_refRectTransformSpinBall.localPosition.y, _refRectTransformSpinBall.localPosition.x) * Mathf.Rad2Deg, Mathf.Atan2(position.y, position.x) * Mathf.Rad2Deg);

        _rectTransformSpinBall.eulerAngles = Vector3.forward * angle;
    }

    /// <summary>
    /// Used when the ball is locked, so every spin starts from the same ball angle.
    /// </summary>
    private void ResetRouletteBallPosition() {
        _rectTransformSpinBall.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Starts the wheel's release tween toward a section boundary, with one extra full round, so it
    /// settles aligned with a number.
    /// </summary>
    private void SpinRouletteWheel() {
        // Snapping to the current section's angle keeps the wheel's final angle a whole number of
        // sections, which CalculateResult relies on when it reads the wheel's index.
        int nearestNumberIndex = GetRouletteNumberIndexByAngle(_rectTransformSpinWheel.eulerAngles.z);
        float nearestNumberAngle = nearestNumberIndex * ConfigManager.ROULETTE_SECTION_ANGLE;

        float spinToAngle = nearestNumberAngle;
        float fullAngle = ConfigManager.FULL_SPIN_ANGLE;

        //maintain margin angle
        if (_spinWheelDirectionClockwise) {
            // Clockwise rotation runs along negative z, so the target is mirrored from the full
            // turn to reach the same section boundary from the other side.
            spinToAngle = ConfigManager.FULL_SPIN_ANGLE - spinToAngle;
        } else {
            spinToAngle = spinToAngle + fullAngle;
        }

        // One more full round is added for both directions, so the wheel always makes at least one
        // visible turn before stopping.
        float extraRound = fullAngle;
        spinToAngle += extraRound;

        Vector3 spinEuler = (_spinWheelDirectionClockwise ? Vector3.back : Vector3.forward) * spinToAngle;

        // FastBeyond360 lets DOTween rotate through more than one full turn to the given euler
        // angle instead of taking the shortest path.
        _rectTransformSpinWheel.DOLocalRotate(spinEuler, _currentWheelSpinningDuration, RotateMode.FastBeyond360)
            .SetEase(_spinWheelEasingAnimation)
            .OnStart(OnRouletteWheelStartSpinning)
            .OnComplete(OnRouletteWheelSpinned);

        // The loop sound is given 90 percent of the tween duration, so it ends before the slowed
        // wheel stops.
        GameController.Instance.PlaySFXLoop(SoundName.SFX_WHEEL_SPINNING, _currentWheelSpinningDuration * 0.9f);
    }

    /// <summary>
    /// Moves the ball by a relative rotation: a number of whole rounds chosen by spin type, plus
    /// the spin-type section count and margin, adjusted by the snap offset so it ends on a section
    /// boundary.
    /// </summary>
    private void SpinRouletteBall(int marginNumber_) {
        int spinToNumberIndex = GetRouletteNumberIndexFromSpinType(_currentSpinType);
        spinToNumberIndex = ApplyMargin(spinToNumberIndex, marginNumber_);

        // For example, with 10 sections of 36 degrees, OneQuarters gives index 2, and a margin of
        // +1 makes it 3, so the target is 108 degrees past the start.
        float spinToNumberAngle = spinToNumberIndex * ConfigManager.ROULETTE_SECTION_ANGLE;

        // Five to eight full rounds, depending on spin type, so longer spin types also travel
        // further overall.
        float totalAngle = GetNumberOfSpinRoundBySpinType(_currentSpinType) * ConfigManager.FULL_SPIN_ANGLE;

        // The offset is measured from the ball's angle before the tween, so the ball's end angle
        // is aligned to a section rather than to wherever the player dragged it.
        float snapOffsetAngle = GetSpinBallSnapOffsetAngle(_rectTransformSpinBall.eulerAngles.z);

        float spinBallAngle = spinToNumberAngle + totalAngle;

        // Subtracting the offset for clockwise and adding it for anticlockwise applies the same
        // correction once the direction vector flips the sign of the whole angle.
        if (_spinBallDirectionClockwise) {
            spinBallAngle -= snapOffsetAngle;
        } else {
            spinBallAngle += snapOffsetAngle;
        }

        Vector3 spinEuler = (_spinBallDirectionClockwise ? Vector3.back : Vector3.forward) * spinBallAngle;

        // LocalAxisAdd adds spinEuler to the current rotation, so the ball turns by this amount
        // from wherever it now points.
        _rectTransformSpinBall.DORotate(spinEuler, _currentBallSpinningDuration, RotateMode.LocalAxisAdd)
            .SetEase(_spinBallEasingAnimation)
            .OnStart(OnRouletteBallStartSpinning)
            .OnComplete(OnRouletteBallSpinned);

        float soundPitch = GetBallSpinPitchBySpinType(_currentSpinType);
        // The pitch starts from the spin-type value and is also passed lowered by 0.2, together
        // with the fade arguments, for the length of the ball's spin.
        GameController.Instance.PlaySFXFade(SoundName.SFX_BALL_SPINNING, _currentBallSpinningDuration, 1f, 0.1f, soundPitch, soundPitch - 0.2f);
    }

    /// <summary>
    /// More rounds for longer spin types; the fallback of 1 only applies to Random, which callers
    /// never pass here.
    /// </summary>
    private int GetNumberOfSpinRoundBySpinType(GuessSpinningNumberSpinType spinType_) {
        switch (spinType_) {
            case GuessSpinningNumberSpinType.OneQuarters:
                return 5;
            case GuessSpinningNumberSpinType.HalfQuarters:
                return 6;
            case GuessSpinningNumberSpinType.ThreeQuarters:
                return 7;
            case GuessSpinningNumberSpinType.FullQuarters:
                return 8;
        }
        return 1;
    }

    /// <summary>
    /// A higher pitch for longer spin types, from 0.7 for a quarter up to 1.0 for a full turn.
    /// </summary>
    private float GetBallSpinPitchBySpinType(GuessSpinningNumberSpinType spinType_) {
        switch (spinType_) {
            case GuessSpinningNumberSpinType.OneQuarters:
                return 0.7f;
            case GuessSpinningNumberSpinType.HalfQuarters:
                return 0.8f;
            case GuessSpinningNumberSpinType.ThreeQuarters:
                return 0.9f;
            case GuessSpinningNumberSpinType.FullQuarters:
                return 1.0f;
        }
        return 1.0f;
    }

    /// <summary>
    /// Calculate result based on angle of both roulette wheel & roulette ball
    /// </summary>
    private int CalculateResult(int marginNumber_) {
        // Indices come from the current wheel and ball angles, and the ball's travel is recomputed
        // from the same spin type and margin that SpinRouletteBall uses, so the predicted number
        // matches the ball's planned path.
        int nearestWheelNumberIndex = GetRouletteNumberIndexByAngle(_rectTransformSpinWheel.eulerAngles.z);
        int nearestBallNumberIndex = GetRouletteNumberIndexByAngle(_rectTransformSpinBall.eulerAngles.z);
        int spinNumberIndex = GetRouletteNumberIndexFromSpinType(_currentSpinType);
        spinNumberIndex = ApplyMargin(spinNumberIndex, marginNumber_);
        int ballLandingNumberIndex = 0;
        // C# % keeps the sign of the dividend, hence the correction. For example, with 10 entries,
        // ball index 3 moving clockwise by 5 gives -2, which becomes 8.
        if (_spinBallDirectionClockwise) {
            ballLandingNumberIndex = (nearestBallNumberIndex - spinNumberIndex) % ROULETTE_WHEEL_NUMBER_LIST.Count;
            if (ballLandingNumberIndex < 0) {
                ballLandingNumberIndex += ROULETTE_WHEEL_NUMBER_LIST.Count;
            }
        } else {
            ballLandingNumberIndex = (nearestBallNumberIndex + spinNumberIndex) % ROULETTE_WHEEL_NUMBER_LIST.Count;
        }

        // The result is taken relative to the wheel, since the number under the ball depends on
        // the wheel's rotation. Continuing the example, landing index 8 with wheel index 4 gives
        // index 4; wheel index 9 would give -1, corrected to 9.
        int resultNumberIndex = (ballLandingNumberIndex - nearestWheelNumberIndex) % ROULETTE_WHEEL_NUMBER_LIST.Count;
        if (resultNumberIndex < 0) {
            resultNumberIndex += ROULETTE_WHEEL_NUMBER_LIST.Count;
        }

        return GetRouletteNumberByIndex(resultNumberIndex);
    }

    /// <summary>
    /// Reparents the simulator into the large holder, keeping its world position, then tweens its
    /// anchored position and size delta to zero so it settles into the new parent's rect over the
    /// configured duration.
    /// </summary>
    private void MaximizeSpinSimulator() {
        _spinSimulator.SetParent(_rectTransformMaximizeSpinSimulator, true);

        DOTween.To(() => {
            return _spinSimulator.anchoredPosition;
        }, x => {
            _spinSimulator.anchoredPosition = x;
        }, Vector2.zero, ConfigManager.SPIN_SIMULATOR_MINIMIZE_MAXIMIZE_DURATION);

        DOTween.To(() => {
            return _spinSimulator.sizeDelta;
        }, x => {
            _spinSimulator.sizeDelta = x;
        }, Vector2.zero, ConfigManager.SPIN_SIMULATOR_MINIMIZE_MAXIMIZE_DURATION);
    }

    /// <summary>
    /// The reverse of MaximizeSpinSimulator: the same two tweens, run in the small holder, shrink
    /// the simulator during guessing.
    /// </summary>
    private void MinimizeSpinSimulator() {
        _spinSimulator.SetParent(_rectTransformMinimizeSpinSimulator, true);

        DOTween.To(() => {
            return _spinSimulator.anchoredPosition;
        }, x => {
            _spinSimulator.anchoredPosition = x;
        }, Vector2.zero, ConfigManager.SPIN_SIMULATOR_MINIMIZE_MAXIMIZE_DURATION);

        DOTween.To(() => {
            return _spinSimulator.sizeDelta;
        }, x => {
            _spinSimulator.sizeDelta = x;
        }, Vector2.zero, ConfigManager.SPIN_SIMULATOR_MINIMIZE_MAXIMIZE_DURATION);
    }

    /// <summary>
    /// Entry work for guessing: shrink the simulator, start the countdown, set up the tags for the
    /// difficulty, and make every picker number selectable again after the previous round.
    /// </summary>
    private void StartGuessNumbersHandler() {
        MinimizeSpinSimulator();
        StartCountDownGuessNumberTimer();
        SetupNumberTagsByDifficulty(_difficulty);

        _numbersPickerController.ResetAllNumbersStatus();
    }

    /// <summary>
    /// The number of guesses falls with difficulty: Easy 7, Medium 5, Hard 3, Guru 1. The full tag
    /// list is set up before the count is applied.
    /// </summary>
    private void SetupNumberTagsByDifficulty(GuessSpinningNumberDifficulty difficulty_) {
        int numberTagCount = 0;

        switch (difficulty_) {
            case GuessSpinningNumberDifficulty.Easy:
                numberTagCount = 7;
                break;
            case GuessSpinningNumberDifficulty.Medium:
                numberTagCount = 5;
                break;
            case GuessSpinningNumberDifficulty.Hard:
                numberTagCount = 3;
                break;
            case GuessSpinningNumberDifficulty.Guru:
                numberTagCount = 1;
                break;
        }

        _numbersTagController.SetupFullNumberTagList();
        _numbersTagController.SetupNumberTag(numberTagCount);
    }

    /// <summary>
    /// The first tick fires after one second, so the starting value stays visible for a full
    /// second.
    /// </summary>
    private void StartCountDownGuessNumberTimer() {
        _countDownTimer = ConfigManager.DURATION_TIME_FOR_GUESS_NUMBERS;
        SetCountDownTimerText(_countDownTimer.ToString());
        // InvokeRepeating finds the method by its string name, so renaming
        // CountDownGuessNumberTimer without updating this string and the CancelInvoke call would
        // silently stop the timer.
        InvokeRepeating("CountDownGuessNumberTimer", 1, 1f); // interval duration in second
    }

    /// <summary>
    /// Cancels the repeating tick and shows zero, so the display reads 0 even when guessing ends
    /// early.
    /// </summary>
    private void StopCountDownGuessNumberTimer() {
        CancelInvoke("CountDownGuessNumberTimer");
        _countDownTimer = 0;
        SetCountDownTimerText(_countDownTimer.ToString());
    }

    /// <summary>
    /// Runs once per second: it lowers the count, updates the text and plays a tick. It ends
    /// guessing at zero and plays a warning beep in the final TIME_FOR_WARN_GUESS seconds.
    /// </summary>
    private void CountDownGuessNumberTimer() {
        _countDownTimer -= 1;
        SetCountDownTimerText(_countDownTimer.ToString());
        GameController.Instance.PlaySFX(SoundName.SFX_TIMER_COUNTING);

        // Reaching zero moves to StopGuessNumbers, which calls StopCountDownGuessNumberTimer and
        // cancels this repeating call.
        if (_countDownTimer <= 0) {
            ChangeState(GuessSpinningNumberState.StopGuessNumbers, true);
        } else if (_countDownTimer <= ConfigManager.TIME_FOR_WARN_GUESS) {
            GameController.Instance.PlaySFX(SoundName.SFX_BEEP);
        }
    }

    /// <summary>
    /// Copies the picker's colours for the number onto a tag, and greys out the number in the
    /// picker only if a free tag accepted it, so the same number cannot be placed twice.
    /// </summary>
    private void SetNumberToNumberTag(int number_) {
        Color numberTextColor = _numbersPickerController.GetNumberTextColor(number_);
        Color numberBackgroundColor = _numbersPickerController.GetNumberBackgroundColor(number_);
        if (_numbersTagController.SetNumber(number_, numberTextColor, numberBackgroundColor)) {
            _numbersPickerController.SetNumberActiveStatus(number_, false);

            GameController.Instance.LogNormal("Picked number {0}", number_);
        } else {
            GameController.Instance.LogWarning("No more number tag available");
        }
    }

    /// <summary>
    /// Starts a short burst of time-up beeps, stops the countdown, enlarges the simulator so the
    /// ball can be watched, and locks the tags against further changes.
    /// </summary>
    private void StopGuessNumbersHandler() {
        _playTimeupSFXCounter = 0;
        // Cancelling first ensures that a burst still running from a previous round does not
        // double up with the new one.
        CancelInvoke("PlayTimeUpSFX");
        InvokeRepeating("PlayTimeUpSFX", 0, ConfigManager.INTERVAL_PLAY_TIMEUP_SFX);

        StopCountDownGuessNumberTimer();
        MaximizeSpinSimulator();

        _numbersTagController.IsInteractable = false;
    }

    /// <summary>
    /// Each call counts one beep. For example, with NUMBER_OF_PLAY_TIMEUP_SFX at 3, calls 1 to 3
    /// beep and call 4 cancels the repeat and resets the counter.
    /// </summary>
    private void PlayTimeUpSFX() {
        _playTimeupSFXCounter++;
        if (_playTimeupSFXCounter <= ConfigManager.NUMBER_OF_PLAY_TIMEUP_SFX) {
            GameController.Instance.PlaySFX(SoundName.SFX_BEEP);
        } else {
            CancelInvoke("PlayTimeUpSFX");
            _playTimeupSFXCounter = 0;
        }
    }


    /// <summary>
    /// Reached when the ball tween completes. It decides win or loss by whether the precomputed
    /// result is among the tagged numbers, highlights that number, and animates the result text.
    /// </summary>
    private void ShowResultHandler() {
        _isWin = _numbersTagController.IsNumberFound(_currentResultNumber);

        string resultMessage = _isWin ? StringLibraryManager.Instance.GetLocalization("predictNumber_result_win") : StringLibraryManager.Instance.GetLocalization("predictNumber_result_lose");

        HighlightNumberTagView(_currentResultNumber);
        SetVisibleResultText(true);
        _txtResult.text = resultMessage;
        _txtResult.color = _isWin ? Color.yellow : Color.red;
        // The text scales up from zero, and its alpha is reset to opaque at once, because the win
        // and lose callbacks fade it out afterwards.
        _txtResult.rectTransform.localScale = Vector3.zero;
        _txtResult.CrossFadeAlpha(1, 0, false);

        Tweener tweener = _txtResult.rectTransform.DOScale(1f, _isWin ? ConfigManager.SHOW_WIN_RESULT_TEXT_DURATION : ConfigManager.SHOW_LOSE_RESULT_TEXT_DURATION);

        // A win eases out after a one-second delay and fires the celebration as the scale starts;
        // a loss eases in and shows the buttons only after the scale completes.
        if (_isWin) {
            tweener.SetEase(Ease.OutQuint);
            tweener.SetDelay(1);
            tweener.OnStart(OnWinResultStart);
        } else {
            tweener.SetEase(Ease.InQuint);
            tweener.OnComplete(OnLoseResultCompleted);
        }
    }
    #endregion

    #region UI event
    /// <summary>
    /// Toggles fire for both off and on; only the toggle turning on is handled, so the selection is
    /// read once per change.
    /// </summary>
    public void OnDifficultyChanged(bool isOn_) {
        if (isOn_) {
            // Takes the first active toggle in the group. The toggle must carry a
            // GuessSpinningNumberDifficultyEnum component giving the difficulty.
            IEnumerator<Toggle> toggleE = _toggleGroupDifficulty.ActiveToggles().GetEnumerator();
            toggleE.MoveNext();

            _difficulty = toggleE.Current.GetComponent<GuessSpinningNumberDifficultyEnum>().value;

            UpdateDifficultySelectionStatusView();

            GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
        }
    }

    /// <summary>
    /// Passing true records SelectDifficulty in history, so back from SelectSpin returns here.
    /// </summary>
    public void OnProceedDifficultySelection() {
        GameController.Instance.PlaySFX(SoundName.SFX_SOFT_BUTTON_CLICK);
        ChangeState(GuessSpinningNumberState.SelectSpin, true);
    }

    /// <summary>
    /// Same pattern as OnDifficultyChanged, reading the value from a
    /// GuessSpinningNumberSpinTypeEnum component, and also redraws the direction indicator for the
    /// new type.
    /// </summary>
    public void OnSpinTypeChanged(bool isOn_) {
        if (isOn_) {
            IEnumerator<Toggle> toggleE = _toggleGroupSpinType.ActiveToggles().GetEnumerator();
            toggleE.MoveNext();

            _spinType = toggleE.Current.GetComponent<GuessSpinningNumberSpinTypeEnum>().value;

            UpdateSpinSelectionStatusView();

            GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);

            UpdateSpinDirectionIndicatorView();
        }
    }

    public void OnProceedSpinTypeSelection() {
        GameController.Instance.PlaySFX(SoundName.SFX_SOFT_BUTTON_CLICK);
        ChangeState(GuessSpinningNumberState.SpinSimulation, true);
    }

    /// <summary>
    /// The toggle sets the ball's direction, and the wheel always gets the opposite one.
    /// </summary>
    public void OnSpinDirectionChanged(bool isOn_) {
        if (isOn_) {
            SetSpinDirectionToggleText(StringLibraryManager.Instance.GetLocalization("predictNumber_spin_direction_clockwise"));
        } else {
            SetSpinDirectionToggleText(StringLibraryManager.Instance.GetLocalization("predictNumber_spin_direction_anticlockwise"));
        }

        _spinBallDirectionClockwise = isOn_;
        _spinWheelDirectionClockwise = !isOn_;

        GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);

        UpdateSpinDirectionIndicatorView();
    }

    /// <summary>
    /// Acts only in SpinSimulation with both the wheel and the ball idle. It fixes the concrete
    /// spin type for this spin, places the ball, and starts the free wheel spin if the wheel is
    /// unlocked.
    /// </summary>
    public void OnRouletteWheelStartSpin(BaseEventData evtData_) {
        if (_state == GuessSpinningNumberState.SpinSimulation && !_isRouletteWheelSpinning && !_isRouletteBallSpinning) {
            _currentSpinType = _spinType;
            if (_currentSpinType == GuessSpinningNumberSpinType.Random) {
                // The upper bound of Range is exclusive, so the result is 1..Length-1, which
                // covers every type except Random at index 0.
                _currentSpinType = (GuessSpinningNumberSpinType)UnityEngine.Random.Range(1, Enum.GetValues(typeof(GuessSpinningNumberSpinType)).Length); //first enum is random
                GameController.Instance.LogNormal("Random spin type: {0}", _currentSpinType);
            }

            // The cast to PointerEventData holds because this method is registered only for
            // PointerDown on the EventTrigger.
            if (!isLockBall) {
                //only update position when unlocked ball
                Vector2 pointerPosition = ((PointerEventData)evtData_).position;
                UpdateRouletteBallPosition(pointerPosition);
            } else {
                ResetRouletteBallPosition();
            }

            // With the wheel locked, neither flag is set, so a release later skips the wheel
            // tween, and _isRouletteWheelSpinning stays false.
            if (!isLockWheelSpin) {
                //only spin when unlocked wheel
                _isSpinningRouletteWheel = true;
                _isRouletteWheelSpinning = true;

                GameController.Instance.PlaySFXLoop(SoundName.SFX_WHEEL_SPINNING);
            }
        }
    }

    /// <summary>
    /// Launch on release: it stops the free spin, tweens the wheel, draws one margin, computes the
    /// result, tweens the ball, and moves to guessing. The order matters because CalculateResult
    /// and SpinRouletteBall must share the same margin.
    /// </summary>
    public void OnRouletteBallStartSpin(BaseEventData evtData_) {
        if (_state == GuessSpinningNumberState.SpinSimulation && !_isRouletteBallSpinning) {
            if (!isLockWheelSpin) {
                //only update result if not locking wheel spin
                _isSpinningRouletteWheel = false;
                SpinRouletteWheel();
            }

            // One margin per spin, passed to both calls below; drawing it twice would let the ball
            // land somewhere other than the computed result.
            int marginNumber = GenerateMarginNumber();

            // The result is logged as a warning, so it appears among warnings in the log.
            _currentResultNumber = CalculateResult(marginNumber);
            GameController.Instance.LogWarning("Spin result: {0}", _currentResultNumber);

            SpinRouletteBall(marginNumber);

            // Passing true records SpinSimulation in history; StartGuessNumbers itself is never
            // recorded.
            ChangeState(GuessSpinningNumberState.StartGuessNumbers, true);
        }
    }

    /// <summary>
    /// Dragging moves the ball only while it is unlocked and not yet spinning, and only in
    /// SpinSimulation.
    /// </summary>
    public void OnRouletteBallMove(BaseEventData evtData_) {
        if (_state == GuessSpinningNumberState.SpinSimulation && !isLockBall && !_isRouletteBallSpinning) {
            Vector2 pointerPosition = ((PointerEventData)evtData_).position;
            UpdateRouletteBallPosition(pointerPosition);
        }
    }

    /// <summary>
    /// Tween OnStart callback; it keeps the wheel marked busy after the press-time flag.
    /// </summary>
    private void OnRouletteWheelStartSpinning() {
        _isRouletteWheelSpinning = true;
    }

    /// <summary>
    /// Ends the wheel's busy state and stops the looping wheel sound at the end of the tween.
    /// </summary>
    private void OnRouletteWheelSpinned() {
        _isRouletteWheelSpinning = false;
        GameController.Instance.StopSFXLoop();
    }

    private void OnRouletteBallStartSpinning() {
        _isRouletteBallSpinning = true;
    }

    /// <summary>
    /// The ball tween's completion, not the countdown, is what reveals the result. No history is
    /// kept, so ShowResult does not become a back target.
    /// </summary>
    private void OnRouletteBallSpinned() {
        _isRouletteBallSpinning = false;
        GameController.Instance.StopSFXFade();

        ChangeState(GuessSpinningNumberState.ShowResult);
    }

    /// <summary>
    /// A tag was cleared, so its number becomes selectable again in the picker.
    /// </summary>
    private void OnNumberRemoved(int number_) {
        _numbersPickerController.SetNumberActiveStatus(number_, true);
        GameController.Instance.LogNormal("Removed number {0}", number_);

        GameController.Instance.PlaySFX(SoundName.SFX_SOFT_BUTTON_CLICK);
    }

    private void OnNumberPicked(int number_) {
        SetNumberToNumberTag(number_);

        GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
    }

    /// <summary>
    /// From ShowResult the history flag has no effect, because GoToNextPage drops ShowResult; this
    /// returns straight to another spin with the same options.
    /// </summary>
    private void OnReplay() {
        ChangeState(GuessSpinningNumberState.SpinSimulation, true);
        GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
    }

    /// <summary>
    /// Returns to the first step and then clears the navigation pages, so back from
    /// SelectDifficulty does not lead into the finished round.
    /// </summary>
    private void OnRepickOptions() {
        ChangeState(GuessSpinningNumberState.SelectDifficulty, true);
        GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);

        ClearAllNavigationPage();
    }

    /// <summary>
    /// Runs when the delayed win scale starts: it shows the buttons, fades the text out over three
    /// seconds, and plays the particles and win sounds.
    /// </summary>
    private void OnWinResultStart() {
        SetVisibleReplayButton(true);
        SetVisibleRepickOptionsButton(true);

        _txtResult.CrossFadeAlpha(0, 3, false);
        _psWinningEffect.Play();

        GameController.Instance.PlaySFX(SoundName.SFX_WIN_FIRE_CREACKERS);
        GameController.Instance.PlaySFX(SoundName.SFX_WIN);
    }

    /// <summary>
    /// Runs after the lose scale finishes, with the same button and fade handling as a win but with
    /// no particles.
    /// </summary>
    private void OnLoseResultCompleted() {
        SetVisibleReplayButton(true);
        SetVisibleRepickOptionsButton(true);

        _txtResult.CrossFadeAlpha(0, 3, false);

        GameController.Instance.PlaySFX(SoundName.SFX_LOSE);
    }
    #endregion

    #region view logic
    private void SetDifficultyStatusText(string message_) {
        _txtDifficultyStatusValue.text = message_;
    }

    private void SetSpinStatusText(string message_) {
        _txtSpinStatusValue.text = message_;
    }

    private void SetSpinDirectionToggleText(string message_) {
        _txtSpinDirection.text = message_;
    }

    private void SetCountDownTimerText(string message_) {
        _txtCountDownTimer.text = message_;
    }

    private void SetVisibleSpinSimulator(bool isVisible_) {
        _spinSimulator.gameObject.SetActive(isVisible_);
    }

    /// <summary>
    /// Shows or hides the picker by changing its height offset: zero keeps its layout height, and
    /// the negative stored height collapses it. With animation it tweens; without, it sets the size
    /// directly.
    /// </summary>
    private void SetVisibleNumbersPicker(bool isVisible_, bool withAnimation_ = true) {
        Vector2 finalSize = Vector2.zero;

        if (isVisible_) {
            if (withAnimation_) {
                DOTween.To(() => {
                    return _numbersPickerController.RectTransform.sizeDelta;
                }, x => {
                    _numbersPickerController.RectTransform.sizeDelta = x;
                }, finalSize, ConfigManager.NUMBER_PICKER_SHOW_HIDE_DURATION);
            } else {
                _numbersPickerController.RectTransform.sizeDelta = finalSize;
            }
        } else {
            // Width is kept from the current size delta, and only the height offset is changed.
            finalSize = new Vector2(_numbersPickerController.RectTransform.sizeDelta.x, -_currentNumbersPickerHeight);
            if (withAnimation_) {
                DOTween.To(() => {
                    return _numbersPickerController.RectTransform.sizeDelta;
                }, x => {
                    _numbersPickerController.RectTransform.sizeDelta = x;
                }, finalSize, ConfigManager.NUMBER_PICKER_SHOW_HIDE_DURATION);
            } else {
                _numbersPickerController.RectTransform.sizeDelta = finalSize;
            }
        }
    }

    private void SetVisibleStatusHolder(bool isVisible_) {
        _statusHolder.SetActive(isVisible_);
    }

    private void SetVisibleDifficultySelectionHolder(bool isVisible_) {
        _difficultySelectionHolder.SetActive(isVisible_);
    }

    private void SetVisibleSpinTypeSelectionHolder(bool isVisible_) {
        _spinTypeSelectionHolder.SetActive(isVisible_);
    }

    private void SetVisibleSpinSimulationHolder(bool isVisible_) {
        _spinSimulationHolder.SetActive(isVisible_);
    }

    private void SetVisibleGuessNumbersHolder(bool isVisible_) {
        _guessNumbersHolder.SetActive(isVisible_);
    }

    /// <summary>
    /// Fades the timer through its CanvasGroup alpha, so the object stays active while hidden; the
    /// reveal and fade in ShowResult rely on the same approach for the buttons and tags.
    /// </summary>
    private void SetVisibleCountDownTimer(bool isVisible_, bool withAnimation_ = true) {
        if (isVisible_) {
            if (withAnimation_) {
                DOTween.To(() => {
                    return _canvasGroupCountDownTimer.alpha;
                }, x => {
                    _canvasGroupCountDownTimer.alpha = x;
                }, 1, ConfigManager.TIMER_SHOW_HIDE_DURATION);
            } else {
                _canvasGroupCountDownTimer.alpha = 1;
            }
        } else {
            if (withAnimation_) {
                DOTween.To(() => {
                    return _canvasGroupCountDownTimer.alpha;
                }, x => {
                    _canvasGroupCountDownTimer.alpha = x;
                }, 0, ConfigManager.TIMER_SHOW_HIDE_DURATION);
            } else {
                _canvasGroupCountDownTimer.alpha = 0;
            }
        }
    }

    private void SetVisibleReplayButton(bool isVisible_, bool withAnimation_ = true) {
        if (isVisible_) {
            if (withAnimation_) {
                DOTween.To(() => {
                    return _canvasGroupBtnReplay.alpha;
                }, x => {
                    _canvasGroupBtnReplay.alpha = x;
                }, 1, ConfigManager.BUTTON_SHOW_HIDE_DURATION);
            } else {
                _canvasGroupBtnReplay.alpha = 1;
            }
        } else {
            if (withAnimation_) {
                DOTween.To(() => {
                    return _canvasGroupBtnReplay.alpha;
                }, x => {
                    _canvasGroupBtnReplay.alpha = x;
                }, 0, ConfigManager.BUTTON_SHOW_HIDE_DURATION);
            } else {
                _canvasGroupBtnReplay.alpha = 0;
            }
        }
    }

    /// <summary>
    /// Unlike the replay button, this fade and the tag fade below use a fixed 0.5 second duration
    /// instead of a config value.
    /// </summary>
    private void SetVisibleRepickOptionsButton(bool isVisible_, bool withAnimation_ = true) {
        if (isVisible_) {
            if (withAnimation_) {
                DOTween.To(() => {
                    return _canvasGroupBtnRepickOptions.alpha;
                }, x => {
                    _canvasGroupBtnRepickOptions.alpha = x;
                }, 1, 0.5f);
            } else {
                _canvasGroupBtnRepickOptions.alpha = 1;
            }
        } else {
            if (withAnimation_) {
                DOTween.To(() => {
                    return _canvasGroupBtnRepickOptions.alpha;
                }, x => {
                    _canvasGroupBtnRepickOptions.alpha = x;
                }, 0, 0.5f);
            } else {
                _canvasGroupBtnRepickOptions.alpha = 0;
            }
        }
    }

    private void SetVisibleNumbersTagHolder(bool isVisible_, bool withAnimation_ = true) {
        if (isVisible_) {
            if (withAnimation_) {
                DOTween.To(() => {
                    return _canvasGroupNumbersTag.alpha;
                }, x => {
                    _canvasGroupNumbersTag.alpha = x;
                }, 1, 0.5f);
            } else {
                _canvasGroupNumbersTag.alpha = 1;
            }
        } else {
            if (withAnimation_) {
                DOTween.To(() => {
                    return _canvasGroupNumbersTag.alpha;
                }, x => {
                    _canvasGroupNumbersTag.alpha = x;
                }, 0, 0.5f);
            } else {
                _canvasGroupNumbersTag.alpha = 0;
            }
        }
    }

    private void HighlightNumberTagView(int number_) {
        _numbersTagController.HighlightNumberTagByNumber(number_);
    }

    private void SetVisibleResultText(bool isVisible_) {
        _txtResult.gameObject.SetActive(isVisible_);
    }

    /// <summary>
    /// Sets the difficulty badge's background and both text colours together to either the
    /// highlight or the normal palette, to mark the active step.
    /// </summary>
    private void SetHighlightDifficultyStatus(bool isHighlight_) {
        _imgDifficultyStatus.color = isHighlight_ ? _bgStatusHighlightColor : _bgStatusNormalColor;
        _txtDifficultyStatusTitle.color = isHighlight_ ? _txtStatusHighlightColor : _txtStatusNormalColor;
        _txtDifficultyStatusValue.color = isHighlight_ ? _txtStatusHighlightColor : _txtStatusNormalColor;
    }

    private void SetHighlightSpinStatus(bool isHighlight_) {
        _imgSpinStatus.color = isHighlight_ ? _bgStatusHighlightColor : _bgStatusNormalColor;
        _txtSpinStatusTitle.color = isHighlight_ ? _txtStatusHighlightColor : _txtStatusNormalColor;
        _txtSpinStatusValue.color = isHighlight_ ? _txtStatusHighlightColor : _txtStatusNormalColor;
    }

    /// <summary>
    /// Shows the localized name of the current difficulty; an unmatched value would leave the text
    /// empty.
    /// </summary>
    private void UpdateDifficultySelectionStatusView() {
        string difficultyName = string.Empty;

        switch (_difficulty) {
            case GuessSpinningNumberDifficulty.Easy:
                difficultyName = StringLibraryManager.Instance.GetLocalization("predictNumber_difficulty_easy");
                break;
            case GuessSpinningNumberDifficulty.Medium:
                difficultyName = StringLibraryManager.Instance.GetLocalization("predictNumber_difficulty_medium");
                break;
            case GuessSpinningNumberDifficulty.Hard:
                difficultyName = StringLibraryManager.Instance.GetLocalization("predictNumber_difficulty_hard");
                break;
            case GuessSpinningNumberDifficulty.Guru:
                difficultyName = StringLibraryManager.Instance.GetLocalization("predictNumber_difficulty_guru");
                break;
        }

        SetDifficultyStatusText(difficultyName);
    }

    /// <summary>
    /// Shows the selected spin type, including Random, not the resolved _currentSpinType.
    /// </summary>
    private void UpdateSpinSelectionStatusView() {
        string spinType = string.Empty;

        switch (_spinType) {
            case GuessSpinningNumberSpinType.OneQuarters:
                spinType = StringLibraryManager.Instance.GetLocalization("predictNumber_spin_type_oneQuarter");
                break;
            case GuessSpinningNumberSpinType.HalfQuarters:
                spinType = StringLibraryManager.Instance.GetLocalization("predictNumber_spin_type_halfQuarter");
                break;
            case GuessSpinningNumberSpinType.ThreeQuarters:
                spinType = StringLibraryManager.Instance.GetLocalization("predictNumber_spin_type_threeQuarter");
                break;
            case GuessSpinningNumberSpinType.FullQuarters:
                spinType = StringLibraryManager.Instance.GetLocalization("predictNumber_spin_type_fullQuarter");
                break;
            case GuessSpinningNumberSpinType.Random:
                spinType = StringLibraryManager.Instance.GetLocalization("predictNumber_spin_type_random");
                break;
        }

        SetSpinStatusText(spinType);
    }

    /// <summary>
    /// Draws the arc indicator for the selected spin: the fill fraction shows the share of a turn,
    /// rotation places the arc's start, and a mirrored x scale shows anticlockwise travel. Random
    /// hides the arc and shows the text instead.
    /// </summary>
    private void UpdateSpinDirectionIndicatorView() {
        bool isRandom = false;
        float quarterPercentage = 0;

        // The indicator follows the ball's direction, not the wheel's.
        bool spinDirection = _spinBallDirectionClockwise;

        switch (_spinType) {
            case GuessSpinningNumberSpinType.OneQuarters:
                quarterPercentage = 0.25f;
                break;
            case GuessSpinningNumberSpinType.HalfQuarters:
                quarterPercentage = 0.5f;
                break;
            case GuessSpinningNumberSpinType.ThreeQuarters:
                quarterPercentage = 0.75f;
                break;
            case GuessSpinningNumberSpinType.FullQuarters:
                quarterPercentage = 1;
                break;
            case GuessSpinningNumberSpinType.Random:
                isRandom = true;
                break;
        }

        _imgSpinDirectionIndicator.enabled = !isRandom;
        _txtSpinDirectionRandomIndicator.enabled = isRandom;
        _imgSpinDirectionIndicator.fillAmount = quarterPercentage;

        // If FULL_SPIN_ANGLE is 360: HalfQuarters clockwise gives 360 - 180 = 180 with scale 1,
        // and OneQuarters anticlockwise gives 90 with x scale -1.
        float rotateAngle = quarterPercentage * ConfigManager.FULL_SPIN_ANGLE;

        if (spinDirection) {
            rotateAngle = ConfigManager.FULL_SPIN_ANGLE - rotateAngle;
        }

        // Mirroring on x flips the fill direction of the arc, so one image can show either
        // direction.
        _imgSpinDirectionIndicator.rectTransform.localScale = new Vector3(spinDirection ? 1 : -1, 1, 1);
        _imgSpinDirectionIndicator.rectTransform.localEulerAngles = new Vector3(0, 0, rotateAngle);
    }
    #endregion
}
