/*
 * Wraps the shop category endpoints for one shop. Each method hands a fixed endpoint path and its
 * request object to the inherited Get or Post, which return the typed BaseResponseModel wrapper
 * unchanged. Listing calls use Get, and calls that add, update or delete use Post. The constructor
 * passes the shop id, access token and false on to ShopeeBase.
 */
using MS.Shopee.Sdk2.RequestModel.ShopCategory;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.ShopCategory;

namespace MS.Shopee.Sdk2.API
{
    public class ShopeeShopCategory : ShopeeBase
    {
        public ShopeeShopCategory(long shopId, string accessToken) : base(shopId, accessToken, false)
        {

        }

        /// <summary>
        /// 获取商店类别数据
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<GetShopCategoryListResponseModel> GetShopCategoryList(GetShopCategoryListRequest req)
        {
            // The request model is passed as is to Get, so any paging or filter values it holds go
            // out with the call.
            return Get<GetShopCategoryListResponseModel>("/api/v2/shop_category/get_shop_category_list", req);
        }

        /// <summary>
        /// 增加商店类别
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<AddShopCategoryListResponseModel> AddShopCategory(AddShopCategoryRequest req)
        {
            return Post<AddShopCategoryListResponseModel>("/api/v2/shop_category/add_shop_category", req);
        }

        /// <summary>
        /// 删除商店类别
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<AddShopCategoryListResponseModel> DeleteShopCategory(int categoryId)
        {
            // Only an id is needed here, so an anonymous object stands in for a request model,
            // with its property named category_id.
            var req = new
            {
                category_id = categoryId
            };

            // The delete result is read into the same response model that AddShopCategory uses.
            return Post<AddShopCategoryListResponseModel>("/api/v2/shop_category/delete_shop_category", req);
        }

        /// <summary>
        /// 更新商店类别
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<GetShopCategoryListResponseModel> UpdateShopCategory(UpdateShopCategoryRequest req)
        {
            // The update result is read into the list response model, not an update-specific one.
            return Post<GetShopCategoryListResponseModel>("/api/v2/shop_category/update_shop_category", req);
        }

        /// <summary>
        /// 为商店类别增加列表
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<AddItemsForShopCategoryResponseModel> AddItemList(AddItemListRequest req)
        {
            return Post<AddItemsForShopCategoryResponseModel>("/api/v2/shop_category/add_item_list", req);
        }

        /// <summary>
        /// 获取商店类别下的商品列表
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<GetItemsByShopCategoryResponseModel> GetItemList(GetItemListRequest req)
        {
            return Get<GetItemsByShopCategoryResponseModel>("/api/v2/shop_category/get_item_list", req);
        }

        /// <summary>
        /// 删除商店类别下的商品列表
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<AddItemsForShopCategoryResponseModel> DeleteItemList(DeleteItemListRequest req)
        {
            // Uses the same response model as AddItemList, so callers can handle results from
            // adding and removing items the same way.
            return Post<AddItemsForShopCategoryResponseModel>("/api/v2/shop_category/delete_item_list", req);
        }
    }
}
