/// <summary>
/// Pairs a card combination with an integer bet multiplier; the constructor sets both fields.
/// </summary>
public struct VPPayoutData
{
    public CardCombination cardCombination;
    public int betMultiplier;

    public VPPayoutData(CardCombination cardCombination, int p_betMultiplier)
    {
        this.cardCombination = cardCombination;
        this.betMultiplier = p_betMultiplier;
    }
}
