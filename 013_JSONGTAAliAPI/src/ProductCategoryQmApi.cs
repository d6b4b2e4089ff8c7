/*
 * Wraps one online shop's category, category-attribute, EU responsible person, category forecast
 * and car-model calls to the Qimen cloud API. Each public method builds a request carrying
 * CurrentShop.ShopIdentity, sends it through the client from ApiHelper.GetQmApi, logs the request
 * and response, passes the response to ApiHelper.HandleError, then converts it with
 * CategoryMapping.Mapping. Child attributes, EU responsible persons and forecasts are also written
 * to JSON files under the shop's database folders. A later call reads the file back instead of
 * calling the service, and a failed read falls back to a fresh call by recursion. Some methods
 * retry a call or page through results in loops.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using QimenCloud.Api;
using JSON.GTA.Entity;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Ali.Entity;
using System.IO;
using Newtonsoft.Json;
using System.Text;
using System.Security.Cryptography;
using System.Collections.ObjectModel;


namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// Every instance is tied to one shop for its whole life; callers get one through
    /// CreaceInstance because the constructor is private.
    /// </summary>
    public class ProductCategoryQmApi : IProductCategory2API, IMustHaveShopInfo
    {
        /// <summary>
        /// URLs matching this pattern anywhere in the string are sent to the forecast service as
        /// they are; any other image URL is uploaded as a temporary image first. Matching ignores
        /// case.
        /// </summary>
        const string ProductImagePattern = @"https?://.*?alicdn.com/kf/.*?(jpg|jpeg|gif)";

        /// <summary>
        /// Rejecting a null shop here means every later use of CurrentShop has a value to
        /// dereference.
        /// </summary>
        private ProductCategoryQmApi(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; private set; }

        // 创建实例
        public static IProductCategory2API CreaceInstance(OnlineShop shop)
        {
            return new ProductCategoryQmApi(shop);
        }

        /// <summary>
        /// Builds
        /// &lt;GetShopDBPath(false)&gt;/QmCategoryAttrInfo/&lt;categoryId&gt;/&lt;parentAttrValuesList&gt;&lt;typeName&gt;.json
        /// and creates the folder if needed. For example, category "200" with list "1=2-3=4" and
        /// type "CategoryAttrInfo" gives ".../200/1=2-3=4CategoryAttrInfo.json"; with no list the
        /// file is "CategoryAttrInfo.json".
        /// </summary>
        private string GetDataPath(string categoryId, string parentAttrValuesList, string typeName)
        {
            string dir = Path.Combine(CurrentShop.GetShopDBPath(false), "QmCategoryAttrInfo", categoryId);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            return Path.Combine(dir, parentAttrValuesList + typeName + ".json");
        }

        //通过类目获取子类属性信息
        public AliProductAttribute2[] GetChildAttributesResultByPostCateIdAndPath(long cateId, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, long>> parentAttrValueList = null, bool isRefresh = false, bool IsOverdue = true)
        {
            try
            {
                System.Collections.Generic.IEnumerable<string> path1 = null;
                if (parentAttrValueList != null)
                    path1 = parentAttrValueList.Select(item => string.Format("{0}={1}", item.Key, item.Value));
                // The file name joins the key=value pairs with "-", while the request below joins
                // the same pairs with ",". Each parent-value combination therefore gets its own
                // cache file.
                var path = GetDataPath(cateId.ToString(), path1 != null ? String.Join("-", path1) : "", "CategoryAttrInfo");
                // For a file that does not exist, FileInfo.LastWriteTime is a fixed date far in
                // the past. A missing cache file therefore counts as older than one day.
                FileInfo file = new FileInfo(path);

                //  文件超过1天（日期不同）或者强制刷新
                if ((DateTime.Now - file.LastWriteTime).TotalDays > 1 & IsOverdue || isRefresh)
                {
                    AliexpressCategoryGetchildattributesresultbypostRequest request =
                        new AliexpressCategoryGetchildattributesresultbypostRequest
                        {
                            Id = CurrentShop.ShopIdentity,
                            Param1 = cateId.ToString(),
                            IsRefresh = isRefresh,
                        };

                    // 设置类目属性值
                    if (parentAttrValueList != null)
                        request.Param2 = string.Join(",", parentAttrValueList.Select(p => string.Format("{0}={1}", p.Key, p.Value)));

                    // Up to three retries follow the first attempt, four calls in all, with no
                    // pause between them. After the fourth failure a new Exception carrying only
                    // the last message is thrown.
                    int retry = 0;
                    while (true)
                    {
                        try
                        {
                            var response = ApiHelper.GetQmApi(CurrentShop).CategoryGetchildattributesresultbypost(request);
                            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                            // If HandleError throws, nothing is written and the failure counts as
                            // one retry in the catch below.
                            ApiHelper.HandleError(response, CurrentShop);
                            //写入文件
                            if (response != null)
                            {
                                // OpenOrCreate followed by SetLength to the new byte count means a
                                // longer earlier file leaves no trailing bytes behind the new
                                // JSON.
                                using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                                {
                                    var bytes = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response));
                                    fs.SetLength(bytes.Length);
                                    fs.Write(bytes, 0, bytes.Length);
                                    fs.Flush();
                                }
                            }
                            // The mapped result is returned whether or not a response came back,
                            // so a null response reaches Mapping unchanged.
                            return CategoryMapping.Mapping(response, cateId);
                        }
                        catch (Exception ex)
                        {
                            if (retry < 3)
                            {
                                retry++;
                                continue;
                            }
                            else
                            {
                                throw new Exception(ex.Message);
                            }
                        }
                    }
                }

                // Reached when the cache is under a day old, or when IsOverdue is false. In the
                // second case a missing file is created empty here, it deserializes to null, and
                // the catch below fetches from the service.
                try
                {
                    //读取
                    using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        // The whole file is read with one Read call into a buffer sized to the
                        // file length.
                        byte[] jsonData = new byte[fs.Length];
                        fs.Read(jsonData, 0, jsonData.Length);
                        AliexpressCategoryGetchildattributesresultbypostResponse response = JsonConvert.DeserializeObject<AliexpressCategoryGetchildattributesresultbypostResponse>(System.Text.Encoding.UTF8.GetString(jsonData));
                        if (response == null)
                            throw new Exception("缓存的类目属性为空null");

                        return CategoryMapping.Mapping(response, cateId);
                    }
                }
                catch
                {
                    // Calling again with isRefresh true forces the fetch branch, which either
                    // returns or throws. The recursion is therefore one level deep at most.
                    return GetChildAttributesResultByPostCateIdAndPath(cateId, parentAttrValueList, true);
                }

            }
            catch (Exception ex)
            {
                // Every failure leaves this method as a plain Exception holding only the inner
                // message.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 获得指定类目的子类目
        /// </summary>
        /// <param name="cateId">父类目的ID</param>
        public AliProductCategory[] GetChildrenPostCategoryById(long cateId = 0)
        {
            // No cache and no retry; cateId is sent as Param0 and defaults to 0 when omitted.
            AliexpressCategoryGetchildrenpostcateRequest request = new AliexpressCategoryGetchildrenpostcateRequest
            {
                Id = CurrentShop.ShopIdentity,
                Param0 = cateId
            };
            var response = ApiHelper.GetQmApi(CurrentShop).CategoryGetchildrenpostcate(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response) ;
        }
        /// <summary>
        /// 权限验证
        /// </summary>
        /// <param name="cateId"></param>
        public CategoryQualification[] CategoryQualificationsList(long cateId)
        {
            AliexpressCategoryQualificationsListRequest request = new AliexpressCategoryQualificationsListRequest
            {
                Id = CurrentShop.ShopIdentity,
                CategoryId = cateId,
            };
            var response = ApiHelper.GetQmApi(CurrentShop).CategoryQualificationsList(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }
        /// <summary>
        /// 获取分类树形层级关系
        /// </summary>
        /// 
        public AliProductCategory[] GetCategoryTreeListById(bool onlyWithPermission, long cateId = 0)
        {
            AliexpressCategoryTreeListRequest request = new AliexpressCategoryTreeListRequest
            {
                Id = CurrentShop.ShopIdentity,
                CategoryId = cateId,
                OnlyWithPermission = onlyWithPermission
            };
            // The call repeats while SubMessage is non-blank, 500 ms apart. The loop breaks once
            // retryCount exceeds 3, which allows five calls and about 2 s of sleeping at most.
            // Only the last response is passed to HandleError.
            int retryCount = 0;
            AliexpressCategoryTreeListResponse response;
            while (true)//针对特定条件进行重试操作
            {
                response = ApiHelper.GetQmApi(CurrentShop).CategoryTreeList(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                if (string.IsNullOrWhiteSpace(response.SubMessage) || retryCount > 3)
                {
                    break;
                }
                //如果不成功则进行重试
                retryCount++;
                System.Threading.Thread.Sleep(500);
            }
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }
        /// <summary>
        /// 获取欧盟负责人
        /// </summary>
        public ProductMsrEuInfo GetMsrEuInfos(long categoryId, bool isRefresh = false)
        {
            // The EU data is cached in the same day folder as category forecasts, named
            // "<categoryId>.json". It is therefore dropped whenever that folder changes to a new
            // day.
            string path = GetCategoryForecastPath(categoryId.ToString());
            // Presence alone decides freshness here; the day folder, not the file's age, limits
            // how long the cache lasts.
            if (!new FileInfo(path).Exists || isRefresh)
            {
                AliexpressCategoryEuResponsiblePersonsListRequest request = new AliexpressCategoryEuResponsiblePersonsListRequest
                {
                    Id = CurrentShop.ShopIdentity,
                    CategoryId = categoryId   //类目ID
                };
                var response = ApiHelper.GetQmApi(CurrentShop).EuResponsiblePersonsList(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                if (response != null)
                {
                    // The response is stored before mapping so the next call for this category on
                    // the same day reads it back.
                    using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        var bytes = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response));
                        fs.SetLength(bytes.Length);
                        fs.Write(bytes, 0, bytes.Length);
                        fs.Flush();
                    }
                }
                return CategoryMapping.Mapping(response, categoryId);
            }
            else
            {
                //读取
                try
                {
                    using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        byte[] jsonData = new byte[fs.Length];
                        fs.Read(jsonData, 0, jsonData.Length);
                        AliexpressCategoryEuResponsiblePersonsListResponse response = JsonConvert.DeserializeObject<AliexpressCategoryEuResponsiblePersonsListResponse>(System.Text.Encoding.UTF8.GetString(jsonData));
                        if (response == null)
                            throw new Exception("缓存的欧盟负责人为空");

                        return CategoryMapping.Mapping(response, categoryId);
                    }
                }
                catch
                {
                    // A corrupt or empty file sends this method back through the fetch branch,
                    // which overwrites the file.
                    return GetMsrEuInfos(categoryId, true);
                }
            }
        }

        /// <summary>
        /// 通过类目ID查询类目信息
        /// </summary>
        public AliProductCategory GetPostCategoryById(long cateId)
        {
            AliexpressCategoryGetpostcategorybyidRequest request = new AliexpressCategoryGetpostcategorybyidRequest
            {
                Id = CurrentShop.ShopIdentity,
                Param0 = cateId,
            };
            var response = ApiHelper.GetQmApi(CurrentShop).CategoryGetpostcategorybyid(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);

            return CategoryMapping.Mapping(response);
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the text with MD5 and writes each of the 16 bytes as two
        /// lowercase hex digits, giving 32 characters. Used here to name forecast cache files.
        /// </summary>
        public static string GetStrMd5(string json)
        {
            MD5 md5 = new MD5CryptoServiceProvider();

            byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(json));
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                strBuilder.Append(data[i].ToString("x2"));
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Returns &lt;GetShopDBPath(true)&gt;/CategoryForecast/&lt;today in yyyy-MM-dd, local
        /// time&gt;/&lt;name&gt;.json. Callers pass either an MD5 key or a category id as the name.
        /// </summary>
        private string GetCategoryForecastPath(string md5)
        {
            string path1 = Path.Combine(CurrentShop.GetShopDBPath(true) , "CategoryForecast");
            string path = Path.Combine(path1, DateTime.Now.ToString("yyyy-MM-dd"));
            if (!System.IO.Directory.Exists(path))
                Directory.CreateDirectory(path);

            //1，文件持久化过程中需要根据创建日期过滤掉一些过期的本地缓存文件,
            foreach (var item in System.IO.Directory.GetDirectories(path1))
            {
                // Both strings are built from path1 with the same Path.Combine form, so a plain
                // string comparison recognizes today's folder.
                if (item != path)
                {
                    Directory.Delete(item, true);
                }
            }
            return Path.Combine(path, md5 + ".json");
        }

        /// <summary>
        /// 批量类目预测api
        /// </summary>
        /// <param name="subject">详细的产品标题</param>
        /// <param name="imageUrl">产品主图片</param>
        public System.Collections.Generic.List<AliProductCategory> CategoryForecast(string subject, string imageUrl)
        {
            string newimageUrl = imageUrl;
            // A null imageUrl makes Regex.IsMatch throw ArgumentNullException before any call is
            // made.
            if (!Regex.IsMatch(imageUrl, ProductImagePattern, RegexOptions.IgnoreCase))
            {
                newimageUrl = ImageQmAPI.Current(CurrentShop).UploadTempImage(imageUrl, Guid.NewGuid().ToString());
            }
            // The request carries the uploaded URL when an upload happened, so the cache key below
            // is computed from that URL rather than the caller's.
            AliexpressPostproductRedefiningCategoryForecastRequest request = new AliexpressPostproductRedefiningCategoryForecastRequest
            {
                Id = CurrentShop.ShopIdentity,
                ImageUrl = newimageUrl,
                Subject = subject,
                Locale = "en"
            };
            // The cache key is the MD5 of the serialized request, so the same shop, image URL,
            // subject and locale on the same day map to the same file.
            string md5 = GetStrMd5(JsonConvert.SerializeObject(request));
            string path = GetCategoryForecastPath(md5);
            if (!new FileInfo(path).Exists)
            {
                var response = ApiHelper.GetQmApi(CurrentShop).CategoryForecast(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);

                // Only a response that passes this check is written to disk. Any other response is
                // still mapped and returned, so the next identical call asks the service again.
                if (response != null && response.Result != null && response.Result.CategorySuitabilityList.IsEmptyAndGreaterThanZero())//对类目预测进行过滤处理
                {
                    using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        var bytes = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response));
                        fs.SetLength(bytes.Length);
                        fs.Write(bytes, 0, bytes.Length);
                        fs.Flush();
                    }
                }
                return CategoryMapping.Mapping(response);
            }
            else
            {
                try
                {
                    //读取
                    using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        byte[] jsonData = new byte[fs.Length];
                        fs.Read(jsonData, 0, jsonData.Length);
                        AliexpressPostproductRedefiningCategoryForecastResponse response = JsonConvert.DeserializeObject<AliexpressPostproductRedefiningCategoryForecastResponse>(System.Text.Encoding.UTF8.GetString(jsonData));
                        if (response == null)
                            throw new Exception("缓存的类目预测为空");

                        return CategoryMapping.Mapping(response);
                    }
                }
                catch
                {
                    // A cache file that cannot be read is deleted, and this method is called again
                    // with the same arguments, which then asks the service.
                    File.Delete(path);
                    return CategoryForecast(subject, imageUrl);
                }
            }
        }

        #region 车型兼容
        /// <summary>
        /// 通过车型接口查询卖家已经开放的品牌
        /// </summary>
        public JSON.GTA.Ali.Entity.CarmodelBrandData[] CarmodelGetBrand(string lang)
        {
            AliexpressCarmodelGetBrandRequest request = new AliexpressCarmodelGetBrandRequest
            {
                Id = CurrentShop.ShopIdentity,
                Lang = lang
            };
            var response = ApiHelper.GetQmApi(CurrentShop).CarmodelGetBrand(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }
        /// <summary>
        /// 通过车型接口查询车型品牌接口查询国家列表
        /// </summary>
        public JSON.GTA.Ali.Entity.CarmodelCountryData[] CarmodelGetCountry(string lang)
        {
            AliexpressCarmodelGetCountryRequest request = new AliexpressCarmodelGetCountryRequest
            {
                Id = CurrentShop.ShopIdentity,
                Lang = lang
            };
            var response = ApiHelper.GetQmApi(CurrentShop).CarmodelGetCountry(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }
        /// <summary>
        /// 根据文章ID在指定语言下的值
        /// </summary>
        public string[] CarmodelGetLinktarget(string[] articleidlist, string lang, string linkingtargettype)
        {
            // At most two calls are made, 1 s apart, and the second happens only when the first
            // has a null Result.
            int retryCount = 0;
            AliexpressCarmodelGetLinktargetRequest request = new AliexpressCarmodelGetLinktargetRequest
            {
                Id = CurrentShop.ShopIdentity,
                Lang = lang,
                ArticleIdList = articleidlist,
                LinkingTargetType = linkingtargettype
            };
            AliexpressCarmodelGetLinktargetResponse response;
            while (true)
            {
                response = ApiHelper.GetQmApi(CurrentShop).CarmodelGetLinktarget(request);
                // SubMessage is overwritten with Message before logging and HandleError, so both
                // see the top-level message in that field.
                response.SubMessage = response.Message;
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                if (response.Result != null || retryCount >= 1)
                {
                    break;
                }
                System.Threading.Thread.Sleep(1000);
                retryCount++;
            }
            // Returns null when Result or its Data is null, including after the single retry.
            return response.Result?.Data?.ToArray();
        }
        /// <summary>
        /// 操作文章管理器表接口  通过车型查询文章管理器的表
        /// </summary>
        public CarmodelArticleDataSource[] CarmodelGetArticle(string language, string searchQuery, long searchType)
        {
            // Fetches 20 rows per page until pagenum × 20 reaches the reported Total. With a Total
            // of 45, pages 1 and 2 are fetched, then page 3 (60 ≥ 45) is fetched and ends the
            // loop. A Total of 0 still fetches page 1.
            int pagenum = 1;
            int pagesize = 20;
            System.Collections.Generic.List<CarmodelArticleDataSource> sourceList = new System.Collections.Generic.List<CarmodelArticleDataSource>();
            while (true)
            {
                AliexpressCarmodelGetArticleRequest request = new AliexpressCarmodelGetArticleRequest
                {
                    Id = CurrentShop.ShopIdentity,
                    Current = pagenum.ToString(),
                    Language = language,
                    PageSize = pagesize.ToString(),
                    SearchQuery = searchQuery,
                    SearchType = searchType,
                };
                var response = ApiHelper.GetQmApi(CurrentShop).CarmodelGetArticle(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                // Each page is mapped and appended before the stop test, so the last page's rows
                // are kept.
                sourceList.AddRange(CategoryMapping.Mapping(response));
                if (pagenum * pagesize >= response.Result.PageInfo.Total)
                {
                    break;
                }
                else
                {
                    pagenum++;
                }
            }

            return sourceList.ToArray();
        }
        /// <summary>
        ///  通过车型TecId查询车型接口(车型对应油箱是SAD V1的组合信息)
        /// </summary>
        public CarmodelFindbytecidDatum[] CarmodelFindByTecId(long tecId)
        {
            AliexpressCarmodelFindByTecIdRequest request = new AliexpressCarmodelFindByTecIdRequest
            {
                Id = CurrentShop.ShopIdentity,
                TecId = tecId
            };
            var response = ApiHelper.GetQmApi(CurrentShop).CarmodelFindByTecId(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }
        public CarmodelFindbytecidsDataSourceList[] CarmodelFindByTecIds(long[] tecIds)
        {
            // Pages of 1000 rows carry every tecId in each request. retryCount is declared outside
            // the page loop, so the one allowed retry is shared by all pages; once used, a later
            // page with a null Result is not retried.
            int pagenum = 1;
            int pagesize = 1000;
            int retryCount = 0;
            System.Collections.Generic.List<CarmodelFindbytecidsDataSourceList> sourceList = new System.Collections.Generic.List<CarmodelFindbytecidsDataSourceList>();
            while (true)
            {
                AliexpressCarmodelFindByTecIdsRequest request = new AliexpressCarmodelFindByTecIdsRequest
                {
                    Id = CurrentShop.ShopIdentity,
                    PageSize = pagesize.ToString(),
                    Current = pagenum.ToString(),
                    LinkTargetIdList = tecIds.Select(i => i.ToString()).ToArray(),
                };
                AliexpressCarmodelFindbytecidsResponse response;
                while (true)
                {
                    response = ApiHelper.GetQmApi(CurrentShop).CarmodelFindByTecIds(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, CurrentShop);
                    if (response.Result != null || retryCount >= 1)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(1000);
                    retryCount++;
                }
                sourceList.AddRange(CategoryMapping.Mapping(response));
                // With page size 1000, a Total of 2500 fetches pages 1 to 3. The comparison is
                // against a nullable Total, and paging stops when Result or PageInfo is null.
                if (!(pagenum * pagesize < response.Result?.PageInfo?.Total))
                {
                    break;
                }
                else
                {
                    pagenum++;
                }
            }
            return sourceList.ToArray();
        }
        /// <summary>
        /// 刊登产品接口调用 提交保养type77属性产生SAD V2
        /// </summary>
        /// <returns></returns>
        public bool CarmodelUpdateProductCarInfo(long? ProductId, string[] addAfIds, string[] deleteAfIds)
        {
            // A null ProductId turns into an empty string through Nullable ToString.
            AliexpressCarmodelUpdateProductCarInfoRequest request = new AliexpressCarmodelUpdateProductCarInfoRequest
            {
                Id = CurrentShop.ShopIdentity,
                ProductId = ProductId.ToString(),
                AddAfIds = addAfIds,
                DeleteAfIds = deleteAfIds
            };
            var response = ApiHelper.GetQmApi(CurrentShop).CarmodelUpdateProductCarInfo(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            // Returns true whenever HandleError does not throw; the response content is not
            // otherwise inspected.
            return true;
        }
        /// <summary>
        /// 刊登产品通过类目ID遍历车型地域和车型接口产生SAD V2的级联列表
        /// </summary>
        public ReadOnlyCollection<CarCascadeData> CarmodelFindListByProductId(long ProductId)
        {
            // ProductId is sent as its decimal string, and the cascade list is returned in the
            // read-only form produced by CategoryMapping.Mapping.
            AliexpressCarmodelFindListByProductIdRequest request = new AliexpressCarmodelFindListByProductIdRequest
            {
                Id = CurrentShop.ShopIdentity,
                ProductId = ProductId.ToString()
            };
            var response = ApiHelper.GetQmApi(CurrentShop).CarmodelFindListByProductId(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return CategoryMapping.Mapping(response);
        }
        #endregion
    }

}
