// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

namespace DG.Tweening
{
    /// <summary>
    /// A callback without parameters, for OnStart and OnComplete.
    /// </summary>
    public delegate void TweenCallback();
}
