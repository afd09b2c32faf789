// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// The hidden persistent component on "[DOTween]" that advances the running tweens every frame.
    /// <para> The tweens live on the component itself: when the engine destroys it, they die with it. </para>
    /// </summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        #region Fields

        private static DOTweenComponent _instance;

        private readonly List<Tween> _tweens = new List<Tween>();

        #endregion

        #region Methods

        /// <summary>
        /// Sets a new tween playing from the next frame on; creates the component on first use.
        /// </summary>
        public static void Add(Tween tween_)
        {
            if (_instance == null)
            {
                GameObject host = new GameObject("[DOTween]");
                _instance = host.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(host);
            }

            tween_._createdInFrame = Time.frameCount;
            _instance._tweens.Add(tween_);
        }

        private void Update()
        {
            if (_tweens.Count == 0)
            {
                return;
            }

            int frame = Time.frameCount;
            float deltaTime = Time.deltaTime;
            Tween[] tweens = _tweens.ToArray();

            foreach (Tween tween in tweens)
            {
                // Created in this very frame: it starts on the next one.
                if (tween._owner != null || tween.IsDone || tween._createdInFrame == frame)
                {
                    continue;
                }

                try
                {
                    tween.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    tween.Kill();
                }
            }

            _tweens.RemoveAll(tween_ => tween_._owner != null || tween_.IsDone);
        }

        #endregion
    }
}
