/// <summary>
/// Four prize subtypes, valued 0 to 3 in declaration order.
/// </summary>
public enum PrizeSubType
{
    PrizeSub_1,
    PrizeSub_2,
    PrizeSub_3,
    PrizeSub_4

}
