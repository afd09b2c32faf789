// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// What every tween and sequence shares: delay, ease, loops, callbacks and the timing that drives them.
    /// <para> A tween plays by itself once created: the hidden [DOTween] component advances it every frame,
    /// unless a Sequence owns it, then only that Sequence drives it. </para>
    /// </summary>
    public abstract class Tween
    {
        #region Fields

        /// <summary>
        /// Times this close count as equal, so that a tween of 0.5 s ends in the 30th frame of 1/60 s.
        /// </summary>
        internal const double TimeTolerance = 1e-5;

        internal float _delay;
        internal int _loops = 1;
        internal Ease _ease = Ease.OutQuad;
        internal AnimationCurve _easeCurve;
        internal TweenCallback _onStart;
        internal TweenCallback _onComplete;
        internal Sequence _owner;
        internal object _target;
        internal int _createdInFrame;

        private double _elapsed;
        private int _currentLoop;
        private bool _isStarted;
        private bool _isCompleted;
        private bool _isKilled;

        #endregion

        #region Constructors

        internal Tween()
        {
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Length of one loop, without the delay.
        /// </summary>
        internal abstract float Duration { get; }

        /// <summary>
        /// Number of loops to play; -1 means forever (only when no Sequence owns the tween).
        /// </summary>
        internal int LoopCount
        {
            get
            {
                if (_loops < 0)
                {
                    return _owner != null ? 1 : -1;
                }
                return Math.Max(1, _loops);
            }
        }

        /// <summary>
        /// Delay plus every loop: the room the tween takes in a Sequence.
        /// </summary>
        internal float FullDuration
        {
            get
            {
                return _delay + Duration * Math.Max(1, _loops);
            }
        }

        internal bool IsDone
        {
            get
            {
                return _isKilled || _isCompleted;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Stops the tween for good; with complete_ it first jumps to its end (end value, OnComplete).
        /// </summary>
        public void Kill(bool complete_ = false)
        {
            if (_isKilled)
            {
                return;
            }

            if (complete_ && !_isCompleted && !IsTargetDestroyed())
            {
                Finish();
            }

            _isKilled = true;
            OnKilled();
        }

        /// <summary>
        /// Moves the tween on by the frame's time (the tween is on its own).
        /// Returns true when it is over.
        /// </summary>
        internal bool Advance(float deltaTime_)
        {
            _elapsed += deltaTime_;
            return GoTo(_elapsed);
        }

        /// <summary>
        /// Brings the tween to the time time_ since it was placed (delay included).
        /// Time only moves forward. Returns true when the tween is over.
        /// </summary>
        internal bool GoTo(double time_)
        {
            if (IsDone)
            {
                return true;
            }

            if (IsTargetDestroyed())
            {
                Kill();
                return true;
            }

            if (time_ < _delay - TimeTolerance)
            {
                return false;
            }

            if (!_isStarted)
            {
                Begin();
                if (IsDone)
                {
                    return true;
                }
            }

            double position = Math.Max(0.0, time_ - _delay);
            float duration = Duration;
            int loops = LoopCount;

            if (duration <= 0f || (loops > 0 && position >= (double)duration * loops - TimeTolerance))
            {
                Finish();
                return true;
            }

            int loop = (int)Math.Floor((position + TimeTolerance) / duration);
            if (loop != _currentLoop)
            {
                _currentLoop = loop;
                StartLoop();
            }

            ApplyPosition(Math.Max(0.0, position - (double)loop * duration), duration);
            return IsDone;
        }

        /// <summary>
        /// Makes the tween as new (not started, not completed), for a Sequence that loops.
        /// A tween keeps the start value it took the first time.
        /// </summary>
        internal virtual void Rewind()
        {
            _elapsed = 0.0;
            _currentLoop = 0;
            _isStarted = false;
            _isCompleted = false;
        }

        internal float EvaluateEase(float fraction_)
        {
            if (_easeCurve != null)
            {
                return _easeCurve.Evaluate(fraction_);
            }
            return EaseManager.Evaluate(_ease, fraction_);
        }

        /// <summary>
        /// Takes the start values, when the tween starts (after its delay).
        /// </summary>
        protected abstract void Startup();

        /// <summary>
        /// Shows the tween at position_ seconds into the current loop of length duration_.
        /// </summary>
        protected abstract void ApplyPosition(double position_, float duration_);

        /// <summary>
        /// Shows the tween at its very end.
        /// </summary>
        protected abstract void ApplyEnd();

        protected virtual void StartLoop()
        {
        }

        protected virtual void OnKilled()
        {
        }

        private void Begin()
        {
            _isStarted = true;
            Startup();
            Call(_onStart);
        }

        private void Finish()
        {
            if (!_isStarted)
            {
                Begin();
                if (IsDone)
                {
                    return;
                }
            }

            ApplyEnd();
            _isCompleted = true;
            Call(_onComplete);
        }

        private bool IsTargetDestroyed()
        {
            UnityEngine.Object unityObject = _target as UnityEngine.Object;
            return (object)unityObject != null && unityObject == null;
        }

        private static void Call(TweenCallback callback_)
        {
            if (callback_ == null)
            {
                return;
            }

            try
            {
                callback_();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        #endregion
    }
}
