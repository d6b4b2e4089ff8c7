/*
 * Resampling choices for IResize.ResampleMode; the values are explicit, not in declaration order.
 */
namespace JSON.GTA.Utilities.ImageCore
{
   public enum ResampleOption
    {
        Default = 0,
        Low = 1,
        Bilinear = 6,
        Bicubic = 7,
        NearestNeighbor = 5

    }
}
