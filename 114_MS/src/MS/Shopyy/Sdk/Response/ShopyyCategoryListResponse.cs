/*
 * Reply model for categoryList; categories come as a flat data array, each linked to its parent
 * through parent_id.
 */
namespace MS.Shopyy.Sdk.Response
{
    public class ShopyyCategoryListResponse
    {
        public int code { get; set; }
        public int status { get; set; }
        public Datum[] data { get; set; }

        public class Datum
        {
            public long id { get; set; }
            public string base_name { get; set; }
            public long parent_id { get; set; }
            /// <summary>
            /// listorder is text here, while the ids are longs.
            /// </summary>
            public string listorder { get; set; }
            public string title { get; set; }
            public string keywords { get; set; }
            public string descript { get; set; }
        }
    }
}
