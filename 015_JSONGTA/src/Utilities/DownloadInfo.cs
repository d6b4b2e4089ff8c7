using JSON.GTA.Entity;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// One image of ImageUtility.BatchDownload: Waiting until its download ends, then Success
    /// with the local file or Error.
    /// </summary>
    public class DownloadInfo
    {
        public DownloadInfo(string uriString)
        {
            UriString = uriString;
            Status = DownloadStatus.Waiting;
        }

        public string UriString { get; private set; }

        public DownloadStatus Status { get; set; }

        public string DownloadFile { get; set; }
    }
}
