/*
 * Reports one picture uploaded to the photo bank, with its size and the bank's total and used
 * space.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A picture uploaded to the photo bank, and the bank's space after it.
    /// </summary>
    public class UploadImageResult
    {
        /// <summary>
        /// Missing numbers become 0: a reply without width or sizes gives Width 0 and UsedSize 0,
        /// so a 0 can mean unknown as well as a real zero.
        /// </summary>
        public UploadImageResult(string fileName, string url, UploadImageStatus status, int? width, int? height, double? totalSize, double? usedSize)
        {
            FileName = fileName;
            Url = url;
            Status = status;
            Width = width ?? 0;
            Height = height ?? 0;
            TotalSize = totalSize ?? 0;
            UsedSize = usedSize ?? 0;
        }

        public string FileName { get; set; }

        public string Url { get; set; }

        public UploadImageStatus Status { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public double TotalSize { get; set; }

        public double UsedSize { get; set; }
    }
}
