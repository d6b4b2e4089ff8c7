/*
 * Wraps the product, discount and shop-category endpoints for one shop; each method makes a single
 * call through HttpHelper.Request and returns the parsed BaseResponseModel. Read calls use GET and
 * pass their parameters as a query string built by HttpHelper.GetUrlString, while write calls use
 * POST with a JSON body. Request model classes are mostly serialized with Common.ToJsonString,
 * while anonymous objects and a few models go through JsonConvert.SerializeObject. List parameters
 * that the endpoint takes as repeated query keys are assembled by hand and passed to GetUrlString
 * as an extra string. The class declares no fields of its own.
 */
using MS.Shopee.Sdk2.Enum;
using MS.Shopee.Sdk2.RequestModel;
using MS.Shopee.Sdk2.ResponseModel;
using MS.Shopee.Sdk2.ResponseModel.ShopCategory;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MS.Shopee.Sdk2.ERP
{
    /// <summary>
    /// API 商品
    /// https://open.shopee.com/documents?module=11&type=2&id=387&version=2
    /// </summary>
    public class ShopeeProduct : ShopeeToolBase
    {
        /// <summary>
        /// 初始化 = shopId 可以是任意值
        /// </summary>
        /// <param name="shopId"></param>
        /// <param name="accessToken"></param>
        public ShopeeProduct(long shopId, string accessToken) : base(shopId, accessToken, 0, false)
        {
        }

        #region 可以查看开放平台的认证文档
        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="model"></param>     
        /// <returns></returns>
        public BaseResponseModel<ItemListResponseModel> GetProductListInfo(ItemListRequestModel model)
        {
            //&item_status=[LIVE,UNLIST,SELLER_DELETE,SHOPEE_DELETE,BANNED,INIT] 
            StringBuilder sb = new StringBuilder();
            // Each status becomes its own key, so ["LIVE","UNLIST"] gives
            // "&item_status=LIVE&item_status=UNLIST". item_status must not be null, or ForEach
            // throws before any request is made.
            model.item_status.ForEach(item =>
            {
                sb.Append("&item_status=" + item);
            });
            string status = sb.ToString();
            // Cleared so GetUrlString does not serialize the list a second time; the caller's
            // list is put back afterwards.
            var statusList = model.item_status;
            model.item_status = null;
            string urlParams = HttpHelper.GetUrlString(model, status);
            // The list is restored once GetUrlString returns, so the caller's model looks
            // unchanged after the query string is built.
            model.item_status = statusList;
            return HttpHelper.Request<BaseResponseModel<ItemListResponseModel>>("/product/get_item_list", urlParams, RequestMethodEnum.GET);
        }
        /// <summary>
        /// 获取商品详情
        /// </summary>
        /// <param name="itemIds"></param>
        /// <returns></returns>
        public BaseResponseModel<ItemBaseInfoResponseModel> GetProductDetail(List<long> itemIds)
        {
            //&item_id_list=33840849 
            StringBuilder sb = new StringBuilder();
            // This uses the same repeated-key scheme: ids [101, 102] give
            // "&item_id_list=101&item_id_list=102", an empty list yields an empty string and a
            // null list throws.
            itemIds.ForEach(item =>
            {
                sb.Append(string.Format("&item_id_list={0}", item));
            });
            string item_ids = sb.ToString();
            // No model object is passed, so the hand-built id string is the only parameter source
            // given.
            string urlParams = HttpHelper.GetUrlString(null, item_ids);
            return HttpHelper.Request<BaseResponseModel<ItemBaseInfoResponseModel>>("/product/get_item_base_info", urlParams, RequestMethodEnum.GET);
        }
        /// <summary>
        /// 商品上架
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<AddItemResponseModel> ReleaseProduct(AddItemRequestModel info)
        {
            // A null entry is removed from video_upload_id before serializing, and the collection
            // on the caller's model is changed in place.
            if (info.video_upload_id != null)
                info.video_upload_id.Remove(null);
            // The whole request model becomes the JSON body for add_item.
            string request_params = Common.ToJsonString(info);
            return HttpHelper.Request<BaseResponseModel<AddItemResponseModel>>("/product/add_item", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 编辑商品
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<EditItemResponseModel> EditProduct(EditItemRequestModel info)
        {
            // Unlike ReleaseProduct, the model is serialized as given, with no clean-up of
            // video_upload_id.
            string request_params = Common.ToJsonString(info);


            return HttpHelper.Request<BaseResponseModel<EditItemResponseModel>>("/product/update_item", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public BaseResponseModel<object> DeleteProduct(long productId)
        {
            // Only item_id is sent, and the anonymous member names become the JSON keys, so
            // renaming them changes the body.
            var requestModel = new
            {
                item_id = productId
            };
            string request_params = JsonConvert.SerializeObject(requestModel);


            return HttpHelper.Request<BaseResponseModel<object>>("/product/delete_item", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 更新尺码信息
        /// </summary>
        /// <param name="item_id"></param>
        /// <param name="size_chart"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateSizeChart(long item_id, string size_chart)
        {
            // size_chart is sent as the string given, together with the item_id it applies to.
            var requestModel = new
            {
                item_id = item_id,
                size_chart = size_chart
            };
            string request_params = JsonConvert.SerializeObject(requestModel);
            return HttpHelper.Request<BaseResponseModel<object>>("/product/update_size_chart", request_params, RequestMethodEnum.POST);
        }
        /// <summary>
        /// 初始化商品变体
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<InitVariationsResponseModel> InitVariations(InitVariationsRequestModel info)
        {
            // The tier-variation setup is serialized from the request model and posted in one
            // call; UpdateVariations follows the same pattern against update_tier_variation.
            string request_params = Common.ToJsonString(info);


            return HttpHelper.Request<BaseResponseModel<InitVariationsResponseModel>>("/product/init_tier_variation", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 更新商品变体
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateVariations(UpdateVariationsRequestModel info)
        {
            string request_params = Common.ToJsonString(info);

            return HttpHelper.Request<BaseResponseModel<object>>("/product/update_tier_variation", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 更新价格
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<UpdatePriceResponseModel> UpdatePrice(UpdatePriceRequestModel info)
        {
            // Price, SIP price and stock updates share one shape: the request model is serialized
            // with Common.ToJsonString and posted as the body.
            string request_params = Common.ToJsonString(info);

            return HttpHelper.Request<BaseResponseModel<UpdatePriceResponseModel>>("/product/update_price", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 更新商品SIP Item Price
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateSIPItemPrice(UpdateSIPItemPriceRequestModel info)
        {
            string request_params = Common.ToJsonString(info);

            return HttpHelper.Request<BaseResponseModel<object>>("/product/update_sip_item_price", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 更新库存
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<UpdateStockeResponseModel> UpdateStock(UpdateStockeRequestModel info)
        {
            string request_params = Common.ToJsonString(info);

            return HttpHelper.Request<BaseResponseModel<UpdateStockeResponseModel>>("/product/update_stock", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 获取类目
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public BaseResponseModel<GetCategoryResponseModel> GetCategoryInfo(string language = "zh-Hans")
        {
            // language falls back to "zh-Hans" when the caller omits it, and it is sent as a query
            // parameter.
            var requestModel = new
            {
                language = language
            };
            string urlParams = HttpHelper.GetUrlString(requestModel);
            return HttpHelper.Request<BaseResponseModel<GetCategoryResponseModel>>("/product/get_category", urlParams, RequestMethodEnum.GET);
        }
        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public BaseResponseModel<GetAttributesResponseModel> GetAttributesInfo(string language, long categoryId)
        {
            // Both values go into the query string, and category_id carries the long categoryId
            // passed in.
            var requestModel = new
            {
                language = language,
                category_id = categoryId
            };
            string urlParams = HttpHelper.GetUrlString(requestModel);

            return HttpHelper.Request<BaseResponseModel<GetAttributesResponseModel>>("/product/get_attributes", urlParams, RequestMethodEnum.GET);

        }
        /// <summary>
        /// 商品下架
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public BaseResponseModel<UnlistItemResponseModel> UnlistItem(UnlistItemRequestModel infos)
        {
            // Unlike most product writes, this model is serialized with
            // JsonConvert.SerializeObject directly.
            string request_params = JsonConvert.SerializeObject(infos);
            return HttpHelper.Request<BaseResponseModel<UnlistItemResponseModel>>("/product/unlist_item", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 获取折扣活动详情
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<DiscountDetailResponseModel> GetDiscountDetail(int discountId, int offset, int pageSize)
        {
            // The discount endpoints live under /discount/ but share this class. Paging uses
            // offset and page_size exactly as given, with no bounds checked here.
            var requestModel = new
            {
                discount_id = discountId,
                offset = offset,
                page_size = pageSize
            };
            string urlParams = HttpHelper.GetUrlString(requestModel);
            return HttpHelper.Request<BaseResponseModel<DiscountDetailResponseModel>>("/discount/get_discount", urlParams, RequestMethodEnum.GET);
        }

        /// <summary>
        /// 获取折扣活动列表
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<DiscountsListResponseModel> GetDiscountsList(string discountStatus, int offset, int pageSize)
        {
            // discountStatus is sent unchanged as discount_status.
            var requestModel = new
            {
                discount_status = discountStatus,
                offset = offset,
                page_size = pageSize
            };
            string urlParams = HttpHelper.GetUrlString(requestModel);
            return HttpHelper.Request<BaseResponseModel<DiscountsListResponseModel>>("/discount/get_discount_list", urlParams, RequestMethodEnum.GET);

        }
        /// <summary>
        /// 添加一个商品属性
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<AddModelResponseModel> AddModel(AddModelRequestModel info)
        {
            // Adding and updating a model serialize their request classes, while DeleteModel sends
            // only item_id and model_id.
            string request_params = Common.ToJsonString(info);

            return HttpHelper.Request<BaseResponseModel<AddModelResponseModel>>("/product/add_model", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 修改一个商品属性
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public BaseResponseModel<object> UpdateModel(UpdateModelRequestModel info)
        {
            string request_params = Common.ToJsonString(info);

            return HttpHelper.Request<BaseResponseModel<object>>("/product/update_model", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 删除一个商品属性
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<object> DeleteModel(long itemId, long modelId)
        {
            // Both ids are needed because a model is addressed within its item.
            var requestModel = new
            {
                item_id = itemId,
                model_id = modelId
            };
            string request_params = JsonConvert.SerializeObject(requestModel);
            return HttpHelper.Request<BaseResponseModel<object>>("/product/delete_model", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 获取商品属性
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public BaseResponseModel<GetModelListResponseModel> GetModelList(long itemId)
        {
            // item_id is the only query parameter.
            var requestModel = new
            {
                item_id = itemId
            };
            string urlParams = HttpHelper.GetUrlString(requestModel);
            return HttpHelper.Request<BaseResponseModel<GetModelListResponseModel>>("/product/get_model_list", urlParams, RequestMethodEnum.GET);

        }
        /// <summary>
        /// 获取品牌列表
        /// </summary>
        /// <returns></returns>
        public BaseResponseModel<GetBrandListResponseModel> GetBrandList(int offset, int pageSize,long categoryId,int status)
        {
            // All four values are sent, and status goes out as the integer given.
            var requestModel = new
            {
                offset = offset,
                page_size = pageSize,
                category_id=categoryId,
                status=status
            };
            string urlParams = HttpHelper.GetUrlString(requestModel);

            return HttpHelper.Request<BaseResponseModel<GetBrandListResponseModel>>("/product/get_brand_list", urlParams, RequestMethodEnum.GET);

        }

        /// <summary>
        /// 获取店铺分类
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public BaseResponseModel<GetShopCategoryListResponseModel> GetShopCategoryList(int offset, int pageSize)
        {
            // Paging for shop categories uses the same offset and page_size pair as the discount
            // calls.
            var requestModel = new
            {
                offset = offset,
                page_size = pageSize
            };
            string urlParams = HttpHelper.GetUrlString(requestModel);

            return HttpHelper.Request<BaseResponseModel<GetShopCategoryListResponseModel>>("/shop_category/get_shop_category_list", urlParams, RequestMethodEnum.GET);

        }
        /// <summary>
        /// 新增自定义店铺分类
        /// </summary>
        /// <param name="categoryName"></param>
        /// <param name="sortWeight"></param>
        /// <returns></returns>
        public BaseResponseModel<AddShopCategoryListResponseModel> AddShopCategory(string categoryName, int sortWeight)
        {
            // category_name and sort_weight form the JSON body of the new category.
            var requestModel = new
            {
                category_name = categoryName,
                sort_weight = sortWeight
            };
            string request_params = JsonConvert.SerializeObject(requestModel);
            return HttpHelper.Request<BaseResponseModel<AddShopCategoryListResponseModel>>("/shop_category/add_shop_category", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 删除自定义店铺分类
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public BaseResponseModel<AddShopCategoryListResponseModel> DeleteShopCategory(int categoryId)
        {
            // Only category_id is posted to the delete endpoint.
            var requestModel = new
            {
                category_id = categoryId
            };
            string request_params = JsonConvert.SerializeObject(requestModel);
            return HttpHelper.Request<BaseResponseModel<AddShopCategoryListResponseModel>>("/shop_category/delete_shop_category", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 更新自定义店铺分类
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public BaseResponseModel<GetShopCategoryListResponseModel> DeleteShopCategory(ShopCategorysModel model)
        {
            // This overload shares the name DeleteShopCategory but posts to update_shop_category.
            // C# overload resolution picks it when a ShopCategorysModel is passed and picks the
            // int version otherwise.
            string request_params = JsonConvert.SerializeObject(model);
            return HttpHelper.Request<BaseResponseModel<GetShopCategoryListResponseModel>>("/shop_category/update_shop_category", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 添加商品到一个Shop category
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        public BaseResponseModel<AddItemsForShopCategoryResponseModel> AddItemListForShopCategory(int categoryId, List<long> items)
        {
            // item_ids is serialized as a JSON array: categoryId 5 with items [1, 2] gives
            // {"category_id":5,"item_ids":[1,2]}. Under JsonConvert's default settings, a null
            // list is written as "item_ids":null.
            var requestModel = new
            {
                category_id = categoryId,
                item_ids = items
            };
            
            string request_params = JsonConvert.SerializeObject(requestModel);
            return HttpHelper.Request<BaseResponseModel<AddItemsForShopCategoryResponseModel>>("/shop_category/add_item_list", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 获取一个Shop category下的商品列表
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="offset"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public BaseResponseModel<GetItemsByShopCategoryResponseModel> GetItemListByShopCategory(int categoryId, int offset, int pageSize)
        {
            // These are the same paging parameters as GetShopCategoryList plus category_id, sent
            // as a query string.
            var requestModel = new
            {
                category_id = categoryId,
                page_size = pageSize,
                offset = offset
            };
            string urlParams = HttpHelper.GetUrlString(requestModel);
            return HttpHelper.Request<BaseResponseModel<GetItemsByShopCategoryResponseModel>>("/shop_category/get_item_list", urlParams, RequestMethodEnum.GET);
        }
        /// <summary>
        /// 从一个Shop category下删除一些商品
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        public BaseResponseModel<AddItemsForShopCategoryResponseModel> DeleteItemListForShopCategory(int categoryId, List<long> items)
        {
            // The body has the same shape as in AddItemListForShopCategory and is posted to
            // delete_item_list.
            var requestModel = new
            {
                category_id = categoryId,
                item_ids = items
            };

            string request_params = JsonConvert.SerializeObject(requestModel);
            return HttpHelper.Request<BaseResponseModel<AddItemsForShopCategoryResponseModel>>("/shop_category/delete_item_list", request_params, RequestMethodEnum.POST);

        }
        /// <summary>
        /// 商品标题推荐类目
        /// </summary>
        /// <param name="itemName"></param>
        /// <returns></returns>
        public BaseResponseModel<CategoryRecommendRes> GetCategoryRecommend(string itemName)
        {
            // The title is posted as item_name in a JSON body rather than as a query string.
            var requestModel=new 
            {
                item_name = itemName
            };
           
            string request_params = JsonConvert.SerializeObject(requestModel);
            return HttpHelper.Request<BaseResponseModel<CategoryRecommendRes>>("/product/category_recommend", request_params,RequestMethodEnum.POST);
        }
        /// <summary>
        /// 查询该类目是否可以添加sizechart
        /// </summary>
        /// <param name="categoryid"></param>
        /// <returns></returns>
        public BaseResponseModel<SupportSizeChartRes> SupportSizeChart(int categoryid)
        {
            // category_id is the only query parameter of this GET.
            var requestModel = new
            {
                category_id = categoryid
            };
            string urlParams = HttpHelper.GetUrlString(requestModel);
            return HttpHelper.Request<BaseResponseModel<SupportSizeChartRes>>("/product/support_size_chart",urlParams, RequestMethodEnum.GET);
        }

        public BaseResponseModel<GetDtsLimitRes> GetDtsLimit(long categoryid)
        {
            // This is the same query shape as SupportSizeChart, but categoryid is a long here.
            var requestModel = new
            {
                category_id = categoryid
            };
            string urlParams = HttpHelper.GetUrlString(requestModel);
            return HttpHelper.Request<BaseResponseModel<GetDtsLimitRes>>("/product/get_dts_limit",urlParams, RequestMethodEnum.GET);
        }
        #endregion
    }
}
