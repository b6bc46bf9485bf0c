/// <summary>
/// The classic slot machines by chapter: ClassicThemeOverlay casts chapter - 1, so chapter 1 is 0,
/// and the chapters run to 20 (ClassicSlotsGameController colours chapters up to 20). The name is
/// the sub mode of the machine's jackpot on the server, parsed back into this enum.
/// </summary>
public enum ClassicThemes
{
    Classic1,
    Classic2,
    Classic3,
    Classic4,
    Classic5,
    Classic6,
    Classic7,
    Classic8,
    Classic9,
    Classic10,
    Classic11,
    Classic12,
    Classic13,
    Classic14,
    Classic15,
    Classic16,
    Classic17,
    Classic18,
    Classic19,
    Classic20
}
