/*
 * Tolerance levels Strong, Normal and Weak, then Manual at value 3.
 */
namespace FuzzyString
{
    public enum FuzzyStringComparisonTolerance
    {
        Strong,
        Normal,
        Weak,
        Manual,
    }
}
