using System;

namespace JSON.GTA.Caching
{
    /// <summary>
    /// The end of one ImageDownloader job: the cached file, or the error, and the caller's tag.
    /// </summary>
    public class ImageDownlaodResult
    {
        public string UriString { get; set; }

        public string LocalFile { get; set; }

        public Exception Error { get; set; }

        public object Tag { get; set; }
    }
}
