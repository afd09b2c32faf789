// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

using System;

namespace DG.Tweening.Core
{
    /// <summary>
    /// The standard easing formulas: a time fraction in [0, 1] to an eased fraction.
    /// </summary>
    internal static class EaseManager
    {
        #region Methods

        public static float Evaluate(Ease ease_, float t_)
        {
            switch (ease_)
            {
                case Ease.Linear:
                    return t_;
                case Ease.OutQuad:
                    return 1f - (1f - t_) * (1f - t_);
                case Ease.InCubic:
                    return t_ * t_ * t_;
                case Ease.InExpo:
                    return t_ <= 0f ? 0f : (float)Math.Pow(2, 10 * (t_ - 1));
                case Ease.OutExpo:
                    return t_ >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t_);
                case Ease.InQuint:
                    return t_ * t_ * t_ * t_ * t_;
                case Ease.OutQuint:
                    return 1f - (float)Math.Pow(1f - t_, 5);
                case Ease.InOutQuint:
                    return t_ < 0.5f ? 16f * t_ * t_ * t_ * t_ * t_ : 1f - (float)Math.Pow(-2f * t_ + 2f, 5) / 2f;
                // Other eases play linear in this stub; DOTween has a formula for each.
                default:
                    return t_;
            }
        }

        #endregion
    }
}
