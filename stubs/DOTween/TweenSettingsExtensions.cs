// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Settings of a tween, chained: each returns the tween with its own type.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        #region Methods

        public static T SetEase<T>(this T tween_, Ease ease_) where T : Tween
        {
            if (tween_ != null)
            {
                tween_._ease = ease_;
                tween_._easeCurve = null;
            }
            return tween_;
        }

        /// <summary>
        /// Eases with the curve: the eased fraction at time fraction t is curve_.Evaluate(t).
        /// </summary>
        public static T SetEase<T>(this T tween_, AnimationCurve curve_) where T : Tween
        {
            if (tween_ != null && curve_ != null)
            {
                tween_._easeCurve = curve_;
            }
            return tween_;
        }

        /// <summary>
        /// Waits delay_ seconds before the tween starts.
        /// </summary>
        public static T SetDelay<T>(this T tween_, float delay_) where T : Tween
        {
            if (tween_ != null)
            {
                tween_._delay = delay_;
            }
            return tween_;
        }

        /// <summary>
        /// Plays the tween loops_ times, each from its start value; -1 loops forever.
        /// </summary>
        public static T SetLoops<T>(this T tween_, int loops_) where T : Tween
        {
            if (tween_ != null)
            {
                tween_._loops = loops_;
            }
            return tween_;
        }

        /// <summary>
        /// Called once when the tween starts, after its delay.
        /// </summary>
        public static T OnStart<T>(this T tween_, TweenCallback action_) where T : Tween
        {
            if (tween_ != null)
            {
                tween_._onStart = action_;
            }
            return tween_;
        }

        /// <summary>
        /// Called once when the tween has reached its end after its last loop.
        /// </summary>
        public static T OnComplete<T>(this T tween_, TweenCallback action_) where T : Tween
        {
            if (tween_ != null)
            {
                tween_._onComplete = action_;
            }
            return tween_;
        }

        /// <summary>
        /// Tweens play as soon as they are created and are never paused, so this only returns the tween.
        /// </summary>
        public static T Play<T>(this T tween_) where T : Tween
        {
            return tween_;
        }

        #endregion
    }
}
