/*
 * Lists which edges a vignette covers, with None as the zero default.
 */
namespace Background2D
{
    public enum VignettingType
    {
        None,
        AllSides,
        TopAndBottom,
        LeftAndRight,
        Top,
        Bottom,
        Left,
        Right
    }
}
