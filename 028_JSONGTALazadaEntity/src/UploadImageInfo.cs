/*
 * Tracks one image upload. SourceUrl and Index are fixed by the constructor, while LazadaUrl,
 * IsSuccess and ErrorMessage are set afterwards with the outcome.
 */
using System;

namespace JSON.GTA.Lazada.Entity
{
    public class UploadImageInfo
    {
        public UploadImageInfo(int index, string sourceUrl)
        {
            this.SourceUrl = sourceUrl;
            this.Index = index;
        }

        public string SourceUrl { get; private set; }

        public int Index { get; private set; }

        public string LazadaUrl { get; set; }

        public bool IsSuccess { get; set; }

        public string ErrorMessage { get; set; }
    }
}
