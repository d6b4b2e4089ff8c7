/*
 * Wraps the shop's top picks endpoints: one GET list call, plus add, update and delete as POST
 * calls. The request and response models come from the discount model namespaces.
 */
using MS.Shopee.Sdk2.RequestModel.Discount;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.Discount;

namespace MS.Shopee.Sdk2.API
{
    /// <summary>
    /// 热卖活动接口
    /// </summary>
    public class ShopeeTopPick : ShopeeBase
    {
        public ShopeeTopPick(long shopId, string accessToken) : base(shopId, accessToken)
        {
        }
        /// <summary>
        /// 获取热卖明细
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<GetTopPicksListResponse> GetTopPicksList()
        {
            // No parameters, so the whole list is returned in one call.
            return Get<GetTopPicksListResponse>("/api/v2/top_picks/get_top_picks_list");
        }

        /// <summary>
        /// 创建热卖
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<AddTopPicksResponse> AddTopPicks(AddTopPicksRequest req)
        {
            // The request goes out as a JSON body without null properties, and a failure message
            // comes back already translated.
            return Post<AddTopPicksResponse>("/api/v2/top_picks/add_top_picks", req);

        }

        /// <summary>
        /// 更新热卖
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<UpdateTopPicksResponse> UpdateTopPicks(UpdateTopPicksRequest req)
        {
            return Post<UpdateTopPicksResponse>("/api/v2/top_picks/update_top_picks", req);
        }

        /// <summary>
        /// 删除热卖
        /// </summary>
        public BaseResponseModel<DeleteTopPicksResponse> DeleteTopPicks(DeleteTopPicksRequest req)
        {
            return Post<DeleteTopPicksResponse>("/api/v2/top_picks/delete_top_picks", req);
        }
    }
}
