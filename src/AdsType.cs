/*
 * Ad placements the game tells apart. Each carries a lowercase key in its Description attribute;
 * for example, DoubleCoinsAfterRace maps to "doubleCoinsAfterRace".
 */
using System;
using System.ComponentModel;

[Serializable]
public enum AdsType
{
    [Description("doubleCoinsBeforeRace")]
    DoubleCoinsBeforeRace,
    [Description("doubleDurabilityBeforeRace")]
    DoubleDurabilityBeforeRace,
    [Description("doubleSpeedBeforeRace")]
    DoubleSpeedBeforeRace,
    [Description("doubleCoinsAfterRace")]
    DoubleCoinsAfterRace,
    [Description("continueRaceAfterCrash")]
    ContinueRaceAfterCrash,
    [Description("coins")]
    Coins,
    [Description("levelVideo")]
    levelVideo
}
