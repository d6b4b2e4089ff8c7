namespace GTA.AliTranslate.SdkModel
{
    /// <summary>
    /// What became of one image in the white-background tool: whether a white-background copy was
    /// made. The platforms' versions name the made copy differently; all those names mean the same.
    /// </summary>
    public enum ImageTpye
    {
        OriginalImage = 0,
        主图 = 1,
        Master = 主图,
        Multiple = 主图,
        Success = 主图,
        White = 主图,
        WhiteScreenMatting = 主图
    }

    /// <summary>
    /// One image put through the white-background tool: its address, the white-background copy's
    /// address (OpaqueUrl) and what became of it.
    /// </summary>
    public class PicturesOfWhiteEntity
    {
        public string ImageUrl { get; set; }

        public string OpaqueUrl { get; set; }

        public ImageTpye Type { get; set; }

        /// <summary>Why no copy was made, when none was.</summary>
        public string Message { get; set; }
    }
}
