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
