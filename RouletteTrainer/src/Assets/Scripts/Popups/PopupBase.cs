/*
 * Shared show/hide behaviour for popups. Open and Close scale the object between zero and one with
 * a DOTween animation and switch an optional blur effect. The close button plays a click sound and
 * then calls Close. Subclasses supply Initialize and Clean and may extend the listener setup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Popup base
/// <para> Description: Base class for other popups </para>
/// </summary>
public abstract class PopupBase : MonoBehaviour, IPopup
{
	#region Serializable Fields

	[SerializeField] protected BlurOptimized _blurEffect;
	[SerializeField] protected Button _btnClose;

	#endregion

	#region Accessors

	/// <summary>
	/// Reads the active flag, so it turns true when the opening tween starts and stays true until
	/// the closing tween completes.
	/// </summary>
	public bool IsOpened 
	{ 
		get 
		{
			return gameObject.activeSelf;
		}
	}
	#endregion

	#region Methods

	public abstract void Initialize();
	public abstract void Clean();

	/// <summary>
	/// Open popup with animation
	/// </summary>
	public virtual void Open()
	{
		// Starting from zero scale keeps the popup invisible when it appears; the object is
		// activated only when the tween starts.
		transform.localScale = Vector3.zero;

		transform.DOScale(1.0f, ConfigManager.POPUP_SETTINGS_ANIMATION_DURATION)
			.SetEase(Ease.OutExpo)
			.OnStart(() => 
			{
				gameObject.SetActive(true);
			});

		if (_blurEffect != null)
		{
			_blurEffect.enabled = true;
		}
	}

	/// <summary>
	/// Close popup with animation
	/// </summary>
	public virtual void Close()
	{
		transform.localScale = Vector3.one;

		transform.DOScale(0f, ConfigManager.POPUP_SETTINGS_ANIMATION_DURATION)
			.SetEase(Ease.InExpo)
			.OnComplete(() =>
			{
				gameObject.SetActive(false);
			});

		// The blur switches off at once, not after the shrinking animation finishes.
		if (_blurEffect != null)
		{
			_blurEffect.enabled = false;
		}
	}
    #endregion

    #region Event Functions

    protected virtual void Start()
	{
		// Popups start hidden whatever their active state in the scene.
		gameObject.SetActive(false);
	}

	protected virtual void OnEnable()
	{
		// Listeners are added on every enable and all removed on disable, so reopening a popup
		// does not stack duplicate handlers; this order plays the sound before closing.
		_btnClose.onClick.AddListener(OnButtonSound);
		_btnClose.onClick.AddListener(OnClose);
	}

	protected virtual void OnDisable()
	{
		_btnClose.onClick.RemoveAllListeners();
	}
    #endregion

    #region Event Callback Functions

    /// <summary>
    /// Calls the virtual Close, so a subclass override also runs when the close button is used.
    /// </summary>
    protected virtual void OnClose()
	{
		Close();
	}

    protected void OnButtonSound()
    {
        GameController.Instance.PlaySFX(SoundName.SFX_SOLID_BUTTON_CLICK);
    }
	#endregion
}
