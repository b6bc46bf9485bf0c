/*
 * Lists gradient directions, with None as the zero default value.
 */
namespace Background2D
{
    public enum GradientType
    {
        None,
        Top,
        Down,
        Left,
        Right
    }
}
