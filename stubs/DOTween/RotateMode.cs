// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

namespace DG.Tweening
{
    /// <summary>
    /// How a rotation tween reaches its target.
    /// </summary>
    public enum RotateMode
    {
        /// <summary>The Euler angles go numerically to the target, so several rounds are possible.</summary>
        FastBeyond360,
        /// <summary>The given angles are added to the current local Euler angles.</summary>
        LocalAxisAdd,
    }
}
