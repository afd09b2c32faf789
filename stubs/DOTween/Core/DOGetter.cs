// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

namespace DG.Tweening.Core
{
    /// <summary>
    /// Reads the current value of what a tween changes.
    /// </summary>
    public delegate T DOGetter<out T>();
}
