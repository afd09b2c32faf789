// Replacement of DOTween for the Roulette Trainer, written from its callers (not DOTween's code).

namespace DG.Tweening.Core
{
    /// <summary>
    /// Writes a new value to what a tween changes.
    /// </summary>
    public delegate void DOSetter<in T>(T newValue_);
}
