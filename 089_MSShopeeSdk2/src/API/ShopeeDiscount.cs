/*
 * Wraps the shop discount endpoints: reads go out as GET with the request as query parameters, and
 * create, change, end and delete calls go out as POST with the request as a JSON body. Every
 * method returns the standard envelope, with failure messages already translated by the base
 * class.
 */
using MS.Shopee.Sdk2.RequestModel.Discount;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.Discount;
namespace MS.Shopee.Sdk2.API
{
    /// <summary>
    /// 折扣接口
    /// </summary>
    public class ShopeeDiscount : ShopeeBase
    {
        /// <summary>
        /// Builds only non-CN clients, so URLs come from `GetHttpUrlByToken`.
        /// </summary>
        public ShopeeDiscount(long shopId, string accessToken) : base(shopId, accessToken)
        {
        }
        public BaseResponseModel<GetDiscountResponse> GetDiscount(GetDiscountRequest req)
        {
            // The request object's properties become the query string.
            return Get<GetDiscountResponse>("/api/v2/discount/get_discount", req);
        }

        public BaseResponseModel<GetDiscountListResponse> GetDiscountList(GetDiscountListRequest req)
        {
            return Get<GetDiscountListResponse>("/api/v2/discount/get_discount_list", req);

        }

        public BaseResponseModel<DeleteDiscountResponse> DeleteDiscount(DeleteDiscountRequest req)
        {
            // The request is sent as a JSON body with null properties left out.
            return Post<DeleteDiscountResponse>("/api/v2/discount/delete_discount", req);

        }

        public BaseResponseModel<AddDiscountResponse> AddDiscount(AddDiscountRequest req)
        {
            return Post<AddDiscountResponse>("/api/v2/discount/add_discount", req);
        }

        public BaseResponseModel<AddDiscountItemResponse> AddDiscountItem(AddDiscountItemRequest req)
        {
            return Post<AddDiscountItemResponse>("/api/v2/discount/add_discount_item", req);

        }

        public BaseResponseModel<UpdateDiscountResponse> UpdateDiscount(UpdateDiscountRequest req)
        {
            return Post<UpdateDiscountResponse>("/api/v2/discount/update_discount", req);

        }

        public BaseResponseModel<UpdateDiscountItemResponse> UpdateDiscountItem(UpdateDiscountItemRequest req)
        {
            return Post<UpdateDiscountItemResponse>("/api/v2/discount/update_discount_item", req);
        }

        public BaseResponseModel<DeleteDiscountItemResponse> DeleteDiscountItem(DeleteDiscountItemRequest req)
        {
            return Post<DeleteDiscountItemResponse>("/api/v2/discount/delete_discount_item", req);
        }

        public BaseResponseModel<EndDiscountResponse> EndDiscount(EndDiscountRequest req)
        {
            return Post<EndDiscountResponse>("/api/v2/discount/end_discount", req);

        }

    }

}
