/*
 * Clickable tile that shows a bet type's tier name, rate and quantity, plus a guide image, and
 * reports its BetType through onPayoutOnClicked when pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayoutTag : MonoBehaviour
{
    public delegate void OnPayoutOnClicked(BetType betType);
    public OnPayoutOnClicked onPayoutOnClicked;

    private Button _button;
    private AspectRatioFitter _aspectRatioFitterImgGuide;
    [SerializeField] private Text _txtPayoutTier;
    [SerializeField] private Text _txtBetRate;
    [SerializeField] private Text _txtQuantity;
    [SerializeField] private Image _imgGuide;

    /// <summary>
    /// Needs Awake to have run first, since _button is fetched there.
    /// </summary>
    public bool IsInteractable
    {
        get { return _button.interactable; }
        set { _button.interactable = value; }
    }

    public BetType BetType { get; set; }

    /// <summary>
    /// Adds an AspectRatioFitter to the guide image at runtime in FitInParent mode, so the image
    /// keeps the ratio that SetGuideImage supplies while fitting inside its parent.
    /// </summary>
    private void Awake()
    {
        _button = GetComponent<Button>();
        _aspectRatioFitterImgGuide = _imgGuide.gameObject.AddComponent<AspectRatioFitter>();
        _aspectRatioFitterImgGuide.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
    }

    void Start()
    {
        _button.onClick.AddListener(OnButtonClicked);
    }

    public void SetPayoutTierText(string text_)
    {
        _txtPayoutTier.text = text_;
    }

    public void SetBetRateText(string text_)
    {
        _txtBetRate.text = text_;
    }

    public void SetQuantityText(string text_)
    {
        _txtQuantity.text = text_;
    }

    public void SetGuideImage(Sprite sprite_)
    {
        _imgGuide.sprite = sprite_;
        // The ratio is the width over the height of the sprite's rect, so a 200 by 100 sprite
        // gives 2; sprite_ must not be null.
        float ratio = sprite_.rect.width / sprite_.rect.height;
        SetAspectRatioImageGuide(ratio);
    }

    private void SetAspectRatioImageGuide(float ratio_)
    {
        _aspectRatioFitterImgGuide.aspectRatio = ratio_;
    }

    private void OnButtonClicked()
    {
        if (onPayoutOnClicked != null) { onPayoutOnClicked(BetType); }
            
    }
}
