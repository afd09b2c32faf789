// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

namespace DG.Tweening
{
    /// <summary>
    /// The easing functions a tween can use. OutQuad is the default.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InCubic,
        InExpo,
        OutExpo,
        InQuint,
        OutQuint,
        InOutQuint,
    }
}
