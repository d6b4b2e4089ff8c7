/*
 * Carries the text and color of a remark for the record given by id.
 */
namespace GTA.Collect.Model.CollectBox
{
    public class AddRemarkReq
    {
        public int id { get; set; }

        public string Content { get; set; }

        public string Color { get; set; }
    }
}
