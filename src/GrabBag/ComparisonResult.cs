/*
 * Three-way result of comparing two values: greater, equal or less.
 */
namespace ALDARO.GrabBag
{
    public enum ComparisonResult
    {
        GreaterThan,
        EqualTo,
        LessThan
    }
}
