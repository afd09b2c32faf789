// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

namespace DG.Tweening
{
    /// <summary>
    /// A tween of one value from its value at start to an end value.
    /// </summary>
    public abstract class Tweener : Tween
    {
        #region Constructors

        internal Tweener()
        {
        }

        #endregion
    }
}
