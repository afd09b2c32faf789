/*
 * Wheel memory drill: each question spins a roulette image to a chosen slot and marks it with a
 * coloured question mark. The player must then pick the number stored at that slot in
 * ROULETTE_WHEEL_NUMBER_LIST. A correct pick immediately starts the next spin, while a wrong one
 * leaves the question unchanged. The number picker is disabled while a spin runs and enabled again
 * when it completes. The question mark is hidden at spin start and shown again by a delayed
 * Invoke.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NumberMemoryManager : BaseManager
{
    public enum NumberMemoryState
    {
        AnswerQuestions
    }

    private NumberMemoryState _state;

    [Header("Answer Questions GameObjects")]
    [SerializeField] private GameObject _answerQuestionsHolder;
    [SerializeField] private NumbersPickerController _numbersPickerController;
    [SerializeField] private RectTransform _rectTransformRoulette;
    [SerializeField] private RectTransform _rectTransformQuestionMark;
    [SerializeField] private Image _imgQuestionMark;
    [SerializeField] private Color[] _rouletteWheelColors;
    private int _currentQuestionNumberIndex;
    private int _currentAnswerNumberIndex;
    private bool _spinWheelDirectionClockwise = true;

    protected override void Start()
    {
        base.Start();
        StateHandler();
    }

    protected override void BackToPreviousPageHandler(int pageID_)
    {
        base.BackToPreviousPageHandler(pageID_);
        if (pageID_ == (int)_state)
        {
            BackToPreviousPage();
        }
        else
        {
            ChangeState((NumberMemoryState)pageID_, false);
        }
    }

    protected override void SetupEventListeners()
    {
        base.SetupEventListeners();
        _numbersPickerController.onNumberPickedCallback = OnNumberPicked;
    }

    protected override void CleanEventListeners()
    {
        base.CleanEventListeners();
        // Stops a pending question-mark update so it cannot fire after the listeners are cleaned.
        CancelInvoke("UpdateQuestionMarkPosition");
    }

    protected override void InitializeViews()
    {
        base.InitializeViews();
    }

    public void ChangeState(NumberMemoryState newState_, bool keepNavigationHistory_ = false)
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
            GameController.Instance.LogWarning("Change NumberTrainingState failed, changing to same state.");
        }
    }

    private void OldStateHandler()
    {
        switch (_state)
        {
        }
    }

    private void StateHandler()
    {
        switch (_state)
        {
            case NumberMemoryState.AnswerQuestions:
                AnswerQuestionHandler();
                break;
        }
    }

    private bool IsAnswerCorrect(int number_)
    {
        return ROULETTE_WHEEL_NUMBER_LIST[_currentAnswerNumberIndex] == number_;
    }

    private void AnswerQuestionHandler()
    {
        NextQuestion();
    }

    private void NextQuestion()
    {
        GenerateQuestion();
        TurnRouletteWheelToTargetNumber();
    }

    /// <summary>
    /// Picks a random index (Range with ints excludes the upper bound) and makes the answer its
    /// neighbour one step forward or back, wrapped around the list. With 37 entries, index 0
    /// stepping back gives -1, which is raised to 36; index 36 stepping forward gives 37, which the
    /// modulo reduces to 0. The answer is also written to the log as a warning.
    /// </summary>
    private void GenerateQuestion()
    {
        int randomNumberIndex = UnityEngine.Random.Range(0, ROULETTE_WHEEL_NUMBER_LIST.Count);
        bool randomPickNumberOrder = UnityEngine.Random.Range(0, 2) == 0;
        _currentQuestionNumberIndex = randomNumberIndex;
        _currentAnswerNumberIndex = randomPickNumberOrder ? _currentQuestionNumberIndex + 1 : _currentQuestionNumberIndex - 1;
        if (_currentAnswerNumberIndex < 0)
        {
            _currentAnswerNumberIndex += ROULETTE_WHEEL_NUMBER_LIST.Count;
        }
        _currentAnswerNumberIndex %= ROULETTE_WHEEL_NUMBER_LIST.Count;

        GameController.Instance.LogWarning("Answer: {0}", ROULETTE_WHEEL_NUMBER_LIST[_currentAnswerNumberIndex]);
    }

    private void TurnRouletteWheelToTargetNumber()
    {
        // Each slot spans 360/37 degrees, so index 10 sits about 97.3 degrees round. The extra
        // full spins are added on top, and the sign follows _spinWheelDirectionClockwise, with
        // Vector3.back giving a negative z angle.
        float wheelAngle = _currentAnswerNumberIndex * (360f / 37);
        float rotationAngle = ConfigManager.FULL_SPIN_ANGLE * ConfigManager.NUMBER_MEMORY_NUMBER_OF_WHEEL_SPIN_ROUNDS;
        Vector3 rotateDirection = (_spinWheelDirectionClockwise ? Vector3.back : Vector3.forward) * (wheelAngle + rotationAngle);

        SetVisibleQuestionMark(false);
        // FastBeyond360 makes the tween travel the whole angle, including the full turns, instead
        // of taking the shortest path to the final rotation.
        _rectTransformRoulette
            .DOLocalRotate(rotateDirection, ConfigManager.NUMBER_MEMORY_WHEEL_SPIN_DURATION, RotateMode.FastBeyond360)
            .SetEase(Ease.InOutQuint)
            .OnStart(OnRouletteSpinning)
            .OnComplete(OnRouletteSpinned);

        // Cancelling first keeps only one pending call when questions come quickly; the 1.5 s
        // delay does not depend on the spin duration.
        CancelInvoke("UpdateQuestionMarkPosition");
        Invoke("UpdateQuestionMarkPosition", 1.5f);
    }

    private void UpdateQuestionMarkPosition()
    {
        float wheelAngle = _currentAnswerNumberIndex * (360f / 37);
        _rectTransformQuestionMark.localEulerAngles = Vector3.forward * wheelAngle;

        SetVisibleQuestionMark(true);
        UpdateQuestionMarkColor(_currentAnswerNumberIndex);
    }

    private void OnNumberPicked(int number_)
    {
        GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
        // On a correct pick, NextQuestion starts the next spin before the success sound plays.
        if (IsAnswerCorrect(number_))
        {
            NextQuestion();
            GameController.Instance.PlaySFX(SoundName.SFX_CORRECT_ANSWER);
        }
        else
        {
            GameController.Instance.PlaySFX(SoundName.SFX_WRONG_ANSWER);
        }
    }

    private void OnRouletteSpinning()
    {
        _numbersPickerController.enabled = false;
    }

    private void OnRouletteSpinned()
    {
        _numbersPickerController.enabled = true;
    }

    private void SetVisibleQuestionMark(bool isVisible_)
    {
        _rectTransformQuestionMark.gameObject.SetActive(isVisible_);
    }

    private void UpdateQuestionMarkColor(int numberIndex_)
    {
        // An index past the end of _rouletteWheelColors leaves the colour unchanged.
        if (numberIndex_ < _rouletteWheelColors.Length)
        {
            _imgQuestionMark.color = _rouletteWheelColors[numberIndex_];
        }
    }
}
