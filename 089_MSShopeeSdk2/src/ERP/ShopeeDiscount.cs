/*
 * Wraps the discount, item boost and top picks endpoints for one shop, one method per path, each
 * returning whatever typed BaseResponseModel HttpHelper.Request produces. Changes such as add,
 * update, delete, end and boost send their model over POST as a JSON body. GetDiscount and
 * GetDiscountList send theirs over GET as a query string built by HttpHelper.GetUrlString. The two
 * list reads with no model pass null instead. The class keeps no fields of its own, so calls are
 * independent of each other and need no set order.
 */
using MS.Shopee.Sdk2.Enum;
using MS.Shopee.Sdk2.RequestModel;
using MS.Shopee.Sdk2.RequestModel.Discount;
using MS.Shopee.Sdk2.RequestModel.Logistics;
using MS.Shopee.Sdk2.RequestModel.Product;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.Discount;
using MS.Shopee.Sdk2.ResponseModel.Logistics;

namespace MS.Shopee.Sdk2.ERP
{
    public class ShopeeDiscount : ShopeeToolBase
    {
        /// <summary>
        /// The base gets 0 as its third argument, where the global product client passes a merchant
        /// id, and false as its fourth, where the chat client passes true.
        /// </summary>
        public ShopeeDiscount(long shopId, string accessToken) : base(shopId, accessToken, 0L, false)
        {

        }

        /// <summary>
        /// 添加折扣活动
        /// </summary>
        /// <param name="model">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<AddDiscountResponse> AddDiscount(AddDiscountRequest model)
        {
            // Every POST method in this class follows this shape: Common.ToJsonString turns the
            // model into the body, and only the path and the request and response types change
            // from one method to the next.
            return HttpHelper.Request<BaseResponseModel<AddDiscountResponse>>("/discount/add_discount", Common.ToJsonString(model), RequestMethodEnum.POST);
        }
        public BaseResponseModel<AddDiscountItemResponse> AddDiscountItem(AddDiscountItemRequest model)
        {
            return HttpHelper.Request<BaseResponseModel<AddDiscountItemResponse>>("/discount/add_discount_item", Common.ToJsonString(model), RequestMethodEnum.POST);
        }
        public BaseResponseModel<DeleteDiscountResponse> DeleteDiscount(DeleteDiscountRequest model)
        {
            return HttpHelper.Request<BaseResponseModel<DeleteDiscountResponse>>("/discount/delete_discount", Common.ToJsonString(model), RequestMethodEnum.POST);
        }
        public BaseResponseModel<DeleteDiscountItemResponse> DeleteDiscountItem(DeleteDiscountItemRequest model)
        {
            return HttpHelper.Request<BaseResponseModel<DeleteDiscountItemResponse>>("/discount/delete_discount_item", Common.ToJsonString(model), RequestMethodEnum.POST);
        }
        public BaseResponseModel<GetDiscountResponse> GetDiscount(GetDiscountRequest model)
        {
            // Reads render the model into the query string with HttpHelper.GetUrlString and use
            // GET rather than serializing it to JSON.
            return HttpHelper.Request<BaseResponseModel<GetDiscountResponse>>("/discount/get_discount", HttpHelper.GetUrlString(model), RequestMethodEnum.GET);
        }
        public BaseResponseModel<GetDiscountListResponse> GetDiscountList(GetDiscountListRequest model)
        {
            return HttpHelper.Request<BaseResponseModel<GetDiscountListResponse>>("/discount/get_discount_list", HttpHelper.GetUrlString(model), RequestMethodEnum.GET);
        }
        public BaseResponseModel<UpdateDiscountResponse> UpdateDiscount(UpdateDiscountRequest model)
        {
            return HttpHelper.Request<BaseResponseModel<UpdateDiscountResponse>>("/discount/update_discount", Common.ToJsonString(model), RequestMethodEnum.POST);
        }
        public BaseResponseModel<UpdateDiscountItemResponse> UpdateDiscountItem(UpdateDiscountItemRequest model)
        {
            return HttpHelper.Request<BaseResponseModel<UpdateDiscountItemResponse>>("/discount/update_discount_item", Common.ToJsonString(model), RequestMethodEnum.POST);
        }
        public BaseResponseModel<EndDiscountResponse> EndDiscount(EndDiscountRequest model)
        {
            return HttpHelper.Request<BaseResponseModel<EndDiscountResponse>>("/discount/end_discount", Common.ToJsonString(model), RequestMethodEnum.POST);
        }
        public BaseResponseModel<BoostItemResponse> BoostItem(BoostItemRequest model)
        {
            // Boosting uses a /product path rather than /discount, yet it runs through this client
            // with the same constructor arguments.
            return HttpHelper.Request<BaseResponseModel<BoostItemResponse>>("/product/boost_item", Common.ToJsonString(model), RequestMethodEnum.POST);
        }
        public BaseResponseModel<GetBoostedListResponse> GetBoostedList()
        {
            // There is no request model here, so null is passed where the other methods pass a
            // body or query string.
            return HttpHelper.Request<BaseResponseModel<GetBoostedListResponse>>("/product/get_boosted_list", null, RequestMethodEnum.GET);
        }
        public BaseResponseModel<GetTopPicksListResponse> GetTopPicksList()
        {
            // This is the same parameterless GET pattern as GetBoostedList, aimed at the top picks
            // path.
            return HttpHelper.Request<BaseResponseModel<GetTopPicksListResponse>>("/top_picks/get_top_picks_list", null, RequestMethodEnum.GET);
        }
        public BaseResponseModel<AddTopPicksResponse> AddTopPicks(AddTopPicksRequest model)
        {
            // Adding, updating and deleting top picks all POST JSON bodies, in the same way as the
            // discount writes above.
            return HttpHelper.Request<BaseResponseModel<AddTopPicksResponse>>("/top_picks/add_top_picks", Common.ToJsonString(model), RequestMethodEnum.POST);
        }
        public BaseResponseModel<UpdateTopPicksResponse> UpdateTopPicks(UpdateTopPicksRequest model)
        {
            return HttpHelper.Request<BaseResponseModel<UpdateTopPicksResponse>>("/top_picks/update_top_picks", Common.ToJsonString(model), RequestMethodEnum.POST);
        }
        public BaseResponseModel<DeleteTopPicksResponse> DeleteTopPicks(DeleteTopPicksRequest model)
        {
            return HttpHelper.Request<BaseResponseModel<DeleteTopPicksResponse>>("/top_picks/delete_top_picks", Common.ToJsonString(model), RequestMethodEnum.POST);
        }
    }
}
