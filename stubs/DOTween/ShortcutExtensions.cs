// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens of a Transform or an AudioSource. Each is killed once its target is destroyed.
    /// </summary>
    public static class ShortcutExtensions
    {
        #region Transform

        /// <summary>
        /// Tweens the local scale to endValue_ on every axis.
        /// </summary>
        public static Tweener DOScale(this Transform target_, float endValue_, float duration_)
        {
            return DOTween.Create(() => target_.localScale, scale_ => target_.localScale = scale_,
                new Vector3(endValue_, endValue_, endValue_), duration_, Vector3.LerpUnclamped, null, target_);
        }

        /// <summary>
        /// Tweens the local Euler angles: FastBeyond360 goes numerically to endValue_ (several rounds possible),
        /// LocalAxisAdd adds endValue_ to the angles at start.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target_, Vector3 endValue_, float duration_, RotateMode mode_)
        {
            if (mode_ == RotateMode.LocalAxisAdd)
            {
                return AddLocalRotation(target_, endValue_, duration_);
            }

            return DOTween.Create(() => target_.localEulerAngles, angles_ => target_.localEulerAngles = angles_,
                endValue_, duration_, Vector3.LerpUnclamped, null, target_);
        }

        /// <summary>
        /// Tweens the world Euler angles: FastBeyond360 goes numerically to endValue_ (several rounds possible),
        /// LocalAxisAdd adds endValue_ to the local angles at start.
        /// </summary>
        public static Tweener DORotate(this Transform target_, Vector3 endValue_, float duration_, RotateMode mode_)
        {
            if (mode_ == RotateMode.LocalAxisAdd)
            {
                return AddLocalRotation(target_, endValue_, duration_);
            }

            return DOTween.Create(() => target_.eulerAngles, angles_ => target_.eulerAngles = angles_,
                endValue_, duration_, Vector3.LerpUnclamped, null, target_);
        }

        private static Tweener AddLocalRotation(Transform target_, Vector3 angles_, float duration_)
        {
            return DOTween.Create(() => target_.localEulerAngles, value_ => target_.localEulerAngles = value_,
                angles_, duration_, Vector3.LerpUnclamped, start_ => start_ + angles_, target_);
        }

        #endregion

        #region AudioSource

        /// <summary>
        /// Tweens the volume to endValue_.
        /// </summary>
        public static Tweener DOFade(this AudioSource target_, float endValue_, float duration_)
        {
            return DOTween.Create(() => target_.volume, volume_ => target_.volume = volume_,
                endValue_, duration_, DOTween.LerpFloat, null, target_);
        }

        /// <summary>
        /// Tweens the pitch to endValue_.
        /// </summary>
        public static Tweener DOPitch(this AudioSource target_, float endValue_, float duration_)
        {
            return DOTween.Create(() => target_.pitch, pitch_ => target_.pitch = pitch_,
                endValue_, duration_, DOTween.LerpFloat, null, target_);
        }

        #endregion
    }
}
