/*
 * Ways an image can be fitted into its area: fill, fit, center or stretch.
 */
namespace ALDARO.Screens.Templates
{
    public enum ImageFillMode
    {
        Fill,
        Fit,
        Center,
        Stretch
    }
}
