/*
 * Variations of an item: tier_variation uses the RequestModel type, and each Model is shared with
 * AddModelResponseModel.
 */
using MS.Shopee.Sdk2.RequestModel;
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetModelListResponseModel
    {
        public List<MS.Shopee.Sdk2.RequestModel.Tier_variation> tier_variation { get; set; }
        public List<Model> model { get; set; }
    }

    /// <summary>
    /// A local tier variation shape whose options carry text and an ImageInfo.
    /// </summary>
    public class GetModelList_Tier_variation
    {
        public string name { get; set; }
        public List<Option_list> option_list { get; set; }
    }
    public class Option_list
    {
        /// <summary>
        /// 分类属性值
        /// </summary>
        public string option { get; set; }
        public ImageInfo image { get; set; }
    }
}
