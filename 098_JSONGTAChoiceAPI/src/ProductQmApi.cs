/*
 * Calls product endpoints of the Qm SDK client for one shop: setting a product's size chart,
 * uploading product videos, fetching size chart templates for a category and checking product text
 * for prohibited words. Instances are cached per ShopId through EnsureInstance. Each call builds a
 * request that carries the shop's identity and gets a client from SdkAriseLogin.GetQmApi. It logs
 * the request and reply through ApiHelper and lets ApiHelper.HandleError react before the result
 * is read or mapped through ProductMapping.
 */
using JSON.GTA.Ali.API;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BLL;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using MS.Qm.SDK.Common;
using MS.Qm.Sdk;
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System.Linq;
using MS.Qm.SDK;

namespace JSON.GTA.Choice.API
{
    /// <summary>
    /// 与商品相关的奇门API同步接口
    /// </summary>
    public class ProductQmApi
    {
        /// <summary>
        /// One instance per ShopId; EnsureInstance locks this dictionary while it looks up or adds
        /// an entry.
        /// </summary>
        private static readonly Dictionary<long, ProductQmApi> Dict = new();

        private ProductQmApi(OnlineShop shop)
        {
            CurrentShop = shop;
        }

        /// <summary>
        /// The first OnlineShop object seen for a ShopId stays as CurrentShop for every later
        /// caller with that id.
        /// </summary>
        public static ProductQmApi EnsureInstance(OnlineShop shop)
        {
            lock (Dict)
            {
                if (!Dict.TryGetValue(shop.ShopId, out var api))
                {
                    api = new ProductQmApi(shop);
                    Dict[shop.ShopId] = api;
                }
                return api;
            }
        }

        public OnlineShop CurrentShop { get; }

        /// <summary>
        /// 奇门更新尺码表id
        /// </summary>
        public bool EditSizeChartId(long productId, long sizeCharId)
        {
            var request = new AliexpressPostproductSetsizechartRequest
            {
                Id = CurrentShop.ShopIdentity,
                ProductId = productId,
                SizechartId = sizeCharId
            };
            // GetQmApi allows one login attempt when the shop has no access token and throws
            // UnauthorizedException if a token is still missing afterwards.
            AliexpressPostproductSetsizechartResponse response = SdkAriseLogin.GetQmApi(CurrentShop).PostproductSetsizechart(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            // A reply that passes HandleError can still carry an error message in its result; any
            // non-empty message becomes an AliApiException with the result's error code.
            if (!string.IsNullOrEmpty(response?.Result?.ErrorMessage))
            {
                throw new AliApiException(request.GetApiName(), response.Result.ErrorCode.ToString(), response.Result.ErrorMessage);
            }
            // Returns true only when the result reports success; a missing result gives false.
            return response?.Result?.IsSuccess == true;
        }

        public string UgcProductVideoUpload(string videoUrl, long? productId)
        {
            var request = new AliexpressUgcProductVideoUploadRequest
            {
                Id = CurrentShop.ShopIdentity,
                MediaType = "video",
                VideoFileUrl = videoUrl,
                ProductId = productId
            };
            AliexpressUgcProductVideoUploadResponse response = SdkAriseLogin.GetQmApi(CurrentShop).UgcProductVideoUpload(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            // Returns an empty string on success and the reply's message otherwise, so callers
            // test for an empty string rather than a flag.
            return response.Result.Success ? string.Empty : response.Result.Message;
        }

        public bool UgcProductVideoUpload(byte[] datas, string key)
        {
            // This overload hands the bytes and key to ApiHelper.UploadFileByVideo and does not
            // use the SDK client.
            return ApiHelper.UploadFileByVideo(datas, key);
        }

        /// <summary>
        /// 根据选品上下文中的类目ID 获取尺码表模板
        /// </summary>
        public ProductSizeChart[] GetSizeChartInfoByCategoryId(long categoryId)
        {
            var result = new List<ProductSizeChart>();
            var request = new AliexpressPostproductGetsizechartinfobycategoryiRequest()
            {
                Id = CurrentShop.ShopIdentity,
                CategoryId = categoryId,
                ChannelSellerId = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                Channel = SdkAriseLogin.GetChannel(CurrentShop)
            };
            AliexpressPostproductGetsizechartinfobycategoryiResponse response = SdkAriseLogin.GetQmApi(CurrentShop).PostproductGetsizechartinfobycategoryi(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            // A null result is thrown as a failed request, so an empty array comes only from a
            // non-null result that maps to no charts.
            if (response.Result != null)
            {
                result.AddRange(Ali.API.ProductMapping.Mapping(response));
            }
            else
            {
                throw new AliApiException(request.GetApiName(), "", "请求数据失败，请重试");
            }
            return result.ToArray();
        }

        /// <summary>
        /// 商品违禁词查询
        /// </summary>
        public ProhibitedInfo[] FindAeProductProhibitedWords(long categoryId, string title, string[] productProperties, string detail)
        {
            var qmApi = SdkAriseLogin.GetQmApi(CurrentShop);
            List<string> paramsGroup = new();
            if (productProperties != null && productProperties.Any())
            {
                // Properties are sent as JSON arrays of at most 100 items. Example: 250 properties
                // give chongfu = 3 and chunks of 100, 100 and 50; 200 properties also give chongfu
                // = 3, and the empty third chunk is skipped.
                var chongfu = productProperties.Length / 100 + 1;
                for (int i = 0; i < chongfu; i++)
                {
                    var datas = productProperties.Skip(i * 100).Take(100)?.ToList();
                    if (datas != null && datas.Any())
                    {
                        paramsGroup.Add(Newtonsoft.Json.JsonConvert.SerializeObject(datas));
                    }
                }
            }
            List<ProhibitedInfo> result = new();
            if (paramsGroup.Any())
            {
                // One request per chunk, each with the same category, title and detail; mapped
                // results are appended in chunk order.
                foreach (var productPropertie in paramsGroup)
                {
                    AliexpressPostproductFindproductprohibitedwordsRequest request = new()
                    {
                        Id = CurrentShop.ShopIdentity,
                        CategoryId = categoryId,
                        Detail = detail,
                        ProductProperties = productPropertie,
                        Title = title
                    };
                    AliexpressPostproductFindproductprohibitedwordsResponse response = qmApi.PostproductFindproductprohibitedwords(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, CurrentShop);
                    result.AddRange(Ali.API.ProductMapping.Mapping(response));
                }
            }
            else
            {
                // Reached when productProperties is null or empty: a single request is made, and
                // Json.NET serializes null to the text null and an empty array to [].
                AliexpressPostproductFindproductprohibitedwordsRequest request = new()
                {
                    Id = CurrentShop.ShopIdentity,
                    CategoryId = categoryId,
                    Detail = detail,
                    //奇门官方接口，productProperties为null不能传（会报400参数格式错误），“”才可以
                    ProductProperties = Newtonsoft.Json.JsonConvert.SerializeObject(productProperties),
                    Title = title
                };
                AliexpressPostproductFindproductprohibitedwordsResponse response = qmApi.PostproductFindproductprohibitedwords(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                result.AddRange(Ali.API.ProductMapping.Mapping(response));
            }
            return result.ToArray();
        }
    }
}
