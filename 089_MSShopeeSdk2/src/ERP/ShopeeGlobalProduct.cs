/*
 * Calls the global product endpoints for one merchant, each method mapping to one path under
 * /global_product and returning the typed BaseResponseModel from HttpHelper.Request. Every call
 * passes the same two trailing flags, false then true, which the chat and discount clients do not
 * pass. Writes send a JSON body. That body comes from Common.ToJsonString, or from Newtonsoft's
 * JsonConvert.SerializeObject for anonymous objects and for the stock and sync-field models. Reads
 * send a query string made by HttpHelper.GetUrlString. The two id-list lookups build repeated
 * query keys by hand and pass that text to GetUrlString next to the object.
 */
using MS.Shopee.Sdk2.Enum;
using MS.Shopee.Sdk2.RequestModel;
using MS.Shopee.Sdk2.RequestModel.GlobalProduct;
using MS.Shopee.Sdk2.RequestModel.Logistics;
using MS.Shopee.Sdk2.RequestModel.Product;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.GlobalProduct;
using MS.Shopee.Sdk2.ResponseModel.Logistics;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MS.Shopee.Sdk2.ERP
{
    public class ShopeeGlobalProduct : ShopeeToolBase
    {
        /// <summary>
        /// Unlike the other clients, this one forwards a caller-supplied merchant id as the base's
        /// third argument. It still passes false as the fourth argument.
        /// </summary>
        public ShopeeGlobalProduct(long shopId, string accessToken, long merchant_id) : base(shopId, accessToken, merchant_id, false)
        {

        }

        /// <summary>
        /// 发布全球商品
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<AddGlobalItemResponseModel> ReleaseGlobalProduct(AddGlobalItemRequestModel info)
        {
            // Skips the cleanup when no upload id collection was set, since calling Remove on a
            // null reference would throw.
            if (info.video_upload_id != null)
            {
                // Drops a null entry so it is not serialized into the body. The caller's
                // collection is changed in place, and the model keeps that change after the call.
                info.video_upload_id.Remove(null);
            }

            // The trailing false and true appear in every request in this class and should stay
            // matched with the other methods.
            return HttpHelper.Request<BaseResponseModel<AddGlobalItemResponseModel>>(
                "/global_product/add_global_item",
                Common.ToJsonString(info),
                RequestMethodEnum.POST,
                false,
                true
                );
        }

        /// <summary>
        /// 更新全球商品
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<AddGlobalItemResponseModel> UpdateGlobalProduct(UpdateGlobalItemRequestModel info)
        {
            // This reuses AddGlobalItemResponseModel as the reply type, so the update result is
            // read through the same shape as a release.
            return HttpHelper.Request<BaseResponseModel<AddGlobalItemResponseModel>>(
                    "/global_product/update_global_item",
                    Common.ToJsonString(info),
                    RequestMethodEnum.POST,
                    false,
                    true
                    );
        }

        /// <summary>
        /// 删除全球商品
        /// </summary>
        /// <param name="global_item_id">全球商品ID</param>
        /// <returns></returns>
        public BaseResponseModel<DeleteGlobalItemResponseModel> DeteleGlobalProduct(long global_item_id)
        {
            // The anonymous property name becomes the JSON key, so an id of 123 is sent as
            // {"global_item_id":123}. Renaming the property changes what the endpoint receives.
            var info = new { global_item_id = global_item_id };
            // This is serialized with Newtonsoft's default settings instead of
            // Common.ToJsonString, as are the other anonymous bodies here.
            return HttpHelper.Request<BaseResponseModel<DeleteGlobalItemResponseModel>>(
                    "/global_product/delete_global_item",
                    Newtonsoft.Json.JsonConvert.SerializeObject(info),
                    RequestMethodEnum.POST,
                    false,
                    true
                    );
        }

        /// <summary>
        /// 获取全球商品型号列表
        /// </summary>
        /// <param name="global_item_id">全球商品ID</param>
        /// <returns></returns>
        public BaseResponseModel<GetGlobalModelListResponseModel> GetGlobalModelList(long global_item_id)
        {
            // For GET calls the anonymous object's property names become the query keys when
            // passed to HttpHelper.GetUrlString.
            var info = new { global_item_id = global_item_id };
            return HttpHelper.Request<BaseResponseModel<GetGlobalModelListResponseModel>>(
                    "/global_product/get_global_model_list",
                    HttpHelper.GetUrlString(info),
                    RequestMethodEnum.GET,
                    false,
                    true
                    );
        }

        /// <summary>
        /// 全球商品-更新尺寸图
        /// </summary>
        /// <param name="global_item_id">全球商品ID</param>
        /// <param name="size_chart">尺寸图ID</param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateSizeChart(long global_item_id, string size_chart)
        {
            // Newtonsoft's default settings include null members, so a null size_chart is still
            // sent, as "size_chart":null.
            var info = new { global_item_id = global_item_id, size_chart = size_chart };
            return HttpHelper.Request<BaseResponseModel<object>>(
                 "/global_product/update_size_chart",
                 Newtonsoft.Json.JsonConvert.SerializeObject(info),
                 RequestMethodEnum.POST,
                 false,
                 true
                 );
        }

        /// <summary>
        /// 获取发布任务结果
        /// </summary>
        /// <param name="publish_task_id">发布任务ID</param>
        /// <returns></returns>
        public BaseResponseModel<GetPublishTaskResultResponseModel> GetPublishTaskResult(long publish_task_id)
        {
            // Takes the task id as a single query parameter. Nothing here links it to the value
            // returned by CreatePublishTask, so the caller must supply it.
            var info = new { publish_task_id = publish_task_id };
            return HttpHelper.Request<BaseResponseModel<GetPublishTaskResultResponseModel>>(
                "/global_product/get_publish_task_result",
                HttpHelper.GetUrlString(info),
                RequestMethodEnum.GET,
                false,
                true
                );
        }

        /// <summary>
        /// 获取可发布的店铺
        /// </summary>
        /// <param name="global_item_id">全球商品ID</param>
        /// <returns></returns>
        public BaseResponseModel<GetPublishableShopResponseModel> GetPublishableShop(long global_item_id)
        {
            // Reuses the pattern of a single global_item_id query parameter from
            // GetGlobalModelList.
            var info = new { global_item_id = global_item_id };
            return HttpHelper.Request<BaseResponseModel<GetPublishableShopResponseModel>>(
                "/global_product/get_publishable_shop",
                HttpHelper.GetUrlString(info),
                RequestMethodEnum.GET,
                false,
                true
                );
        }

        /// <summary>
        /// 获取可用的尺寸图
        /// </summary>
        /// <param name="category_id">类目ID</param>
        /// <returns></returns>
        public BaseResponseModel<SupportSizeChartResponseModel> SupportSizeChart(int category_id)
        {
            // Category id is an int here, while the item ids in this class are long.
            var info = new { category_id = category_id };
            return HttpHelper.Request<BaseResponseModel<SupportSizeChartResponseModel>>(
                "/global_product/support_size_chart",
                HttpHelper.GetUrlString(info),
                RequestMethodEnum.GET,
                false,
                true
                );
        }

        /// <summary>
        /// 获取已发布商品列表
        /// </summary>
        /// <param name="global_item_id">全球商品ID</param>
        /// <returns></returns>
        public BaseResponseModel<GetPublishedListResponseModel> GetPublishedList(long global_item_id)
        {
            var info = new { global_item_id = global_item_id };
            return HttpHelper.Request<BaseResponseModel<GetPublishedListResponseModel>>(
                "/global_product/get_published_list",
                HttpHelper.GetUrlString(info),
                RequestMethodEnum.GET,
                false,
                true
                );
        }

        /// <summary>
        /// 获取备货天数限制
        /// </summary>
        /// <param name="category_id">类目ID</param>
        /// <returns></returns>
        public BaseResponseModel<GetDtsLimitResponseModel> GetDtsLimit(int category_id)
        {
            // The same single category_id query pattern as SupportSizeChart, aimed at a different
            // path.
            var info = new { category_id = category_id };
            return HttpHelper.Request<BaseResponseModel<GetDtsLimitResponseModel>>(
                "/global_product/get_dts_limit",
                HttpHelper.GetUrlString(info),
                RequestMethodEnum.GET,
                false,
                true
                );
        }

        /// <summary>
        /// 初始化商品规格
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<object> InitTierVariation(InitTierVariationRequestModel info)
        {
            // The reply body is typed as object, so callers get no strongly typed payload beyond
            // the base wrapper.
            return HttpHelper.Request<BaseResponseModel<object>>(
                "/global_product/init_tier_variation",
                Common.ToJsonString(info),
                RequestMethodEnum.POST,
                false,
                true
                );
        }

        /// <summary>
        /// 更新商品规格
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateTierVariation(UpdateTierVariationRequestModel info)
        {
            return HttpHelper.Request<BaseResponseModel<object>>(
                "/global_product/update_tier_variation",
                Common.ToJsonString(info),
                RequestMethodEnum.POST,
                false,
                true
                );
        }

        /// <summary>
        /// 新增产品型号
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<object> AddGlobalModel(AddGlobalModelRequestModel info)
        {
            return HttpHelper.Request<BaseResponseModel<object>>(
                "/global_product/add_global_model",
                Common.ToJsonString(info),
                RequestMethodEnum.POST,
                false,
                true
                );
        }

        /// <summary>
        /// 全球商品-更新产品型号
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateGlobalModel(UpdateGlobalModelRequestModel info)
        {
            return HttpHelper.Request<BaseResponseModel<object>>(
                "/global_product/update_global_model",
                Common.ToJsonString(info),
                RequestMethodEnum.POST,
                false,
                true
                );
        }

        /// <summary>
        /// 全球商品-更新产品型号价格
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdatePrice(UpdateGlobalPriceRequestModel info)
        {
            return HttpHelper.Request<BaseResponseModel<object>>(
                "/global_product/update_price",
                Common.ToJsonString(info),
                RequestMethodEnum.POST,
                false,
                true
                );
        }

        /// <summary>
        /// 全球商品-更新产品型号库存
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateStock(UpdateGlobalStockRequestModel info)
        {
            // Unlike most model-based writes in this class, the stock model goes through
            // JsonConvert.SerializeObject with default settings rather than Common.ToJsonString.
            return HttpHelper.Request<BaseResponseModel<object>>(
                        "/global_product/update_stock",
                        Newtonsoft.Json.JsonConvert.SerializeObject(info),
                        RequestMethodEnum.POST,
                        false,
                        true
                        );
        }

        public BaseResponseModel<GetGlobalItemLimitResponseModel> GetGlobalItemLimit()
        {
            // There are no parameters, so null stands in for the query string while the same
            // trailing flags are kept.
            return HttpHelper.Request<BaseResponseModel<GetGlobalItemLimitResponseModel>>(
                "/global_product/get_global_item_limit",
                null,
                RequestMethodEnum.GET,
                false,
                true
                );
        }

        /// <summary>
        /// 全球商品-删除产品型号
        /// </summary>
        /// <param name="global_item_id">全球商品ID</param>
        /// <param name="global_model_id">全球商品型号ID</param>
        /// <returns></returns>
        public BaseResponseModel<DeleteGlobalModelResponseModel> DeleteGlobalModel(long global_item_id, long global_model_id)
        {
            // Both ids go into one JSON body, so an item 10 with model 20 is sent as
            // {"global_item_id":10,"global_model_id":20}.
            var info = new { global_item_id = global_item_id, global_model_id = global_model_id };
            return HttpHelper.Request<BaseResponseModel<DeleteGlobalModelResponseModel>>(
                "/global_product/delete_global_model",
                Newtonsoft.Json.JsonConvert.SerializeObject(info),
                RequestMethodEnum.POST,
                false,
                true
                );
        }

        /// <summary>
        /// 创建发布任务
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<CreatePublishTaskResponseModel> CreatePublishTask(CreatePublishTaskRequestModel info)
        {
            return HttpHelper.Request<BaseResponseModel<CreatePublishTaskResponseModel>>(
                "/global_product/create_publish_task",
                Common.ToJsonString(info),
                RequestMethodEnum.POST,
                false,
                true
                );
        }

        /// <summary>
        /// 获取全球商品列表
        /// </summary>
        /// <param name="offset">起始ID</param>
        /// <param name="page_size">分页大小</param>
        /// <returns></returns>
        public BaseResponseModel<GetGlobalItemListResponseModel> GetGlobalItemList(string offset, int page_size)
        {
            // The offset is a string and is passed through to the query as is, beside the int page
            // size.
            var info = new { offset = offset, page_size = page_size };
            return HttpHelper.Request<BaseResponseModel<GetGlobalItemListResponseModel>>(
                        "/global_product/get_global_item_list",
                        HttpHelper.GetUrlString(info),
                        RequestMethodEnum.GET,
                        false,
                        true
                        );
        }

        /// <summary>
        /// 获取全球商品详情
        /// </summary>
        /// <param name="global_item_id_list">全球商品id列表</param>
        /// <returns></returns>
        public BaseResponseModel<GetGlobalItemInfoResponseModel> GetGlobalItemInfo(List<long> global_item_id_list)
        {
            // The id list is turned into a repeated query key by hand rather than through the
            // anonymous object pattern.
            StringBuilder stringBuilder = new StringBuilder();
            // Each id adds its own key, so [11, 22] yields
            // "&global_item_id_list=11&global_item_id_list=22". An empty list yields an empty
            // string. A null list throws at ForEach before any request is made.
            global_item_id_list.ForEach(item =>
            {
                stringBuilder.Append(string.Format("&global_item_id_list={0}",item));
            });
            var queryString = stringBuilder.ToString();
            return HttpHelper.Request<BaseResponseModel<GetGlobalItemInfoResponseModel>>(
                "/global_product/get_global_item_info",
                HttpHelper.GetUrlString(null,queryString),
                RequestMethodEnum.GET,
                false,
                true
                );
        }

        /// <summary>
        /// 获取类目列表
        /// </summary>
        /// <param name="language">语言</param>
        /// <returns></returns>
        public BaseResponseModel<GetCategoryResponseModel> GetCategory(string language)
        {
            var info = new { language = language };
            return HttpHelper.Request<BaseResponseModel<GetCategoryResponseModel>>(
                "/global_product/get_category",
                HttpHelper.GetUrlString(info),
                RequestMethodEnum.GET,
                false,
                true
                );
        }

        /// <summary>
        /// 设置同步字段
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<object> SetSyncField(SetSyncFieldRequestModel info)
        {
            return HttpHelper.Request<BaseResponseModel<object>>(
                "/global_product/set_sync_field",
                Newtonsoft.Json.JsonConvert.SerializeObject(info),
                RequestMethodEnum.POST,
                false,
                true
                );
        }

        /// <summary>
        /// 根据本地商品ID获取全球商品ID
        /// </summary>
        /// <param name="shop_id">店铺ID</param>
        /// <param name="item_id_list">本地商品ID</param>
        /// <returns></returns>
        public BaseResponseModel<GetGlobalItemIdResponseModel> GetGlobalItemId(int shop_id, List<long> item_id_list)
        {
            // The shop id goes through the anonymous object, while the item ids are appended below
            // as repeated keys.
            var p = new { shop_id = shop_id };
            StringBuilder stringBuilder = new StringBuilder();
            // For item ids [5, 6] this builds "&item_id_list=5&item_id_list=6". A null list throws
            // here, as in GetGlobalItemInfo.
            item_id_list.ForEach(item =>
            {
                stringBuilder.Append(string.Format("&item_id_list={0}", item));
            });
            var queryString = stringBuilder.ToString();
            return HttpHelper.Request<BaseResponseModel<GetGlobalItemIdResponseModel>>(
                "/global_product/get_global_item_id",
                HttpHelper.GetUrlString(p,queryString),
                RequestMethodEnum.GET,
                false,
                true
                );
        }

        /// <summary>
        /// 获取品牌列表
        /// </summary>
        /// <param name="info">请求参数</param>
        /// <returns></returns>
        public BaseResponseModel<GetBrandListResponseModel> GetBrandList(GetBrandListRequestModel info)
        {
            // The whole request model is rendered into the query string rather than sent as JSON.
            return HttpHelper.Request<BaseResponseModel<GetBrandListResponseModel>>(
                "/global_product/get_brand_list",
                HttpHelper.GetUrlString(info),
                RequestMethodEnum.GET,
                false,
                true
                );
        }

        /// <summary>
        /// 查询某类目下支持的属性
        /// </summary>
        /// <param name="language">语言</param>
        /// <param name="category_id">类目ID</param>
        /// <returns></returns>
        public BaseResponseModel<GetAttributesResponseModel> GetAttributes(string language,int category_id)
        {
            // Both fields become query keys, so language "en" with category 100 carries
            // language=en and category_id=100.
            var info = new { language = language,category_id = category_id };
            return HttpHelper.Request<BaseResponseModel<GetAttributesResponseModel>>(
                "/global_product/get_attributes",
                HttpHelper.GetUrlString(info),
                RequestMethodEnum.GET,
                false,
                true
                );
        }
    }
}
