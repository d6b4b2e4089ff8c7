/*
 * Holds one image record from the global media center: its id, name, URL, size, pixel dimensions,
 * file format and folder.
 */
namespace MS.Miravia.SDK.Model.GlobalMediacenter
{
    public class GlobalImageInfo
    {
        public long id { get; set; }
        public string name { get; set; }
        public string url { get; set; }
        public int size { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public string file_format { get; set; }
        public long folder_id { get; set; }
    }
}
