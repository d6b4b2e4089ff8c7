/*
 * Exposes the shop's product endpoints as thin methods, each building a request object or passing
 * the caller's model to the inherited Get or Post with a fixed path. Reads use Get and changes use
 * Post, except category recommendation, which posts. Three methods change the caller's model
 * before sending it: the item list turns an all-zero update-time range into nulls, and adding or
 * updating an item removes a null entry from video_upload_id. Every method returns the base
 * class's wrapped response and leaves checking success to the caller.
 */
using System;
using System.Collections.Generic;
using MS.Shopee.Sdk2.RequestModel;
using MS.Shopee.Sdk2.RequestModel.Product;
using MS.Shopee.Sdk2.ResponseModel;

namespace MS.Shopee.Sdk2.API
{
    /// <summary>
    /// Shop-scoped like the media client: the base gets the shop id, the token and the flag false.
    /// </summary>
    public class ShopeeProduct : ShopeeBase
    {
        public ShopeeProduct(long shopId, string accessToken) : base(shopId, accessToken, false)
        {
        }

        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<ItemListResponseModel> GetProductListInfo(GetItemListRequest model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // Only when both bounds are 0 are they set to null, so an unset range is not sent as
            // from 0 to 0. With from = 0 and to = 100, both values stay as given.
            if (model.update_time_from == 0 && model.update_time_to == 0)
            {
                model.update_time_from = null;
                model.update_time_to = null;
            }

            // The caller's model is sent as modified above, so the caller sees the nulls
            // afterwards.
            var response = Get<ItemListResponseModel>("/api/v2/product/get_item_list",
                model, false);

            return response;
        }

        /// <summary>
        /// 获取商品详情
        /// </summary>
        /// <param name="itemIds"></param>
        /// <returns></returns>
        public BaseResponseModel<ItemBaseInfoResponseModel> GetProductDetail(long[] itemIds)
        {
            // The array goes out unchanged as item_id_list; the count is not checked here.
            var request = new
            {
                item_id_list = itemIds
            };

            var response = Get<ItemBaseInfoResponseModel>(
                "/api/v2/product/get_item_base_info", request, false);

            return response;
        }

        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<AddItemResponseModel> ReleaseProduct(AddItemRequestModel info)
        {
            // info must not be null, since it is read before the request. The null entry is
            // removed from the caller's own list, not from a copy.
            if (info.video_upload_id != null)
            {
                info.video_upload_id.Remove(null);
            }

            // A null video_upload_id list is left null and sent as is.
            return Post<AddItemResponseModel>(
                "/api/v2/product/add_item", info, true);
        }

        /// <summary>
        /// 编辑商品
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<EditItemResponseModel> EditProduct(EditItemRequestModel info)
        {
            // Same cleanup as ReleaseProduct, applied to the edit model before posting to
            // update_item.
            if (info.video_upload_id != null)
            {
                info.video_upload_id.Remove(null);
            }

            return Post<EditItemResponseModel>(
                "/api/v2/product/update_item", info, true);
        }

        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public BaseResponseModel<object> DeleteProduct(long productId)
        {
            // The endpoint key is item_id, while the parameter is named productId.
            var req = new
            {
                item_id = productId
            };
            return Post<object>(
                "/api/v2/product/delete_item", req, false);
        }

        /// <summary>
        /// 更新size chart
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateSizeChart(UpdateSizeChartRequest req)
        {
            // The request model is posted as given, with no checks here.
            return Post<object>(
                   "/api/v2/product/update_size_chart", req, true);
        }

        /// <summary>
        /// 初始化规格信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<InitVariationsResponseModel> InitVariations(InitVariationsRequestModel info)
        {
            // Init and update of tier variations use separate paths; only init returns a typed
            // response.
            return Post<InitVariationsResponseModel>(
                "/api/v2/product/init_tier_variation", info, true);
        }

        /// <summary>
        /// 更新规格信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateVariations(UpdateVariationsRequestModel info)
        {
            return Post<object>(
                "/api/v2/product/update_tier_variation", info, true);
        }

        /// <summary>
        /// 更新价格
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<UpdatePriceResponseModel> UpdatePrice(UpdatePriceRequestModel info)
        {
            // Local item prices go to update_price; SIP items use the separate endpoint below,
            // whose response is untyped.
            return Post<UpdatePriceResponseModel>(
               "/api/v2/product/update_price", info, true);

        }


        /// <summary>
        /// 更新跨境商品价格
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateSIPItemPrice(UpdateSIPItemPriceRequestModel info)
        {
            return Post<object>(
               "/api/v2/product/update_sip_item_price", info, true);

        }

        /// <summary>
        /// 更新库存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<UpdateStockeResponseModel> UpdateStock(UpdateStockeRequestModel info)
        {
            // The request model is posted unchanged; the stock values are not validated here.
            return Post<UpdateStockeResponseModel>(
                "/api/v2/product/update_stock", info, true);
        }

        /// <summary>
        /// 获取子类目接口
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public BaseResponseModel<GetCategoryResponseModel> GetCategory(string language = "zh-Hans")
        {
            // Without an argument, the language key is sent as "zh-Hans".
            var req = new
            {
                language
            };

            return Get<GetCategoryResponseModel>(
                "/api/v2/product/get_category", req, false);
        }

        /// <summary>
        /// 商品属性接口
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<GetAttributesResponseModel> GetAttributes(GetAttributesRequest req)
        {
            // The caller's request model is sent as the query unchanged.
            return Get<GetAttributesResponseModel>(
                  "/api/v2/product/get_attributes", req, false);
        }

        /// <summary>
        /// 下架商品
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public BaseResponseModel<UnlistItemResponseModel> UnlistItem(UnlistItemRequestModel infos)
        {
            // Unlisting goes by the items listed in infos; the response model carries the per-item
            // results.
            return Post<UnlistItemResponseModel>(
              "/api/v2/product/unlist_item", infos, true);
        }

        /// <summary>
        /// 添加模型
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<AddModelResponseModel> AddModel(AddModelRequestModel info)
        {
            // Models are added, updated and deleted through three separate paths; only add returns
            // a typed response.
            return Post<AddModelResponseModel>(
               "/api/v2/product/add_model", info, true);
        }

        /// <summary>
        /// 更新模型
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateModel(UpdateModelRequestModel info)
        {
            return Post<object>(
              "/api/v2/product/update_model", info, true);
        }

        /// <summary>
        /// 删除模型
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<object> DeleteModel(DeleteModelRequest req)
        {
            return Post<object>(
              "/api/v2/product/delete_model", req, false);
        }

        /// <summary>
        /// 获取模型
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public BaseResponseModel<GetModelListResponseModel> GetModelList(long itemId)
        {
            // Looks up models for one item; the key sent is item_id.
            var req = new
            {
                item_id = itemId
            };

            var response = Get<GetModelListResponseModel>("/api/v2/product/get_model_list",
                req, false);

            return response;
        }

        /// <summary>
        /// 获取品牌列表
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponseModel<GetBrandListResponseModel> GetBrandList(GetBrandListRequest req)
        {
            // Paging and filters come entirely from the caller's request.
            return Get<GetBrandListResponseModel>("/api/v2/product/get_brand_list", req, false);
        }

        /// <summary>
        /// 类目推荐(Beta)
        /// </summary>
        /// <param name="itemName"></param>
        /// <returns></returns>
        public BaseResponseModel<CategoryRecommendRes> GetCategoryRecommend(string itemName)
        {
            var req = new
            {
                item_name = itemName
            };

            // The single recommendation query goes by POST, unlike the other lookups, with the
            // name under item_name.
            return Post<CategoryRecommendRes>("/api/v2/product/category_recommend", req, false);
        }

        /// <summary>
        /// 获取类目关联码表信息
        /// </summary>
        /// <param name="categoryid"></param>
        /// <returns></returns>
        public BaseResponseModel<SupportSizeChartRes> SupportSizeChart(int categoryid)
        {
            // category_id is an int here, while GetDtsLimit sends the same key as a long.
            var req = new
            {
                category_id = categoryid
            };

            return Get<SupportSizeChartRes>("/api/v2/product/support_size_chart", req, false);
        }

        /// <summary>
        /// 获取Get Dts Limit
        /// </summary>
        /// <param name="categoryid"></param>
        /// <returns></returns>
        public BaseResponseModel<GetDtsLimitRes> GetDtsLimit(long categoryid)
        {
            var req = new
            {
                category_id = categoryid
            };

            return Get<GetDtsLimitRes>("/api/v2/product/get_dts_limit", req, false);
        }

        /// <summary>
        /// 获取商品发布的数量限制
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<GetItemLimitResponse> GetItemLimit()
        {
            // No request object is passed; the limit comes from the shop bound to this client.
            return Get<GetItemLimitResponse>("/api/v2/product/get_item_limit", null, false);
        }

        /// <summary>
        /// Boost商品
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<MS.Shopee.Sdk2.ResponseModel.Discount.BoostItemResponse> BoostItem(MS.Shopee.Sdk2.RequestModel.Discount.BoostItemRequest model)
        {
            // Request and response types come from the Discount namespace, although the path is
            // under product.
            return Post<MS.Shopee.Sdk2.ResponseModel.Discount.BoostItemResponse>("/api/v2/product/boost_item", model, true);
        }

        /// <summary>
        /// 获取已提升(boost)的商品信息
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<MS.Shopee.Sdk2.ResponseModel.Discount.GetBoostedListResponse> GetBoostedList()
        {
            // No request object; the boosted items come from the shop bound to this client.
            return Get<MS.Shopee.Sdk2.ResponseModel.Discount.GetBoostedListResponse>("/api/v2/product/get_boosted_list", null, false);
        }
    }
}
