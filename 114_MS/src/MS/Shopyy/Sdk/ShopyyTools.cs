/*
 * Goods, catalogue and health-check calls against the shop API. Each method builds a form map,
 * either through Conver or by hand with only the token, posts it to an action name with
 * Common.Post and deserializes the reply. All methods except GoodsList use the core token on Url1;
 * GoodsList uses the common token on Url2. GetTime and CurrencyBaseList return a bool instead of
 * the reply, checking that the host and token answer. Network or HTTP failures surface as
 * exceptions from Common.Post, not as false.
 */
using MS.Shopyy.Sdk.Request;
using MS.Shopyy.Sdk.Response;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
namespace MS.Shopyy.Sdk
{
    public class ShopyyTools: ShopyyToolsBase
    {
        /// <summary>
        /// The host and both tokens go to the base class, which every call reads.
        /// </summary>
        public ShopyyTools(string domainUrl, string coreToken, string commonToken) : base(domainUrl, coreToken, commonToken)
        {

        }

        /// <summary>
        /// Common接口（支持商品读取功能）
        /// </summary>
        public ShopyyGoodsListResponse GoodsList(ShopyyGoodsListRequest  data)
        {
            var res = Common.Conver<ShopyyGoodsListRequest>(data, CommonToken);
            // The only call that uses CommonToken and Url2; the others below use CoreToken and
            // Url1.
            return JsonConvert.DeserializeObject<ShopyyGoodsListResponse>(Common.Post(Url2, DomainUrl, "goodsList", res));
        }

        /// <summary>
        /// 获取分类列表
        /// </summary>
        public ShopyyCategoryListResponse CategoryList()
        {
            // List calls without filters send a map holding only the token.
            var res = new Dictionary<string, object> {
                { "token", CoreToken }
            };
            // Categories come back in one flat array, and no paging parameters are sent.
            return JsonConvert.DeserializeObject<ShopyyCategoryListResponse>(Common.Post(Url1, DomainUrl, "categoryList", res));
        }

        /// <summary>
        /// 获取品牌列表
        /// </summary>
        public ShopyyBrandListResponse BrandList()
        {
            var res = new Dictionary<string, object> {
                { "token", CoreToken }
            };
            return JsonConvert.DeserializeObject<ShopyyBrandListResponse>(Common.Post(Url1, DomainUrl, "brandList", res));
        }

        /// <summary>
        /// 规格读取接口
        /// </summary>

        public ShopyySkuListResponse SkuList( ShopyySkuListRequest data)
        {
            // Conver drops unset nullable filters, such as a null page_no, so only the filters
            // that are set get sent.
            var res = Common.Conver<ShopyySkuListRequest>(data, CoreToken);
            return JsonConvert.DeserializeObject<ShopyySkuListResponse>(Common.Post(Url1, DomainUrl, "skuList", res));
        }

        /// <summary>
        /// ERP下架商品接口
        /// </summary>
        public ShopyyGoodsRemoveResponse GoodsRemove( ShopyyGoodsRemoveRequest   data)
        {
            var res = Common.Conver<ShopyyGoodsRemoveRequest>(data, CoreToken);
            res.Remove("goods_remove_res_");
            return JsonConvert.DeserializeObject<ShopyyGoodsRemoveResponse>(Common.Post(Url1, DomainUrl, "goodsRemove", res));
        }

        /// <summary>
        /// 修改SKU库存价格
        /// </summary>
        public ShopyyUpdateSkuQtyResponse UpdateSkuQty( ShopyyUpdateSkuQtyRequest   data)
        {
            // sku_res and update_options each go out as one JSON string field.
            var res = Common.Conver<ShopyyUpdateSkuQtyRequest>(data, CoreToken);
            res.Remove("sku_res_");
            res.Remove("update_options_");
            return JsonConvert.DeserializeObject<ShopyyUpdateSkuQtyResponse>(Common.Post(Url1, DomainUrl, "updateSkuQty", res));
        }

        /// <summary>
        /// 批量新增商品分类接口
        /// </summary>
        public ShopyyAddCategoryResponse AddCategory(ShopyyAddCategoryRequest  data)
        {
            var res = Common.Conver<ShopyyAddCategoryRequest>(data, CoreToken);
            return JsonConvert.DeserializeObject<ShopyyAddCategoryResponse>(Common.Post(Url1, DomainUrl, "addCategory", res));
        }

        /// <summary>
        /// 更新商品
        /// </summary>
        public ShopyyUpdateGoodsResponse UpdateGoods(ShopyyUpdateGoodsRequest   data)
        {
            var res = Common.Conver<ShopyyUpdateGoodsRequest>(data, CoreToken);
            res.Remove("goods_res_");
            return JsonConvert.DeserializeObject<ShopyyUpdateGoodsResponse>(Common.Post(Url1, DomainUrl, "updateGoods", res));
        }


        /// <summary>
        /// 新增商品
        /// </summary>
        public ShopyyAddGoodsResponse AddGoods( ShopyyAddGoodsRequest  data)
        {
            // Goods go out as one JSON string field, goods_res, built from the list by its getter.
            var res = Common.Conver<ShopyyAddGoodsRequest>(data, CoreToken);
            res.Remove("goods_res_");
            return JsonConvert.DeserializeObject<ShopyyAddGoodsResponse>(Common.Post(Url1, DomainUrl, "addGoods", res));
        }

        /// <summary>
        /// 获取店铺时间
        /// </summary>
        public bool GetTime()
        {
            var res = new Dictionary<string, object> {
                { "token", CoreToken }
            };
            var result = JsonConvert.DeserializeObject<GetTimeResponse>(Common.Post(Url1, DomainUrl, "getTime", res));
            if (result.code == 0)
            {
                // True only when the reply's time text contains today's local date in yyyy-MM-dd
                // form. If the local clock has already passed into the next day while the shop's
                // date has not, this returns false even though code is 0.
                if (result.time.Contains(DateTime.Now.ToString("yyyy-MM-dd")))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 获取货币
        /// </summary>
        public bool CurrencyBaseList()
        {
            var res = new Dictionary<string, object> {
                { "token", CoreToken }
            };
            var result = JsonConvert.DeserializeObject<CurrencyBaseListResponse>(Common.Post(Url1, DomainUrl, "currencyBaseList", res));

            if (result.code == 0)
            {
                // True only when code is 0 and the list has at least one row; a missing data
                // object or an empty list gives false.
                if (result.data?.list != null && result.data.list.Any())
                {
                    return true;
                }
            }
           return  false;
        }

    }
}
