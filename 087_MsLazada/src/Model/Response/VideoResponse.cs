namespace Ms.Lazada.Model.Response
{
    public class InitCreateVideoResponse : ErrorBase
    {
        /// <summary>
        /// upload_id ties later part uploads to this video session.
        /// </summary>
        public string upload_id { set; get; }
        public bool success { set; get; }
        public string result_code { set; get; }
        public string result_message { set; get; }
    }
    /// <summary>
    /// One uploaded part: its number and returned eTag.
    /// </summary>
    public class parts
    {
        public int partNumber { set; get; }
        public string eTag { set; get; }
    }
}
namespace Ms.Lazada.Model.Response
{
    /// <summary>
    /// Answer to one uploaded block; e_tag goes into the parts list of the commit.
    /// </summary>
    public class UploadVideoBlock : ErrorBase
    {
        public string e_tag { set; get; }
        public bool success { set; get; }
    }
    /// <summary>
    /// Answer to the commit of all blocks; video_id names the new video.
    /// </summary>
    public class CompleteCreateVideoResponse : ErrorBase
    {
        public string video_id { set; get; }
        public bool success { set; get; }
    }
    /// <summary>
    /// A video looked up by id: its state, address and cover.
    /// </summary>
    public class UploadVideoResponse : ErrorBase
    {
        public string video_url { set; get; }
        public string cover_url { set; get; }
        public string state { set; get; }
        public bool success { set; get; }
    }
}
