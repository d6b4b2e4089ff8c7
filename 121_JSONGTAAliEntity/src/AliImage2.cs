namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A picture of the shop's photo bank.
    /// </summary>
    public class AliImage2
    {
        public AliImage2()
        {
        }

        public AliImage2(long id, string displayName, string url, long groupId, long width, long height, long referenceCount, long fileSize)
        {
            Id = id;
            DisplayName = displayName;
            Url = url;
            GroupId = groupId;
            Width = width;
            Height = height;
            ReferenceCount = referenceCount;
            FileSize = fileSize;
        }

        /// <summary>
        /// A picture as the photo bank lists it: its id and size as text, the numbers possibly missing.
        /// </summary>
        public AliImage2(string id, string displayName, string url, long? groupId, int? width, int? height, int? referenceCount, string fileSize)
            : this(id.ToInt64(0), displayName, url, groupId ?? 0, width ?? 0, height ?? 0, referenceCount ?? 0, fileSize.ToInt64(0))
        {
        }

        public string DisplayName { get; set; }

        public long FileSize { get; set; }

        public long GroupId { get; set; }

        public long Height { get; set; }

        public long Id { get; set; }

        public long ReferenceCount { get; set; }

        public string Url { get; set; }

        public long Width { get; set; }
    }
}
