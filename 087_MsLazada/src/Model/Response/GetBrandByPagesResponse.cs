/*
 * Maps a paged brand listing: data carries the paging figures (start row, page index, total pages,
 * page size, total records), and module holds the brands on this page, each with its name, id,
 * global identifier and English name.
 */
namespace Ms.Lazada.Model.Response
{
    public class GetBrandByPagesResponse : ErrorBase
    {
        public Data data { get; set; }
        public class Data
        {
            public bool enable_total { get; set; }
            public int start_row { get; set; }
            public int page_index { get; set; }
            public int total_page { get; set; }
            public int page_size { get; set; }
            public int total_record { get; set; }
            public module[] module { get; set; }
        }
        public class module
        {
            public string name { get; set; }
            public long brand_id { get; set; }
            public string global_identifier { get; set; }
            public string name_en { get; set; }
           
        }
    }
}
