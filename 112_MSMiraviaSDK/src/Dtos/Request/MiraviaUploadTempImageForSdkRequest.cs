/*
 * Holds raw image bytes and a file name for a temporary upload.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class MiraviaUploadTempImageForSdkRequest
    {
        public byte[] FileData { get; set; }
        public string FileName { get; set; }
    }
}
