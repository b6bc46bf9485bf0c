/// <summary>
/// Named values shared with older screens.
/// </summary>
public static class Defs
{
    /// <summary>
    /// Game modes by their old names.
    /// </summary>
    public static class GAME_MODE
    {
        public const GameMode CLASSIC = GameMode.Classic;
    }
}
