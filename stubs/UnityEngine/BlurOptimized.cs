// Stand-in for Unity's Standard Assets image effect BlurOptimized: a plain component, nothing is drawn.

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// A blur behind the popups; only enabled or not.
    /// </summary>
    public class BlurOptimized : UnityEngine.MonoBehaviour
    {
    }
}
