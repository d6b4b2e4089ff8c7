/*
 * Wraps the remote category, attribute, EU responsible-person, category-forecast and car-model
 * calls for one OnlineShop. Each call builds a request stamped with the shop's identity, gets a
 * client from SdkAriseLogin.GetQmApi, logs the exchange with ApiHelper.LoggerInfo, hands the
 * response to ApiHelper.HandleError and converts it with CategoryMapping.Mapping. Three lookups
 * keep the serialized JSON response on disk under the shop's data path. Child attributes are
 * refetched after a day, while EU info and forecasts live in a per-day folder whose older siblings
 * are deleted. A cache file that cannot be read or yields null is fetched again through a
 * recursive call. The article and tec-id car-model lookups page through results until the reported
 * total is covered.
 */
using JSON.GTA.Ali.API;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using MS.Qm.SDK.Common;
using MS.Qm.Sdk;
using Newtonsoft.Json;
using QimenCloud.Api;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace JSON.GTA.Choice.API
{
    public class ProductCategoryQmApi
    {
        /// <summary>
        /// Decides whether CategoryForecast can send an image URL as is: http or https, a host
        /// ending in alicdn.com, a /kf/ path segment and a jpg, jpeg or gif extension. The match is
        /// case-insensitive and unanchored, so it can occur anywhere in the string. Any other URL,
        /// such as a png, is uploaded first.
        /// </summary>
        private const string ProductImagePattern = @"https?://.*?alicdn.com/kf/.*?(jpg|jpeg|gif)";
        /// <summary>
        /// Private, so instances come only from CreaceInstance; the null check guarantees every
        /// method can use CurrentShop without testing it.
        /// </summary>
        private ProductCategoryQmApi(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }

            CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; }

        /// <summary>
        /// Factory for the private constructor; a null shop throws ArgumentNullException here.
        /// </summary>
        public static ProductCategoryQmApi CreaceInstance(OnlineShop shop)
        {
            return new ProductCategoryQmApi(shop);
        }



        /// <summary>
        /// Builds the attribute cache path, creating the per-category folder if needed. For
        /// categoryId "200", parent list "1=2-3=4" and typeName "CategoryAttrInfo", it gives
        /// &lt;shop db&gt;/QmCategoryAttrInfo/200/1=2-3=4CategoryAttrInfo.json. With no parents the
        /// file name is just CategoryAttrInfo.json.
        /// </summary>
        private string GetDataPath(string categoryId, string parentAttrValuesList, string typeName)
        {
            var path = System.IO.Path.Combine(CurrentShop.GetShopDBPath(), "QmCategoryAttrInfo", categoryId);
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            return System.IO.Path.Combine(path, parentAttrValuesList + typeName + ".json");

        }




        /// <summary>
        /// 线上
        /// </summary>
        public AliProductAttribute2[] GetChildAttributesResultByPostCateIdAndPath(
            long cateId,
            List<KeyValuePair<long, long>> parentAttrValueList = null,
            bool isRefresh = false, bool IsOverdue = true)
        {
            try
            {
                // Each parent pair becomes "key=value". Here they are joined with "-" for the file
                // name, while the request below joins them with ",".
                IEnumerable<string> parentAttrValues = null;
                if (parentAttrValueList != null)
                {
                    parentAttrValues = parentAttrValueList.Select(item => string.Format("{0}={1}", item.Key, item.Value));
                }

                string path = GetDataPath(cateId.ToString(),
                    parentAttrValues != null ? string.Join("-", parentAttrValues) : "", "CategoryAttrInfo");

                // A missing file reports a LastWriteTime of 1601, so the age test treats it as
                // older than a day and fetches. If IsOverdue is false and the file is missing, the
                // read branch creates an empty file instead, which fails to deserialize or yields
                // null and falls into the refetch catch.
                FileInfo itemFile = new FileInfo(path);
                // The cache is refreshed when it is over one day old and IsOverdue is true, or
                // when isRefresh forces it. Otherwise the stored JSON is used regardless of age.
                if (((DateTime.Now - itemFile.LastWriteTime).TotalDays > 1 && IsOverdue) || isRefresh)
                {
                    AliexpressCategoryGetchildattributesresultbypostRequest request = new AliexpressCategoryGetchildattributesresultbypostRequest()
                    {
                        Id = CurrentShop.ShopIdentity,
                        Param1 = cateId.ToString(),
                        ChannelSellerId = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                        Channel = SdkAriseLogin.GetChannel(CurrentShop),
                        IsRefresh = isRefresh
                    };
                    if (parentAttrValueList != null)
                    {
                        request.Param2 =
                            string.Join(",",
                                parentAttrValueList.Select(p => string.Format("{0}={1}", p.Key, p.Value)));
                    }
                    // count allows three retries after the first failure, so at most four calls
                    // are made. Any exception in the call, the logging, the error handling, the
                    // file write or the mapping triggers a retry.
                    int count = 0;
                    while (true)
                    {
                        try
                        {
                            AliexpressCategoryGetchildattributesresultbypostResponse response = SdkAriseLogin.GetQmApi(CurrentShop, 1).CategoryGetchildattributesresultbypost(request);
                            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                            ApiHelper.HandleError(response, CurrentShop);
                            if (response != null)
                            {
                                // OpenOrCreate keeps any old content, so SetLength trims the file
                                // to the new payload. Without it, a shorter response would leave
                                // trailing bytes from a longer earlier one and corrupt the JSON.
                                using (FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                                {
                                var buffer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response));
                                fileStream.SetLength(buffer.Length);
                                fileStream.Write(buffer, 0, buffer.Length);
                                fileStream.Flush();
                                }
                            }



                            // The mapping runs even when the response is null, because only the
                            // file write is guarded by the null check.
                            return CategoryMapping.Mapping(response, cateId);
                        }
                        catch (Exception ex)
                        {
                            if (count < 3)
                            {
                                count++;
                                continue;
                            }
                            // After the fourth failure only the message is kept; the new Exception
                            // carries neither the original type nor its stack trace.
                            throw new Exception(ex.Message);
                        }
                    }
                }
                try
                {
                    // The whole file is read in one Read call into a buffer sized from its length.
                    using (var fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        byte[] arry = new byte[(int)fileStream.Length];
                        fileStream.Read(arry, 0, arry.Length);
                        AliexpressCategoryGetchildattributesresultbypostResponse model = JsonConvert.DeserializeObject<AliexpressCategoryGetchildattributesresultbypostResponse>(Encoding.UTF8.GetString(arry));
                        if (model == null)
                        {
                            throw new Exception("缓存的类目属性为空null");
                        }
                        return CategoryMapping.Mapping(model, cateId);
                    }
                }
                catch
                {
                    // Any read, parse or null failure is answered by calling this method again
                    // with isRefresh set. That forces the fetch branch, whose write replaces the
                    // bad file.
                    return GetChildAttributesResultByPostCateIdAndPath(cateId, parentAttrValueList, true);
                }

            }
            catch (Exception ex)
            {
                // Wraps every failure, including those from the recursive refetch, in a plain
                // Exception that keeps only the message.
                throw new Exception(ex.Message);
            }
        }



        /// <summary>
        /// 获取子类目
        /// </summary>
        public AliProductCategory[] GetChildrenPostCategoryById(long cateId = 0)
        {
            AliexpressCategoryGetchildrenpostcateRequest request = new AliexpressCategoryGetchildrenpostcateRequest()
            {
                Id = CurrentShop.ShopIdentity,
                Param0 = cateId ,
            };
            AliexpressCategoryGetchildrenpostcateResponse response =
                SdkAriseLogin.GetQmApi(CurrentShop, 1).CategoryGetchildrenpostcate(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }

        /// <summary>
        /// Fetches the qualifications for one category in a single uncached call.
        /// </summary>
        public CategoryQualification[] CategoryQualificationsList(long cateId)
        {
            AliexpressCategoryQualificationsListRequest request = new AliexpressCategoryQualificationsListRequest()
            {
                Id = CurrentShop.ShopIdentity,
                CategoryId = cateId
            };
            AliexpressCategoryQualificationsListResponse response =
                SdkAriseLogin.GetQmApi(CurrentShop, 1).CategoryQualificationsList(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }

        /// <summary>
        /// 获取子类目
        /// </summary>
        public AliProductCategory[] GetCategoryTreeListById(bool onlyWithPermission, long cateId = 0)
        {
            AliexpressCategoryTreeListRequest request = new AliexpressCategoryTreeListRequest()
            {
                Id = CurrentShop.ShopIdentity,
                ChannelSellerId = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                Channel = SdkAriseLogin.GetChannel(CurrentShop),
                CategoryId = cateId,
                OnlyWithPermission = onlyWithPermission
            };
            // Retries while the response carries a SubMessage. i runs from 0 to 4, so at most five
            // calls are made with a 500 ms pause after each of the first four. Whatever the last
            // response is, it still goes to HandleError below.
            int i = 0;
            AliexpressCategoryTreeListResponse response;
            do
            {
                response = SdkAriseLogin.GetQmApi(CurrentShop, 1).CategoryTreeList(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                if (string.IsNullOrWhiteSpace(response.SubMessage) || i > 3)
                {
                    break;
                }
                i++;
                Thread.Sleep(500);
            }
            while (true);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response, cateId);
        }

        /// <summary>
        /// When the shop is not authorized it tries one login per remaining retryCount, then checks
        /// again through recursion. With the default of 1, a failed login or a second unauthorized
        /// check throws UnauthorizedException. The client is built from the shop's name from
        /// SdkAriseLogin.GetShopCn and the current AppContext account.
        /// </summary>
        public QimenTools GetQmApi(OnlineShop currentShop, int retryCount = 1)
        {

            if (currentShop.Authrized)
            {
                return new QimenTools(SdkAriseLogin.GetShopCn(currentShop),
                    new UserInfo(AppContext.AccountId, AppContext.AccountName, AppContext.AccountPassword));
            }
            if (retryCount <= 0 || !BLL.AliShopBLL.Current.Login(currentShop))
            {
                throw new JSON.GTA.Exceptions.UnauthorizedException();
            }

            return GetQmApi(currentShop, retryCount - 1);
        }

        /// <summary>
        /// Cached by existence only, with no age test. Because the file sits in the current day's
        /// folder from GetCategoryForecastPath, a new day gives a new path and a fresh fetch. The
        /// file is named after the category id.
        /// </summary>
        public ProductMsrEuInfo GetMsrEuInfos(long categoryId, bool isRefresh = false)
        {
            string path = GetCategoryForecastPath(categoryId.ToString());
            if (!new FileInfo(path).Exists || isRefresh)
            {
                AliexpressCategoryEuResponsiblePersonsListRequest request = new AliexpressCategoryEuResponsiblePersonsListRequest()
                {
                    Id = CurrentShop.ShopIdentity,
                    CategoryId = categoryId,
                    ChannelSellerId = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                    Channel = SdkAriseLogin.GetChannel(CurrentShop)
                };
                AliexpressCategoryEuResponsiblePersonsListResponse response =
                    SdkAriseLogin.GetQmApi(CurrentShop, 1).EuResponsiblePersonsList(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                // The same truncating write as the attribute cache, for the same reason.
                if (response != null)
                {
                    using (FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                    var buffer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response));
                    fileStream.SetLength(buffer.Length);
                    fileStream.Write(buffer, 0, buffer.Length);
                    fileStream.Flush();
                    }
                }
                return CategoryMapping.Mapping(response, categoryId);
            }
            try
            {
                using (var fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    byte[] arry = new byte[(int)fileStream.Length];
                    fileStream.Read(arry, 0, arry.Length);
                    AliexpressCategoryEuResponsiblePersonsListResponse model = JsonConvert.DeserializeObject<AliexpressCategoryEuResponsiblePersonsListResponse>(Encoding.UTF8.GetString(arry));
                    if (model == null)
                    {
                        throw new Exception("缓存的欧盟负责人为空");
                    }
                    return CategoryMapping.Mapping(model, categoryId);
                }
            }
            catch
            {
                // An unreadable or null cache causes a recursive call with isRefresh true, whose
                // fetch overwrites the file.
                return GetMsrEuInfos(categoryId, true);
            }
        }

        public AliProductCategory GetPostCategoryById(long cateId)
        {
            AliexpressCategoryGetpostcategorybyidRequest request = new AliexpressCategoryGetpostcategorybyidRequest()
            {
                Id = CurrentShop.ShopIdentity,
                Param0 = cateId
            };
            AliexpressCategoryGetpostcategorybyidResponse response =
                SdkAriseLogin.GetQmApi(CurrentShop, 1).CategoryGetpostcategorybyid(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response, cateId);
        }

        /// <summary>
        /// Returns the UTF-8 MD5 of the text as 32 lowercase hex characters, two per byte ("x2").
        /// </summary>
        public static string GetStrMd5(string json)
        {
            var md5 = new MD5CryptoServiceProvider();
            var md5Bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(json));
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < md5Bytes.Length; i++)
            {
                stringBuilder.Append(md5Bytes[i].ToString("x2"));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Each call creates today's yyyy-MM-dd folder under CategoryForecast and deletes every
        /// other subfolder there, along with its contents. Cache files therefore last only for the
        /// current day, and calling this also clears previous days for EU info and forecasts.
        /// </summary>
        private string GetCategoryForecastPath(string md5)
        {
            string fileser = Path.Combine(CurrentShop.GetShopDBPath(true), "CategoryForecast");
            string dir = Path.Combine(fileser, DateTime.Now.ToString("yyyy-MM-dd"));
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            foreach (var filedir in Directory.GetDirectories(fileser))
            {
                if (filedir != dir)
                {
                    Directory.Delete(filedir, true);
                }
            }
            return Path.Combine(dir, md5 + ".json");

        }


        public List<AliProductCategory> CategoryForecast(string subject, string imageUrl)
        {
            string imagurl = imageUrl;
            // An image URL that does not match the pattern is uploaded as a temporary image under
            // a new GUID name. The returned URL is what the request carries.
            if (!Regex.IsMatch(imageUrl, ProductImagePattern, RegexOptions.IgnoreCase))
            {
                imagurl = ImageQmAPI.Current(CurrentShop).UploadTempImage(imageUrl, Guid.NewGuid().ToString());
            }
            AliexpressPostproductRedefiningCategoryForecastRequest request = new AliexpressPostproductRedefiningCategoryForecastRequest()
                {
                    Id = CurrentShop.ShopIdentity,
                    ImageUrl = imagurl,
                    Subject = subject,
                    Locale = "en"
                };
            // The cache key is the MD5 of the whole serialized request, including the final
            // ImageUrl, subject and locale. Two calls share a cache file only when all of these
            // serialize identically.
            string md5 = GetStrMd5(JsonConvert.SerializeObject(request));
            string path = GetCategoryForecastPath(md5);
            // Only a missing file triggers a fetch; a present one is trusted for the rest of the
            // day.
            if (!new FileInfo(path).Exists)
            {
                AliexpressPostproductRedefiningCategoryForecastResponse response = SdkAriseLogin.GetQmApi(CurrentShop, 1).CategoryForecast(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                if (response != null)
                {
                    using (FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                    var buffer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response));
                    fileStream.SetLength(buffer.Length);
                    fileStream.Write(buffer, 0, buffer.Length);
                    fileStream.Flush();
                    }
                }
                return CategoryMapping.Mapping(response);
            }
            try
            {
                using (var fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    byte[] arry = new byte[(int)fileStream.Length];
                    fileStream.Read(arry, 0, arry.Length);
                    AliexpressPostproductRedefiningCategoryForecastResponse model = JsonConvert.DeserializeObject<AliexpressPostproductRedefiningCategoryForecastResponse>(Encoding.UTF8.GetString(arry));
                    if (model == null)
                    {
                        throw new Exception("缓存的类目预测为空");
                    }
                    return CategoryMapping.Mapping(model);
                }
            }
            catch
            {
                // A cached forecast that cannot be read or is null is deleted, and the whole
                // method runs again with the same arguments, which fetches it anew.
                File.Delete(path);
                return CategoryForecast(subject, imageUrl);
            }
        }


        public CarmodelBrandData[] CarmodelGetBrand(string lang)
        {
            AliexpressCarmodelGetBrandRequest request = new AliexpressCarmodelGetBrandRequest()
            {
                Id = CurrentShop.ShopIdentity,

                Lang = lang
            };
            AliexpressCarmodelGetBrandResponse response =
                SdkAriseLogin.GetQmApi(CurrentShop, 1).CarmodelGetBrand(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }


        public CarmodelCountryData[] CarmodelGetCountry(string lang)
        {
            AliexpressCarmodelGetCountryRequest request = new AliexpressCarmodelGetCountryRequest()
            {
                Id = CurrentShop.ShopIdentity,

                Lang = lang
            };
            AliexpressCarmodelGetCountryResponse response =
                SdkAriseLogin.GetQmApi(CurrentShop, 1).CarmodelGetCountry(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }



        public string[] CarmodelGetLinktarget(string[] articleidlist, string lang, string linkingtargettype)
        {
            AliexpressCarmodelGetLinktargetRequest request = new AliexpressCarmodelGetLinktargetRequest()
            {
                Id = CurrentShop.ShopIdentity,

                Lang = lang,
                ArticleIdList = articleidlist,
                LinkingTargetType = linkingtargettype

            };
            AliexpressCarmodelGetLinktargetResponse response = SdkAriseLogin.GetQmApi(CurrentShop, 1).CarmodelGetLinktarget(request);
            // Copies the top-level Message into SubMessage before logging and error handling, so
            // both see the response with that field filled. The result is the response's Data list
            // turned into an array.
            response.SubMessage = response.Message;
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return response.Result.Data.ToArray();
        }


        public CarmodelArticleDataSource[] CarmodelGetArticle(string language, string searchQuery, long searchType)
        {

            // Pages start at 1 with 20 per page, and the loop stops once i * pageSize reaches the
            // reported total. For a total of 45, pages 1, 2 and 3 are read (20, 40, 60). For a
            // total of 0, one page is read.
            int i = 1;
            int pageSize = 20;
            List<CarmodelArticleDataSource> list = new List<CarmodelArticleDataSource>();
            while (true)
            {
                AliexpressCarmodelGetArticleRequest request = new AliexpressCarmodelGetArticleRequest()
                {
                    Id = CurrentShop.ShopIdentity,
                    Current = i.ToString(),
                    Language = language,
                    PageSize = pageSize.ToString(),
                    SearchQuery = searchQuery,
                    SearchType = searchType
                };

                AliexpressCarmodelGetArticleResponse response = SdkAriseLogin.GetQmApi(CurrentShop, 1).CarmodelGetArticle(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);

                // Each page's mapped items are appended in page order. The last page may be
                // partial.
                list.AddRange(CategoryMapping.Mapping(response));
                if (i * pageSize >= response.Result.PageInfo.Total)
                {
                    break;
                }
                i++;
            }
            return list.ToArray();
        }


        public CarmodelFindbytecidDatum[] CarmodelFindByTecId(long tecId)
        {
            AliexpressCarmodelFindByTecIdRequest request = new AliexpressCarmodelFindByTecIdRequest()
            {
                Id = CurrentShop.ShopIdentity,

                TecId = tecId
            };

            AliexpressCarmodelFindbytecidResponse response = SdkAriseLogin.GetQmApi(CurrentShop, 1).CarmodelFindByTecId(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }



        public CarmodelFindbytecidsDataSourceList[] CarmodelFindByTecIds(long[] tecIds)
        {
            // Same paging rule with 1000 per page, resending the full tec id list each time. A
            // total of 2500 needs pages 1 to 3.
            int i = 1;
            int pageSize = 1000;
            List<CarmodelFindbytecidsDataSourceList> list = new List<CarmodelFindbytecidsDataSourceList>();
            while (true)
            {
                AliexpressCarmodelFindByTecIdsRequest request = new AliexpressCarmodelFindByTecIdsRequest()
                {
                    Id = CurrentShop.ShopIdentity,
                    PageSize = pageSize.ToString(),
                    Current = i.ToString(),
                    LinkTargetIdList = tecIds.Select(tecId => tecId.ToString()).ToArray()
                };

                AliexpressCarmodelFindbytecidsResponse response = SdkAriseLogin.GetQmApi(CurrentShop, 1).CarmodelFindByTecIds(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);

                list.AddRange(CategoryMapping.Mapping(response));
                if (i * pageSize >= response.Result.PageInfo.Total)
                {
                    break;
                }
                i++;
            }
            return list.ToArray();

        }

        /// <summary>
        /// The nullable ProductId is sent as its ToString form, along with the ids to add and to
        /// delete. The method has no false path: it returns true once the call, logging and error
        /// handling finish.
        /// </summary>
        public bool CarmodelUpdateProductCarInfo(long? ProductId, string[] addAfIds, string[] deleteAfIds)
        {
            AliexpressCarmodelUpdateProductCarInfoRequest request = new AliexpressCarmodelUpdateProductCarInfoRequest()
            {
                Id = CurrentShop.ShopIdentity,

                ProductId = ProductId.ToString(),
                AddAfIds = addAfIds,
                DeleteAfIds = deleteAfIds,
                ChannelSellerId = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                Channel = SdkAriseLogin.GetChannel(CurrentShop)
            };
            AliexpressCarmodelUpdateProductCarinfoResponse response = SdkAriseLogin.GetQmApi(CurrentShop, 1).CarmodelUpdateProductCarInfo(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return true;
        }


        /// <summary>
        /// Fetches the car data linked to one product, using the shop's channel and channel seller
        /// id, in a single uncached call.
        /// </summary>
        public ReadOnlyCollection<CarCascadeData> CarmodelFindListByProductId(long ProductId)
        {
            AliexpressCarmodelFindListByProductIdRequest request = new AliexpressCarmodelFindListByProductIdRequest()
            {
                Id = CurrentShop.ShopIdentity,

                ProductId = ProductId.ToString(),
                ChannelSellerId = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                Channel = SdkAriseLogin.GetChannel(CurrentShop)
            };
            AliexpressCarmodelFindlistbyproductidResponse response = SdkAriseLogin.GetQmApi(CurrentShop, 1).CarmodelFindListByProductId(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }
    }
}
