/*
 * Types for uploading a file or a numbered video part as raw bytes.
 */
namespace MS.Shopee.Sdk2.RequestModel.MediaSpace
{
    public class FileUploadInfo
    {
        public string FileName { get; set; }
        public byte[] FileContent { get;set; }
    }
    public class UploadVideoPartRequestModel
    {
        public string video_upload_id { get; set; }
        public int part_seq { get; set; }
        /// <summary>
        /// Nothing here computes this string; it stays null unless the caller sets it.
        /// </summary>
        public string content_md5 { get; set; }
        public byte[] part_content { get; set; }
    }
}
