/*
 * Shows one analysis result as a table row: it stores the result object and writes caller-supplied
 * numbers, payout, chances, net win/loss and a background colour into its UI elements. The stored
 * data and the displayed texts are set separately, so the caller keeps them in step. Call
 * UpdateSize after SetNumbers so the row height follows the wrapped numbers text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Analysis item controller
/// <para> Description: One row of the analysis board: numbers, payout, chances and net win/loss </para>
/// </summary>
public class AnalysisItemController : MonoBehaviour
{
    #region Serialized Fields

    [SerializeField] private Text _txtNumbers;
    [SerializeField] private Text _txtPayout;
    [SerializeField] private Text _txtChances;
    [SerializeField] private Text _txtNetWinLoss;
    [SerializeField] private Image _imgBackground;

    #endregion

    #region Accessors

    /// <summary>
    /// Only stored for later readers; no setter here reads it.
    /// </summary>
    public AnalysisResultData AnalysisResultData { get; private set; }

    #endregion

    #region Methods

    public void SetAnalysisResultData(AnalysisResultData analysisResultData_)
    {
        AnalysisResultData = analysisResultData_;
    }

    public void SetNumbers(int[] numbers_)
    {
        // The numbers become one comma-separated string, e.g. {3, 17, 32} shows as "3, 17, 32".
        _txtNumbers.text = string.Join(", ", numbers_);
    }

    public void SetPayout(float payout_)
    {
        // float.ToString uses the current culture, so the decimal separator can vary by device.
        _txtPayout.text = payout_.ToString();
    }

    public void SetChances(string chances_)
    {
        _txtChances.text = chances_;
    }

    public void SetNetWinLoss(float netWinLoss_)
    {
        _txtNetWinLoss.text = netWinLoss_.ToString();
    }

    public void SetColor(Color color_)
    {
        _imgBackground.color = color_;
    }

    /// <summary>
    /// Fit the row's height to its numbers text
    /// </summary>
    public void UpdateSize()
    {
        RectTransform rectTransform = (RectTransform)transform;
        Vector2 size = rectTransform.sizeDelta;
        // Only the height changes and the width is kept. preferredHeight reflects the text as last
        // set, so SetNumbers must come first.
        size.y = _txtNumbers.preferredHeight;
        rectTransform.sizeDelta = size;
    }

    #endregion
}
