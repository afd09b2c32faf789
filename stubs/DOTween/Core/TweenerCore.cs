// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

using System;

namespace DG.Tweening.Core
{
    /// <summary>
    /// A Tweener of a value of type T through a getter and a setter.
    /// </summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        #region Fields

        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly T _endValue;
        private readonly float _duration;
        private readonly Func<T, T, float, T> _lerp;
        private readonly Func<T, T> _endFromStart;

        private T _startValue;
        private T _finalValue;
        private bool _hasStartValue;

        #endregion

        #region Constructors

        /// <param name="lerp_">value between two values at an eased fraction (not clamped)</param>
        /// <param name="endFromStart_">when set, the end value is computed from the start value</param>
        public TweenerCore(DOGetter<T> getter_, DOSetter<T> setter_, T endValue_, float duration_,
            Func<T, T, float, T> lerp_, Func<T, T> endFromStart_)
        {
            _getter = getter_;
            _setter = setter_;
            _endValue = endValue_;
            _duration = duration_;
            _lerp = lerp_;
            _endFromStart = endFromStart_;
        }

        #endregion

        #region Accessors

        internal override float Duration
        {
            get
            {
                return _duration;
            }
        }

        #endregion

        #region Methods

        protected override void Startup()
        {
            if (_hasStartValue)
            {
                return;
            }

            _startValue = _getter();
            _finalValue = _endFromStart != null ? _endFromStart(_startValue) : _endValue;
            _hasStartValue = true;
        }

        protected override void ApplyPosition(double position_, float duration_)
        {
            _setter(_lerp(_startValue, _finalValue, EvaluateEase((float)(position_ / duration_))));
        }

        protected override void ApplyEnd()
        {
            _setter(_finalValue);
        }

        #endregion
    }
}
