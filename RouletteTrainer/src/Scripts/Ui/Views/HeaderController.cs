/*
 * Header bar that forwards back and home button clicks to delegates assigned by other code, plays
 * a click sound, and sets the title text.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderController : MonoBehaviour
{

    public delegate void BackButtonDelegateEvent();
    
    /// <summary>
    /// Single delegates set by other code: assigning with = replaces the previous handler, while +=
    /// chains another one.
    /// </summary>
    public BackButtonDelegateEvent onBackButtonClickEvent;
    public BackButtonDelegateEvent onHomeButtonClickEvent;

    [SerializeField] private Button _btnBack;
	[SerializeField] private Button _btnHome;
	[SerializeField] private Text _txtTitle;

    private void Awake()
    {
        _btnBack.onClick.AddListener(OnBackButtonClicked);
        _btnHome.onClick.AddListener(OnHomeButtonClicked);
    }

    /// <summary>
    /// Clearing the delegates drops references to subscribers once the header is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        _btnBack.onClick.RemoveAllListeners();
        _btnHome.onClick.RemoveAllListeners();

        onBackButtonClickEvent = null;
        onHomeButtonClickEvent = null;
    }

    private void OnBackButtonClicked()
    {
        // The sound plays even when no handler is assigned.
        if(onBackButtonClickEvent != null) { onBackButtonClickEvent.Invoke(); }
        GameController.Instance.PlaySFX(SoundName.SFX_SOFT_BUTTON_CLICK);
    }

    private void OnHomeButtonClicked()
    {
        if (onHomeButtonClickEvent != null) { onHomeButtonClickEvent.Invoke(); }
        GameController.Instance.PlaySFX(SoundName.SFX_SOFT_BUTTON_CLICK);
    }

    public void SetVisibleBackButton(bool isShow_)
    {
        _btnBack.gameObject.SetActive(isShow_);
    }

    /// <summary>
    /// Reads activeSelf, the button's own flag, so it can be true while a parent is inactive.
    /// </summary>
    public bool GetVisibleBackButton()
    {
        return _btnBack.gameObject.activeSelf;
    }
    
    public void SetVisibleHomeButton(bool isShow_)
    {
        _btnHome.gameObject.SetActive(isShow_);
    }

    public void SetTitle(string text_)
    {
        _txtTitle.text = text_;
    }
}
