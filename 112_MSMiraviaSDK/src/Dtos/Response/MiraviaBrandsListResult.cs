/*
 * Brand list response holding an array of brand entries; it has no success or error field.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaBrandsListResult
    {
        // 品牌列表
        public MiraviaBrandListResult[] brand_list { get; set; }
    }


    public class MiraviaBrandListResult
    {
        // 品牌名称
        public string brand_name { get; set; }
        // 品牌ID
        public long brand_id { get; set; }
        // 品牌领域,value 为类目ID,多个类目以英文逗号(,)分隔
        public string channel { get; set; }
    }

}
