/*
 * Wraps the global product endpoints for a merchant account. Every call is routed through the CN
 * URL builder, because the constructor sets the base `isCN` flag. Reads go out as GET with query
 * parameters and changes as POST with JSON bodies, mostly with success logging on for writes. A
 * few methods adjust the request before sending: they drop a null video id, clear a zero time
 * range, or reject an empty id list.
 */
using MS.Shopee.Sdk2.RequestModel.GlobalProduct;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.GlobalProduct;
using System;
using System.Linq;

namespace MS.Shopee.Sdk2.API
{
    /// <summary>
    /// 跨境商品发布
    /// </summary>
    public class ShopeeGlobalProduct : ShopeeBase
    {
        /// <summary>
        /// 跨境商品发布
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="accessToken"></param>
		public ShopeeGlobalProduct(long merchantId, string accessToken) : base(merchantId, accessToken, true)
        {
        }

        /// <summary>
        /// 发布跨境商品
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<AddGlobalItemResponseModel> ReleaseGlobalProduct(AddGlobalItemRequestModel info)
        {
            // Removes a null entry from the video id collection before it is sent. The `?.` skips
            // this when the collection itself is null, and `Remove` drops at most one matching
            // entry.
            info.video_upload_id?.Remove(null);
            return Post<AddGlobalItemResponseModel>("/api/v2/global_product/add_global_item", info, true);
        }

        /// <summary>
        /// 更新跨境商品
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<AddGlobalItemResponseModel> UpdateGlobalProduct(UpdateGlobalItemRequestModel info)
        {
            // Same null video id cleanup as on release.
            info.video_upload_id?.Remove(null);
            // The update reply is read into the same response model as add.
            return Post<AddGlobalItemResponseModel>("/api/v2/global_product/update_global_item", info, true);
        }

        /// <summary>
        /// 删除跨境商品
        /// </summary>
        /// <param name="global_item_id"></param>
        /// <returns></returns>
        public BaseResponseModel<DeleteGlobalItemResponseModel> DeteleGlobalProduct(long global_item_id)
        {
            var req = new { global_item_id = global_item_id };
            // Delete passes `logSuccess` false, unlike the other write calls here.
            return Post<DeleteGlobalItemResponseModel>("/api/v2/global_product/delete_global_item", req, false);
        }

        /// <summary>
        /// 获取跨境商品规格列表
        /// </summary>
        /// <param name="global_item_id"></param>
        /// <returns></returns>
        public BaseResponseModel<GetGlobalModelListResponseModel> GetGlobalModelList(long global_item_id)
        {
            var req = new { global_item_id = global_item_id };
            return Get<GetGlobalModelListResponseModel>("/api/v2/global_product/get_global_model_list", req, false);
        }

        /// <summary>
        /// 更新尺码表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateSizeChart(UpdateSizeChartRequest req)
        {
            // The reply payload is left untyped as `object`; callers usually need only the
            // envelope's success and message.
            return Post<object>("/api/v2/global_product/update_size_chart", req, true);
        }

        /// <summary>
        /// 获取商品发布任务结果
        /// </summary>
        /// <param name="publish_task_id"></param>
        /// <returns></returns>
        public BaseResponseModel<GetPublishTaskResultResponseModel> GetPublishTaskResult(long publish_task_id)
        {
            var req = new { publish_task_id = publish_task_id };
            // The task id comes from `CreatePublishTask`'s response.
            return Get<GetPublishTaskResultResponseModel>("/api/v2/global_product/get_publish_task_result", req, false);
        }
        /// <summary>
        /// 获取跨境商品可以成功发布的商店
        /// </summary>
        /// <param name="global_item_id"></param>
        /// <returns></returns>
        public BaseResponseModel<GetPublishableShopResponseModel> GetPublishableShop(long global_item_id)
        {
            var req = new { global_item_id = global_item_id };
            return Get<GetPublishableShopResponseModel>("/api/v2/global_product/get_publishable_shop", req, false);
        }

        /// <summary>
        /// 检验大类是否支持尺码表
        /// </summary>
        /// <param name="category_id"></param>
        /// <returns></returns>
        public BaseResponseModel<SupportSizeChartResponseModel> SupportSizeChart(int category_id)
        {
            var req = new { category_id = category_id };
            return Get<SupportSizeChartResponseModel>("/api/v2/global_product/support_size_chart", req, false);
        }

        /// <summary>
        /// 获取已发布跨境商品列表
        /// </summary>
        /// <param name="global_item_id"></param>
        /// <returns></returns>
        public BaseResponseModel<GetPublishedListResponseModel> GetPublishedList(long global_item_id)
        {
            var req = new { global_item_id = global_item_id };
            return Get<GetPublishedListResponseModel>("/api/v2/global_product/get_published_list", req, false);
        }

        /// <summary>
        /// Takes a category id and queries the DTS limit for it; like the other calls here it goes
        /// through the CN URL.
        /// </summary>
        public BaseResponseModel<GetDtsLimitResponseModel> GetDtsLimit(int category_id)
        {
            var req = new { category_id = category_id };
            // Sent as the single query key `category_id`.
            return Get<GetDtsLimitResponseModel>("/api/v2/global_product/get_dts_limit", req, false);
        }

        /// <summary>
        /// 初始化跨境商品的层级变量
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> InitTierVariation(InitTierVariationRequestModel info)
        {
            return Post<object>("/api/v2/global_product/init_tier_variation", info, true);
        }

        /// <summary>
        /// 更新跨境商品的层级变量
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateTierVariation(UpdateTierVariationRequestModel info)
        {
            return Post<object>("/api/v2/global_product/update_tier_variation", info, true);
        }

        /// <summary>
        /// 添加跨境商品规格
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> AddGlobalModel(AddGlobalModelRequestModel info)
        {
            return Post<object>("/api/v2/global_product/add_global_model", info, true);
        }

        /// <summary>
        /// 更新跨境商品规格
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
		public BaseResponseModel<object> UpdateGlobalModel(UpdateGlobalModelRequestModel info)
        {
            return Post<object>("/api/v2/global_product/update_global_model", info, true);
        }

        /// <summary>
        /// 更新跨境商品规格价格
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdatePrice(UpdateGlobalPriceRequestModel info)
        {
            return Post<object>("/api/v2/global_product/update_price", info, true);
        }

        /// <summary>
        /// 更新跨境商品规格库存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateStock(UpdateGlobalStockRequestModel info)
        {
            return Post<object>("/api/v2/global_product/update_stock", info, true);
        }

        /// <summary>
        /// 获取跨境商品限额
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<GetGlobalItemLimitResponseModel> GetGlobalItemLimit()
        {
            // No request object, so the query string is built from null.
            return Get<GetGlobalItemLimitResponseModel>("/api/v2/global_product/get_global_item_limit");
        }

        /// <summary>
        /// 删除跨境商品规格
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<DeleteGlobalModelResponseModel> DeleteGlobalModel(DeleteGlobalModelRequest req)
        {
            return Post<DeleteGlobalModelResponseModel>("/api/v2/global_product/delete_global_model", req);
        }

        /// <summary>
        /// 创建商品发布任务
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<CreatePublishTaskResponseModel> CreatePublishTask(CreatePublishTaskRequestModel info)
        {
            return Post<CreatePublishTaskResponseModel>("/api/v2/global_product/create_publish_task", info, true);
        }

        /// <summary>
        /// 获取跨境商品列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<GetGlobalItemListResponseModel> GetGlobalItemList(GetGlobalItemListRequest req)
        {
            // A null request throws before any URL is built.
            if (req == null)
            {
                throw new ArgumentNullException(nameof(req));
            }

            // Both bounds equal to 0 mean no update-time filter. Setting them to null keeps zeros
            // out of the request: from=0, to=0 becomes null and null, while from=0, to=100 is sent
            // unchanged.
            if (req.update_time_from == 0 && req.update_time_to == 0)
            {
                req.update_time_from = null;
                req.update_time_to = null;
            }

            return Get<GetGlobalItemListResponseModel>("/api/v2/global_product/get_global_item_list", req);
        }

        /// <summary>
        /// 批量获取跨境商品
        /// </summary>
        /// <param name="global_item_id_list"></param>
        /// <returns></returns>
        public BaseResponseModel<GetGlobalItemInfoResponseModel> GetGlobalItemInfo(long[] global_item_id_list)
        {
            // Both a null and an empty array throw `ArgumentNullException`, so no call is made
            // with an empty id list.
            if (global_item_id_list == null || !global_item_id_list.Any())
            {
                throw new ArgumentNullException(nameof(global_item_id_list));
            }
            {
                // The array is passed under the key `global_item_id_list`, and
                // `UrlBuilder.GetQueryString` decides how it is written into the query.
                var req = new { global_item_id_list = global_item_id_list };
                return Get<GetGlobalItemInfoResponseModel>("/api/v2/global_product/get_global_item_info", req);
            }
        }

        /// <summary>
        /// 获取跨境商品可用大类
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public BaseResponseModel<GetCategoryResponseModel> GetCategory(string language)
        {
            var req = new { language = language };
            // The language code is passed as given, with no check.
            return Get<GetCategoryResponseModel>("/api/v2/global_product/get_category", req);
        }

        /// <summary>
        /// 设置商品同步字段
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> SetSyncField(SetSyncFieldRequestModel info)
        {
            // Unlike most writes in this class, success logging is off here.
            return Post<object>("/api/v2/global_product/set_sync_field", info);
        }

        /// <summary>
        /// 获取跨境商品id
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<GetGlobalItemIdResponseModel> GetGlobalItemId(GetGlobalItemIdRequest req)
        {
            return Get<GetGlobalItemIdResponseModel>("/api/v2/global_product/get_global_item_id", req);
        }

        /// <summary>
        /// 获取跨境商品品牌
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<GetBrandListResponseModel> GetBrandList(GetBrandListRequestModel info)
        {
            return Get<GetBrandListResponseModel>("/api/v2/global_product/get_brand_list", info);
        }

        /// <summary>
        /// 获取跨境商品属性列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<GetAttributesResponseModel> GetAttributes(GetAttributesRequest req)
        {
            return Get<GetAttributesResponseModel>("/api/v2/global_product/get_attributes", req);
        }
    }
}
