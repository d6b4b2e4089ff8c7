/*
 * Contract that turns an Image into a resized Bitmap, using ResampleMode.
 */
using System.Drawing;

namespace JSON.GTA.Utilities.ImageCore
{
    public interface IResize
    {
        Bitmap Resize(Image image);

        ResampleOption ResampleMode { get; set; }
    }
}
