/*
 * Crop shapes for images: rectangle, square or wide.
 */
namespace FenroRio.ViewModels
{
    public enum CutType
    {
        Rectangle,
        Square,
        Wide
    }
}
