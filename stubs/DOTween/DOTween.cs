// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Creates tweens and sequences. Each plays by itself from the next frame on.
    /// </summary>
    public static class DOTween
    {
        #region Methods

        /// <summary>
        /// Tweens a float from its value at start to endValue_.
        /// </summary>
        public static Tweener To(DOGetter<float> getter_, DOSetter<float> setter_, float endValue_, float duration_)
        {
            return Create(getter_, setter_, endValue_, duration_, LerpFloat, null, null);
        }

        /// <summary>
        /// Tweens a Vector2 from its value at start to endValue_.
        /// </summary>
        public static Tweener To(DOGetter<Vector2> getter_, DOSetter<Vector2> setter_, Vector2 endValue_, float duration_)
        {
            return Create(getter_, setter_, endValue_, duration_, Vector2.LerpUnclamped, null, null);
        }

        /// <summary>
        /// Tweens only the alpha of a Color to endValue_.
        /// </summary>
        public static Tweener ToAlpha(DOGetter<Color> getter_, DOSetter<Color> setter_, float endValue_, float duration_)
        {
            return Create<float>(() => getter_().a, alpha_ =>
            {
                Color color = getter_();
                color.a = alpha_;
                setter_(color);
            }, endValue_, duration_, LerpFloat, null, null);
        }

        /// <summary>
        /// Creates an empty sequence.
        /// </summary>
        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            DOTweenComponent.Add(sequence);
            return sequence;
        }

        /// <summary>
        /// Creates a tween of a value and sets it playing.
        /// </summary>
        /// <param name="target_">the object the tween changes: the tween is killed once it is destroyed</param>
        internal static Tweener Create<T>(DOGetter<T> getter_, DOSetter<T> setter_, T endValue_, float duration_,
            Func<T, T, float, T> lerp_, Func<T, T> endFromStart_, UnityEngine.Object target_)
        {
            TweenerCore<T> tweener = new TweenerCore<T>(getter_, setter_, endValue_, duration_, lerp_, endFromStart_);
            tweener._target = target_;
            DOTweenComponent.Add(tweener);
            return tweener;
        }

        internal static float LerpFloat(float from_, float to_, float fraction_)
        {
            return from_ + (to_ - from_) * fraction_;
        }

        #endregion
    }
}
