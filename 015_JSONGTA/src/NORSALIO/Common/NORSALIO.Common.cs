/*
 * Contract for saving an image, either from a Bitmap to a file path or from one stream to another.
 */
namespace NORSALIO.Common
{
    public interface IConvert
    {
        void Save(System.Drawing.Bitmap image, string path);
        void Save(System.IO.Stream fromImage, System.IO.Stream toImage);
    }
}
