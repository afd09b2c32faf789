/*
 * Component that holds one difficulty value on a scene object.
 */
using UnityEngine;

public class GuessSpinningNumberDifficultyEnum : MonoBehaviour
{
    public GuessSpinningNumberManager.GuessSpinningNumberDifficulty value;
}
