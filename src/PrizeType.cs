/// <summary>
/// Prize tiers Minor, Major and Mega, valued 0, 1 and 2.
/// </summary>
public enum PrizeType
{
    Minor,
    Major,
    Mega

}
