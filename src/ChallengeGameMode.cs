/// <summary>
/// The game a daily challenge belongs to; it says which challenge enum the challenge id is read
/// against.
/// </summary>
public enum ChallengeGameMode
{
    Slots,
    Blackjack,
    Roulette,
    VideoPoker
}
