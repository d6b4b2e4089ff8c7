/*
 * Request for addCategory: names in category_res_ go out as the single JSON string field
 * category_res, because the JsonIgnore list never reaches Conver's map.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MS.Shopyy.Sdk.Request
{
    public class ShopyyAddCategoryRequest
    {
        [JsonIgnore]
        public List<CategoryRes> category_res_ { get; set; }

        /// <summary>
        /// category_res	[{name:"分类"},{name:"分类"}]	
        /// </summary>
        public string category_res
        {
            get
            {
                // A null list becomes the text null, which Conver still sends.
                return JsonConvert.SerializeObject(this.category_res_);
            }
        }
    }

    public class CategoryRes
    {
        /// <summary>
        /// 分类名称
        /// </summary>
        public string name { get; set; }
    }
}
