/*
 * Reply model for brandList, fetched by BrandList with only the core token; brands sit under
 * data.list.
 */
using System.Collections.Generic;

namespace MS.Shopyy.Sdk.Response
{
    /// <summary>
    /// 品牌
    /// </summary>
    public class ShopyyBrandListResponse
    {
        public int code { get; set; }
        public int status { get; set; }
        public Data data { get; set; }

        public class Data
        {
            public List[] list { get; set; }
        }

        /// <summary>
        /// Brand row; inside this class the nested List name shadows the generic List type.
        /// </summary>
        public class List
        {
            public long id { get; set; }
            public string base_name { get; set; }
           
            public string title { get; set; }
            public string keywords { get; set; }
            public string descript { get; set; }
        }
    }
}
