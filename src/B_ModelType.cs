/// <summary>
/// A bingo ball's column, B I N G O, and SPECIAL for the free centre ball (the default ball).
/// </summary>
public enum B_ModelType
{
    TYPE_B,
    TYPE_I,
    TYPE_N,
    TYPE_G,
    TYPE_O,
    SPECIAL
}
