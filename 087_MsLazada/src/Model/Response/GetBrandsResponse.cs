/*
 * Maps an unpaged brand list: data is an array of brands, each with its name, id, global
 * identifier and English name.
 */
namespace Ms.Lazada.Model.Response
{
    public class GetBrandsResponse: ErrorBase
    {
        public Datum[] data { get; set; }
        public class Datum
        {
            public string name { get; set; }
            public long brand_id { get; set; }
            public string global_identifier { get; set; }
            public string name_en { get; set; }
        }     
    }
}
