/*
 * Declares small shared types: a popup contract with Open and Close, prefab keys, and sound
 * identifiers.
 */
using UnityEngine;

public interface IPopup
{
    void Open();
    void Close();
}

public enum PrefabKey
{
    CHIP,
    ROULETTE_CUTOFF,
    ANALYSIS_ITEM,
    LANGUAGE_ITEM,
}

public enum SoundName
{
    /// <summary>
    /// Starting at 0 makes each later name's value equal its position; for example, SFX_BEEP is 2.
    /// </summary>
    SFX_SOLID_BUTTON_CLICK = 0,
    SFX_SOFT_BUTTON_CLICK,
    SFX_BEEP,
    SFX_TOGGLE,
    SFX_TICK,
    SFX_CORRECT_ANSWER,
    SFX_WRONG_ANSWER,
    SFX_POPUP,
    SFX_WHEEL_SPINNING,
    SFX_BALL_SPINNING,
    SFX_TIMER_COUNTING,
    SFX_LOSE,
    SFX_WIN,
    SFX_WIN_FIRE_CREACKERS,
    SFS_PLACE_CHIP,
}
