using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Guess spinning number enum
/// <para> Description: GuessSpinningNumberManager enums </para>
/// </summary>
public class GuessSpinningNumberSpinTypeEnum : MonoBehaviour
{
    /// <summary>
    /// Serialized so each object carries its own spin type, set in the Inspector.
    /// </summary>
    public GuessSpinningNumberManager.GuessSpinningNumberSpinType value;
}
