/// <summary>
/// Rig kinds: BonusThree 0, ScatterThree 1, ScatterFour 2, SmallWin 3, BigWin 4.
/// </summary>
public enum SlotsRigType
{
    BonusThree,

    ScatterThree,

    ScatterFour,

    SmallWin,

    BigWin,

}
