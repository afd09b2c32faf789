/*
 * Offers a rate-the-app prompt. The rate button opens the store, marks the prompt as skipped and
 * closes the popup, and every close records when it was dismissed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup rate me
/// <para> Description: Popup for rate the app </para>
/// </summary>
public class PopupRateMe : PopupBase
{
	[SerializeField] Button _btnRateNow;
    
	#region Inherit from Base
	public override void Initialize()
	{
		// Do nothing
	}

	public override void Clean()
	{
		// Do nothing
	}
    #endregion

    #region Event Functions

	protected override void OnEnable()
	{
		base.OnEnable();

		_btnRateNow.onClick.AddListener(OnButtonSound);
		_btnRateNow.onClick.AddListener(OnRateNow);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		_btnRateNow.onClick.RemoveAllListeners();
	}

	/// <summary>
	/// Runs for the close button, for Escape from the main menu and for OnRateNow alike, so each
	/// dismissal saves the rate-me time.
	/// </summary>
	public override void Close()
	{
		base.Close();

		GameController.Instance.SaveRateMeDateTime();
	}
	#endregion

	#region Event Callback Functions

	private void OnRateNow()
	{
		GameController.Instance.OpenStoreApp();
		GameController.Instance.SaveIsSkipRateMe(true);
		Close();
	}
	#endregion
}
