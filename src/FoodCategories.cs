/// <summary>
/// The food a mansion room's collect buttons give; each is the index of the room's collect slot
/// and of its button, 0 to 2.
/// </summary>
public static class FoodCategories
{
    public const int Donut = 0;
    public const int Pizza = 1;
    public const int HotDog = 2;
}
