using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup quit
/// <para> Description: Popup for quit app </para>
/// </summary>
public class PopupQuit : PopupBase
{
    [SerializeField] private Button _btnConfirmQuit;
    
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

		// Confirm listeners follow the close button: added on enable, cleared on disable, so each
		// opening registers them once. Sound plays before quitting.
		_btnConfirmQuit.onClick.AddListener(OnButtonSound);
		_btnConfirmQuit.onClick.AddListener(OnQuit);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		_btnConfirmQuit.onClick.RemoveAllListeners();
	}
	#endregion

	#region Event Callback Functions

	private void OnQuit()
	{
		GameController.Instance.QuitGame();
	}
	#endregion
}
