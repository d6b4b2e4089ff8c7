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
