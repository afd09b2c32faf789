/*
 * Drives an interactive wheel view. Dragging on the segment image turns a highlighted arc of
 * consecutive pockets, and plus/minus buttons resize the arc. After each change the view rotates
 * the segment and wheel images and recomputes which numbers the arc covers. It then hands those
 * numbers to NumbersPlotController to highlight on the table. Two fields carry the shared state:
 * _currentNumberIndex, the arc's position in ROULETTE_WHEEL_NUMBER_LIST, and
 * _currentNumberOfSegment, its length in pockets. InitializeViews clamps the length, sets rotation
 * and fill, and draws the first highlight.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ViewWheelTableManager : BaseManager
{
    public enum ViewWheelTableState
    {
        Main
    }

    ViewWheelTableState _state;

    /// <summary>
    /// Index into ROULETTE_WHEEL_NUMBER_LIST where the arc starts; the arc covers this pocket and
    /// the ones before it. Dragging can make it negative because C# % keeps the sign of the left
    /// operand.
    /// </summary>
    int _currentNumberIndex = 0;

    [Header("Prefab GameObjects")]
    [Header("Scene GameObjects")]
    [Header("Main")]
    [SerializeField]
    private Canvas _canvas;
    [SerializeField]
    NumbersPlotController _numbersPlotController;
    [SerializeField]
    Text _txtNumberOfSegments;
    [SerializeField]
    Button _btnMinusNumberOfSegments;
    [SerializeField]
    Button _btnPlusNumberOfSegments;
    [SerializeField]
    Image _imgSegment;
    [SerializeField]
    Image _imgWheel;

    /// <summary>
    /// Fixed extra rotation added to both the segment and the wheel angles.
    /// </summary>
    float _offsetAngle = 4.864865f;
    Vector2 _startPosition = Vector2.zero;
    Vector2 _endPosition = Vector2.zero;

    /// <summary>
    /// Arc length in pockets. CapNumberInRange keeps it between 1 and the wheel list's count.
    /// </summary>
    int _currentNumberOfSegment = 4;

    protected override void Start()
    {
        base.Start();

        StateHandler();
    }

    #region Update View / Received Events

    /// <summary>
    /// Returning to the current state's page leaves the screen; any other page switches state
    /// without pushing history.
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
            ChangeState((ViewWheelTableState)pageID_, false);
        }
    }

    protected override void SetupEventListeners()
    {
        base.SetupEventListeners();

        // These entries route BeginDrag, Drag and EndDrag on the segment image to the three
        // handlers below. The trigger component is added each time this setup runs.
        EventTrigger eventTrigger = _imgSegment.gameObject.AddComponent<EventTrigger>();

        EventTrigger.Entry onStartEntry = new EventTrigger.Entry();
        onStartEntry.eventID = EventTriggerType.BeginDrag;
        onStartEntry.callback.AddListener(OnRouletteSegmentStart);
        eventTrigger.triggers.Add(onStartEntry);

        EventTrigger.Entry onEndEntry = new EventTrigger.Entry();
        onEndEntry.eventID = EventTriggerType.EndDrag;
        onEndEntry.callback.AddListener(OnRouletteSegmentEnd);
        eventTrigger.triggers.Add(onEndEntry);

        EventTrigger.Entry onDragEntry = new EventTrigger.Entry();
        onDragEntry.eventID = EventTriggerType.Drag;
        onDragEntry.callback.AddListener(OnRouletteSegmentMove);
        eventTrigger.triggers.Add(onDragEntry);

        _btnMinusNumberOfSegments.onClick.AddListener(OnMinusNumberOfSegments);
        _btnPlusNumberOfSegments.onClick.AddListener(OnPlusNumberOfSegments);
    }

    protected override void CleanEventListeners()
    {
        base.CleanEventListeners();

        _btnMinusNumberOfSegments.onClick.RemoveAllListeners();
        _btnPlusNumberOfSegments.onClick.RemoveAllListeners();
    }

    protected override void InitializeViews()
    {
        base.InitializeViews();

        SetupNumberOfSegments();
        SetupWheelSegment();
        UpdateNumbersPlotController(_currentNumberIndex, _currentNumberOfSegment);
    }

    /// <summary>
    /// Clamps first, so both the fill and the label show a length between 1 and the list count.
    /// </summary>
    private void SetupNumberOfSegments()
    {
        _currentNumberOfSegment = CapNumberInRange(_currentNumberOfSegment, ROULETTE_WHEEL_NUMBER_LIST.Count);

        // View
        SetSegmentArcAngle(_currentNumberOfSegment);
        SetNumberOfSegmentsText(_currentNumberOfSegment.ToString());
    }

    private void SetupWheelSegment()
    {
        SetSegmentAngleByRouletteNumber(_currentNumberIndex);
    }
    #endregion

    #region State handling
    /// <summary>
    /// With keepNavigationHistory_ set, the old state is pushed as a page before switching, so back
    /// can return to it.
    /// </summary>
    public void ChangeState(ViewWheelTableState newState_, bool keepNavigationHistory_ = false)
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
            GameController.Instance.LogWarning("Change ViewWheelTableState failed, changing to same state.");
        }
    }

    private void OldStateHandler()
    {
        switch (_state)
        {
            case ViewWheelTableState.Main:
                
            break;
        }
    }

    private void StateHandler()
    {
        switch (_state)
        {
            case ViewWheelTableState.Main:
                
            break;
        }
    }
    #endregion

    /// <summary>
    /// Order matters: everything is grayed out first, then only the covered numbers and their side
    /// bets get alpha 0. Without the reset, numbers from an earlier arc would keep their highlight.
    /// </summary>
    private void UpdateNumbersPlotController(int numberIndex_, int numberOfSegment_)
    {
        int[] numberList = GetNumberList(numberIndex_, numberOfSegment_);
        _numbersPlotController.ResetAllNumbersPlotAlpha(ConfigManager.NUMBER_PLOT_GRAY_OUT_ALPHA);
        _numbersPlotController.ResetSideBetsPlotAlpha(ConfigManager.SIDE_BETS_PLOT_GRAY_OUT_ALPHA);
        _numbersPlotController.SetNumbersPlotAlpha(numberList, 0f);
    }

    /// <summary>
    /// Walks backwards from the start index, wrapping below 0 by adding the list count once. For a
    /// list of N entries, index 1 with 4 segments gives indices 1, 0, N-1, N-2. Because the length
    /// is at most N and the start is brought to 0 or above, one wrap always lands inside the list.
    /// </summary>
    private int[] GetNumberList(int numberIndex_, int numberOfSegment_)
    {
        if (numberIndex_ < 0)
        {
            numberIndex_ += ROULETTE_WHEEL_NUMBER_LIST.Count;
        }

        List <int> numberList = new List<int>();
        
        for (int i = 0; i < numberOfSegment_; i ++)
        {
            int numberIndex = numberIndex_ - i;
            if (numberIndex < 0)
            {
                numberIndex += ROULETTE_WHEEL_NUMBER_LIST.Count;
            }

            numberList.Add(ROULETTE_WHEEL_NUMBER_LIST[numberIndex]);
        }

        return numberList.ToArray();
    }

    /// <summary>
    /// Converts a screen point into the rect's local space using the canvas camera, which Unity
    /// accepts as null for overlay canvases.
    /// </summary>
    private Vector2 GetLocalPointInRectangle(RectTransform targetRectTransform_, Vector2 position_)
    {
        Vector2 localPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(targetRectTransform_, position_, _canvas.worldCamera, out localPosition);
        return localPosition;
    }

    /// <summary>
    /// Signed shortest difference, from -180 to 180 degrees, between the directions of the two
    /// points from the rect's pivot. For example, (1,0) to (0,1) gives 90.
    /// </summary>
    private float GetAngleBetweenTwoPoint(Vector2 startPosition_, Vector2 endPosition_)
    {
        return Mathf.DeltaAngle(
            Mathf.Atan2(startPosition_.y, startPosition_.x) * Mathf.Rad2Deg,
            Mathf.Atan2(endPosition_.y, endPosition_.x) * Mathf.Rad2Deg
        );
    }

    /// <summary>
    /// Both images get the same angle with opposite sign, so the segment and the wheel turn in
    /// opposite directions.
    /// </summary>
    private void SetSegmentAngleByRouletteNumber(int number_)
    {
        _imgSegment.rectTransform.eulerAngles = Vector3.forward * (number_ * ConfigManager.ROULETTE_SECTION_ANGLE + _offsetAngle);
        _imgWheel.rectTransform.localEulerAngles = Vector3.back * (number_ * ConfigManager.ROULETTE_SECTION_ANGLE + _offsetAngle);
    }

    /// <summary>
    /// Fill is the covered fraction of the wheel; e.g. 4 pockets fill 4/N of the radial image.
    /// </summary>
    private void SetSegmentArcAngle(int number_)
    {
        _imgSegment.fillAmount = (float)number_ / ROULETTE_WHEEL_NUMBER_LIST.Count;
    }

    /// <summary>
    /// Maps 0 to range+1 onto 1 to range with wrap-around: 0 becomes range and range+1 becomes 1,
    /// so the buttons cycle past either end.
    /// </summary>
    private int CapNumberInRange(int number_, int range_)
    {
        number_ = number_ % range_;
        if (number_ == 0)
        {
            number_ = range_;
        }

        return number_;
    }

    #region Event Handlers
    public void OnRouletteSegmentStart(BaseEventData evtData_)
    {
        // Reads Input.mousePosition rather than the event data and stores it in the segment's
        // local space.
        _startPosition = GetLocalPointInRectangle(_imgSegment.rectTransform, Input.mousePosition);
    }

    public void OnRouletteSegmentEnd(BaseEventData evtData_)
    {
        _startPosition = Vector2.zero;
        _endPosition = Vector2.zero;
    }

    /// <summary>
    /// The start point stays fixed for the whole drag. Each Drag event where the pointer is more
    /// than one section angle from that start steps the index by one pocket, with the direction
    /// taken from the angle's sign.
    /// </summary>
    public void OnRouletteSegmentMove(BaseEventData evtData_)
    {
        _endPosition = GetLocalPointInRectangle(_imgSegment.rectTransform, Input.mousePosition);
        float angle = GetAngleBetweenTwoPoint(_startPosition, _endPosition);
        if (Mathf.Abs(angle) > ConfigManager.ROULETTE_SECTION_ANGLE)
        {
            _currentNumberIndex += angle > 0 ? 1 : -1;
            // The result keeps the sign of the dividend, so it ranges from -(N-1) to N-1;
            // GetNumberList handles negative values.
            _currentNumberIndex = _currentNumberIndex % ROULETTE_WHEEL_NUMBER_LIST.Count;

            SetSegmentAngleByRouletteNumber(_currentNumberIndex);
            UpdateNumbersPlotController(_currentNumberIndex, _currentNumberOfSegment);

            // Play SFX
            GameController.Instance.PlaySFX(SoundName.SFX_TICK);
        }
    }

    /// <summary>
    /// Going below 1 yields 0, which CapNumberInRange turns into the full list count.
    /// </summary>
    public void OnMinusNumberOfSegments()
    {
        _currentNumberOfSegment--;
        _currentNumberOfSegment = CapNumberInRange(_currentNumberOfSegment, ROULETTE_WHEEL_NUMBER_LIST.Count);

        SetSegmentArcAngle(_currentNumberOfSegment);
        SetNumberOfSegmentsText(_currentNumberOfSegment.ToString());
        UpdateNumbersPlotController(_currentNumberIndex, _currentNumberOfSegment);

        // Play SFX
        GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
    }

    /// <summary>
    /// Going past the list count yields count+1, which CapNumberInRange turns back into 1.
    /// </summary>
    public void OnPlusNumberOfSegments()
    {
        _currentNumberOfSegment++;
        _currentNumberOfSegment = CapNumberInRange(_currentNumberOfSegment, ROULETTE_WHEEL_NUMBER_LIST.Count);

        SetSegmentArcAngle(_currentNumberOfSegment);
        SetNumberOfSegmentsText(_currentNumberOfSegment.ToString());
        UpdateNumbersPlotController(_currentNumberIndex, _currentNumberOfSegment);

        // Play SFX
        GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
    }
    #endregion

    #region Utils
    private void SetNumberOfSegmentsText(string text_)
    {
        _txtNumberOfSegments.text = text_;
    }

    /// <summary>
    /// Creates a child GameObject with an Image, sizes it as a square of size_ and places it at
    /// pos_ in the parent's local space.
    /// </summary>
    private void CreatePoint(Transform transform_, Vector2 pos_, float size_)
    {
        GameObject point = new GameObject("Point", typeof(Image));
        point.transform.SetParent(transform_, false);

        Image imgPoint = point.GetComponent<Image>();
        imgPoint.rectTransform.sizeDelta = Vector2.one * size_;
        imgPoint.rectTransform.localPosition = pos_;
    }
    #endregion

}
