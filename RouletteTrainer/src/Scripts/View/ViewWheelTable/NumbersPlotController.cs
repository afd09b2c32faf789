/*
 * Highlights roulette numbers and outside-bet areas on the table graphic by changing only the
 * alpha of their Images. Awake indexes the number images by their position in the inspector list
 * and the side-bet images by enum value. Callers first reset everything to a gray-out alpha, then
 * set the alpha of a chosen set of numbers. That call also sets every side-bet area containing any
 * of those numbers. Membership is worked out arithmetically for parity, rows, dozens and halves,
 * and from fixed lists for colours.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NumbersPlotController : MonoBehaviour
{
    public enum SideBets
    {
        RED,
        BLACK,
        EVEN,
        ODD,
        FIRST_ROW,
        SECOND_ROW,
        THIRD_ROW,
        FIRST_12,
        SECOND_12,
        THIRD_12,
        FIRST_HALF,
        SECOND_HALF
    }

    #region Constants
    /// <summary>
    /// Red pockets among 1–36; BLACK_NUMBER_LIST holds the other eighteen, and 0 is in neither
    /// list.
    /// </summary>
    public readonly List<int> RED_NUMBER_LIST = new List<int>(18) {
        1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36
    };
    public readonly List<int> BLACK_NUMBER_LIST = new List<int>(18) {
        2, 4, 6, 8, 10, 11, 13, 15, 17, 20, 22, 24, 26, 28, 29, 31, 33, 35
    };
    #endregion

    [SerializeField]
    Color _numberPlotColor = Color.black;

    [SerializeField]
    List<Image> _numberList;

    [SerializeField]
    Image _imgRedSideBets, _imgBlackSideBets;

    [SerializeField]
    Image _imgEvenSideBets, _imgOddSideBets;

    [SerializeField]
    Image _imgFirstRowSideBets, _imgSecondRowSideBets, _imgThirdRowSideBets;

    [SerializeField]
    Image _imgFirst12RowSideBets, _imgSecond12RowSideBets, _imgThird12RowSideBets;

    [SerializeField]
    Image _imgFirstHalfRowSideBets, _imgSecondHalfRowSideBets;

    /// <summary>
    /// Keyed by list position, while SetNumbersPlotAlpha looks images up by number value. So the
    /// image for number n must sit at index n of _numberList, with 0 first.
    /// </summary>
    Dictionary<int, Image> _numberPlotDataList = new Dictionary<int, Image>();
    Dictionary<SideBets, Image> _sideBetsNumberPlotDataList = new Dictionary<SideBets, Image>();

    private void Awake()
    {
        SetupNumberPlotDataList();
        SetupSideBetsNumberPlotDataList();
    }

    /// <summary>
    /// Also overwrites each image's whole colour, alpha included, with _numberPlotColor before any
    /// alpha changes are applied.
    /// </summary>
    private void SetupNumberPlotDataList()
    {
        int index = 0;
        foreach (Image img in _numberList)
        {
            img.color = _numberPlotColor;
            _numberPlotDataList.Add(index++, img);
        }
    }

    /// <summary>
    /// Add throws on a repeated key, so this must run only once; Awake calls it.
    /// </summary>
    private void SetupSideBetsNumberPlotDataList()
    {
        _sideBetsNumberPlotDataList.Add(SideBets.RED, _imgRedSideBets);
        _sideBetsNumberPlotDataList.Add(SideBets.BLACK, _imgBlackSideBets);
        _sideBetsNumberPlotDataList.Add(SideBets.EVEN, _imgEvenSideBets);
        _sideBetsNumberPlotDataList.Add(SideBets.ODD, _imgOddSideBets);
        _sideBetsNumberPlotDataList.Add(SideBets.FIRST_ROW, _imgFirstRowSideBets);
        _sideBetsNumberPlotDataList.Add(SideBets.SECOND_ROW, _imgSecondRowSideBets);
        _sideBetsNumberPlotDataList.Add(SideBets.THIRD_ROW, _imgThirdRowSideBets);
        _sideBetsNumberPlotDataList.Add(SideBets.FIRST_12, _imgFirst12RowSideBets);
        _sideBetsNumberPlotDataList.Add(SideBets.SECOND_12, _imgSecond12RowSideBets);
        _sideBetsNumberPlotDataList.Add(SideBets.THIRD_12, _imgThird12RowSideBets);
        _sideBetsNumberPlotDataList.Add(SideBets.FIRST_HALF, _imgFirstHalfRowSideBets);
        _sideBetsNumberPlotDataList.Add(SideBets.SECOND_HALF, _imgSecondHalfRowSideBets);
    }

    /// <summary>
    /// RGB stays unchanged. A temporary copy is needed because Image.color returns a Color struct
    /// by value.
    /// </summary>
    public void ResetAllNumbersPlotAlpha(float alpha_)
    {
        foreach (KeyValuePair<int, Image> pair in _numberPlotDataList)
        {
            Color tempColor = pair.Value.color;
            tempColor.a = alpha_;
            pair.Value.color = tempColor;
        }
    }

    public void ResetSideBetsPlotAlpha(float alpha_)
    {
        foreach (KeyValuePair<SideBets, Image> pair in _sideBetsNumberPlotDataList)
        {
            Color tempColor = pair.Value.color;
            tempColor.a = alpha_;
            pair.Value.color = tempColor;
        }
    }

    /// <summary>
    /// Numbers with no image are skipped for the grid but still checked against side bets. Alpha is
    /// assigned, not added, so an area hit by several numbers ends with the same value. Example
    /// {17}, alpha 0: image 17, BLACK, ODD, SECOND_ROW (17 % 3 = 2), SECOND_12 (16 / 12 = 1) and
    /// FIRST_HALF (16 / 18 = 0) all change.
    /// </summary>
    public void SetNumbersPlotAlpha(int[] numbers_, float alpha_)
    {
        for (int i = 0; i < numbers_.Length; i++)
        {
            if (_numberPlotDataList.ContainsKey(numbers_[i]))
            {
                _numberPlotDataList[numbers_[i]].color = SetAlpha(_numberPlotDataList[numbers_[i]].color, alpha_);
            }
            foreach (SideBets sideBets in System.Enum.GetValues(typeof(SideBets)))
            {
                SetSideBetsPlotAlpha(sideBets, numbers_[i], alpha_);
            }
        }
    }

    private void SetSideBetsPlotAlpha(SideBets sideBets_, int number_, float alpha_)
    {
        // Zero and negative numbers belong to no outside bet, so no side-bet image changes for
        // them.
        if (number_ <= 0)
        {
            return;
        }

        bool match = false;
        switch (sideBets_)
        {
            case SideBets.RED:
                match = RED_NUMBER_LIST.Contains(number_);
            break;

            case SideBets.BLACK:
                match = BLACK_NUMBER_LIST.Contains(number_);
            break;

            case SideBets.ODD:
                match = number_ % 2 == 1;
            break;

            case SideBets.EVEN:
                match = number_ % 2 == 0;
            break;

            // Rows by remainder: 1, 4, … 34 give 1; 2, 5, … 35 give 2; 3, 6, … 36 give 0.
            case SideBets.FIRST_ROW:
                match = number_ % 3 == 1;
            break;

            case SideBets.SECOND_ROW:
                match = number_ % 3 == 2;
            break;

            case SideBets.THIRD_ROW:
                match = number_ % 3 == 0;
            break;

            // Integer division buckets 1–12 into 0, 13–24 into 1 and 25–36 into 2; e.g. 24 gives
            // 23 / 12 = 1.
            case SideBets.FIRST_12:
                match = (number_ - 1) / 12 == 0;            
            break;

            case SideBets.SECOND_12:
                match = (number_ - 1) / 12 == 1;            
            break;

            case SideBets.THIRD_12:
                match = (number_ - 1) / 12 == 2;            
            break;

            // Integer division puts 1–18 in 0 and 19–36 in 1.
            case SideBets.FIRST_HALF:
                match = (number_ - 1) / 18 == 0;
            break;

            case SideBets.SECOND_HALF:
                match = (number_ - 1) / 18 == 1;
            break;
        }

        if (match)
        {
            _sideBetsNumberPlotDataList[sideBets_].color = SetAlpha(_sideBetsNumberPlotDataList[sideBets_].color, alpha_);
        }
    }

    /// <summary>
    /// Color is a struct, so the changed copy must be returned and assigned back to the Image to
    /// take effect.
    /// </summary>
    private Color SetAlpha(Color color_, float alpha_)
    {
        color_.a = alpha_;
        return color_;
    }
}
