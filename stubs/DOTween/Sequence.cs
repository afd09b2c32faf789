// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens placed on one timeline. The tweens it owns are driven only by it: each starts
    /// (takes its start value, calls OnStart) when the timeline reaches it.
    /// <para> The timeline runs linearly: an ease set on a sequence is not used. </para>
    /// </summary>
    public sealed class Sequence : Tween
    {
        #region Fields

        private readonly List<Tween> _children = new List<Tween>();
        private readonly List<float> _insertTimes = new List<float>();
        private float _end;
        private float _lastAppendTime;

        #endregion

        #region Constructors

        internal Sequence()
        {
            _ease = Ease.Linear;
        }

        #endregion

        #region Accessors

        internal override float Duration
        {
            get
            {
                return _end;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Places the tween at the current end of the sequence.
        /// </summary>
        public Sequence Append(Tween tween_)
        {
            _lastAppendTime = _end;
            Insert(_end, tween_);
            return this;
        }

        /// <summary>
        /// Places the tween at the start time of the last appended tween.
        /// </summary>
        public Sequence Join(Tween tween_)
        {
            Insert(_lastAppendTime, tween_);
            return this;
        }

        /// <summary>
        /// Extends the end of the sequence by interval_ seconds.
        /// </summary>
        public Sequence AppendInterval(float interval_)
        {
            _end += Math.Max(0f, interval_);
            return this;
        }

        internal override void Rewind()
        {
            base.Rewind();
            foreach (Tween child in _children)
            {
                child.Rewind();
            }
        }

        protected override void Startup()
        {
        }

        protected override void ApplyPosition(double position_, float duration_)
        {
            for (int i = 0; i < _children.Count; i++)
            {
                if (IsDone)
                {
                    return;
                }
                if (position_ >= _insertTimes[i] - TimeTolerance)
                {
                    _children[i].GoTo(position_ - _insertTimes[i]);
                }
            }
        }

        protected override void ApplyEnd()
        {
            foreach (Tween child in _children)
            {
                if (IsDone)
                {
                    return;
                }
                child.GoTo(double.PositiveInfinity);
            }
        }

        protected override void StartLoop()
        {
            ApplyEnd();
            foreach (Tween child in _children)
            {
                child.Rewind();
            }
        }

        protected override void OnKilled()
        {
            foreach (Tween child in _children)
            {
                child.Kill();
            }
        }

        private void Insert(float time_, Tween tween_)
        {
            if (tween_ == null || tween_ == this || tween_._owner != null)
            {
                return;
            }

            tween_._owner = this;
            _children.Add(tween_);
            _insertTimes.Add(time_);
            _end = Math.Max(_end, time_ + tween_.FullDuration);
        }

        #endregion
    }
}
