/*
 * Wraps the Miravia category SDK for one online shop. It reads the category tree, a category's
 * attributes and brands, HS code keyword matches and HS code forecasts, and converts the SDK
 * responses through ProductCategoryAPIMapping. Instances are shared per ShopId through
 * EnsureInstance. Each request is preceded by SdkAriseLogin.LoginVerify and a fresh SDK client
 * built from the shop's AccessToken. Most queries retry in a loop and wrap the last failure in an
 * exception with a Chinese message. Attribute results are cached as JSON per category for a day,
 * and forecasts per request hash for the current date, both under the shop's database folder.
 */
using Newtonsoft.Json;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Impl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Exceptions;
using MS.Miravia.SDK.Interface;

namespace JSON.GTA.Arise.API
{
    /// <summary>
    /// 产品类目管理
    /// </summary>
    public class ProductCategoryAPI
    {
        /// <summary>
        /// 类目请求
        /// </summary>
        private IMiraviaCategory ariseCategory;
        /// <summary>
        /// 类目请求
        /// </summary>
        private IMiraviaGlobalCategory ariseGlobalCategory;
        /// <summary>
        /// 线上店铺
        /// </summary>
        public JSON.GTA.Entity.OnlineShop CurrentShop { get;  }

        /// <summary>
        /// 私有构造方法
        /// </summary>
        /// <param name="shop"></param>
        private ProductCategoryAPI(JSON.GTA.Entity.OnlineShop shop)
        {
            // Being private, this forces callers through EnsureInstance, so one shop id never ends
            // up with two instances.
            CurrentShop = shop;
        }
        /// <summary>
        /// 【线程安全】字典（保证 缺少AriseProductCategoryAPI时才创建对象，否则返回已有的对象）
        /// </summary>
        private static readonly Dictionary<long, ProductCategoryAPI> Dict = new Dictionary<long, ProductCategoryAPI>();
        /// <summary>
        /// ProductCategoryAPI的【线程安全】单例
        /// </summary>
        /// <param name="shop">线上店铺信息</param>
        /// <returns></returns>
        public static ProductCategoryAPI EnsureInstance(JSON.GTA.Entity.OnlineShop shop)
        {
            // Locking Dict around both the lookup and the insert keeps two threads asking for the
            // same ShopId from each creating an instance.
            lock (Dict)
            {
                // The key is only ShopId, so a later call with a different shop object for the
                // same id gets the instance whose CurrentShop is still the object passed first.
                if (!Dict.TryGetValue(shop.ShopId, out var tme))
                {
                    tme = new ProductCategoryAPI(shop);
                    Dict[shop.ShopId] = tme;
                }
                return tme;
            }
        }
        /// <summary>
        /// 获取Miravia 的分类树
        /// </summary>
        /// <returns></returns>
        public AriseProductCategory[] GetCategoryTree()
        {
            SdkAriseLogin.LoginVerify(CurrentShop);
            List<AriseProductCategory> categories = new List<AriseProductCategory>();
            // The client is rebuilt from CurrentShop.AccessToken after LoginVerify, so the request
            // carries the token in effect at this moment.
            ariseCategory = new MiraviaCategory(new MS.Miravia.SDK.Dtos.MiraviaAccountInfo
            {
                AccessToken = CurrentShop.AccessToken
            });
            // No category_id is set, so this query returns the top-level categories whose branches
            // are expanded below.
            var req = new MiraviaCategoryRequest()
            {
                channel_seller_id = ConvertExt.ToInt64(CurrentShop.ShopIdentity, 0L),
                channel = ApiHelper.GetChannel(CurrentShop),
                locale = "zh_CN"
            };
            var aliRes = ariseCategory.Query(req);
            SdkAriseLogin.HandleError(aliRes);
            //异步获取子分类
            using (Multitask<MS.Miravia.SDK.Model.Category.MiraviaCategoryInfo, string> mulTask = new Multitask<MS.Miravia.SDK.Model.Category.MiraviaCategoryInfo, string>(aliRes.Body.children_category_list.Length, aliRes.Body.children_category_list, item =>
            {

                // Each top-level child builds its whole branch in a private list, so the shared
                // list is locked once per branch rather than once per entry.
                var itemCategories = new List<AriseProductCategory>();
                if (!item.leaf)
                {
                    //获取子分类
                    GetCategoryTree(itemCategories, item.category_id);
                }
                // The branch's own entry is added after its descendants, with ParentId 0 marking
                // it as top level.
                itemCategories.Add(new AriseProductCategory
                {
                    CategoryName = item.category_name,
                    Leaf = item.leaf,
                    CategoryLevel = item.level,
                    CategoryId = item.category_id,
                    ParentId = 0
                });
                // The branch tasks can finish concurrently, so appends to the shared list are
                // serialised here.
                lock (categories)
                {
                    categories.AddRange(itemCategories);
                }
                // The task's string result is not used; the real output is what was appended to
                // categories.
                return "";
            }))
            {
                // Waiting for every task before returning means the array holds all branches. The
                // order of branches follows the order in which the tasks reached the lock.
                mulTask.WaitAll();
            }


            return categories.ToArray();
        }

        /// <summary>
        /// 获取指定分类的子分类
        /// </summary>
        /// <param name="ariseProductCategories"></param>
        /// <param name="categoryId"></param>
        private void GetCategoryTree(List<AriseProductCategory> ariseProductCategories, long? categoryId = null)
        {
            SdkAriseLogin.LoginVerify(CurrentShop);
            int count = 0;
            while (true)
            {
                ariseCategory = new MiraviaCategory(new MS.Miravia.SDK.Dtos.MiraviaAccountInfo
                {
                    AccessToken = CurrentShop.AccessToken
                });
                var req = new MiraviaCategoryRequest()
                {
                    category_id = categoryId,
                    channel_seller_id = ConvertExt.ToInt64(CurrentShop.ShopIdentity, 0L),
                    channel = ApiHelper.GetChannel(CurrentShop),
                    locale = "zh_CN"
                };
                // The request is sent outside the try, so an exception thrown by Query itself
                // leaves the method at once instead of being retried.
                var aliRes = ariseCategory.Query(req);
                try
                {
                    ApiHelper.HandleError(aliRes);
                    var levelCategories = new List<AriseProductCategory>();
                    // Recursion is depth first. If a nested call runs out of retries and throws,
                    // the exception lands in this level's catch, so this level requeries and
                    // rebuilds its whole subtree.
                    foreach (var item in aliRes.Body.children_category_list)
                    {

                        if (!item.leaf)
                        {
                            //获取子分类
                            GetCategoryTree(levelCategories, item.category_id);
                        }
                        // Children record this call's categoryId as their parent, or 0 when it is
                        // null, matching the top-level entries.
                        levelCategories.Add(new AriseProductCategory
                        {
                            CategoryName = item.category_name,
                            Leaf = item.leaf,
                            CategoryLevel = item.level,
                            CategoryId = item.category_id,
                            ParentId = categoryId ?? 0
                        });
                    }
                    // The caller's list receives this level only after every child under it has
                    // succeeded.
                    ariseProductCategories.AddRange(levelCategories);
                    break;
                }
                catch (Exception ex)
                {
                    // A failed level is requeried up to 3 more times (4 calls in all) before
                    // failing. Entries gathered during a failed attempt are discarded; the list is
                    // filled only after a level succeeds.
                    if (count < 3)
                    {
                        count++;
                    }
                    else
                    {
                        throw new Exception("产品同步失败，请稍后重试！", ex);
                    }

                }
            }



        }
        /// <summary>
        /// 获取【缓存】文件夹的路径
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        private string GetDataPath(JSON.GTA.Entity.OnlineShop shop, string categoryId)
        {
            // For categoryId 123 the result is <shop db
            // path>/AriseCategoryAttrInfo/123/CategoryAttrInfo.json. The per-category folder is
            // created on first use.
            var folder = Path.Combine(shop.GetShopDBPath(false), "AriseCategoryAttrInfo", categoryId);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            return Path.Combine(folder, "CategoryAttrInfo.json");
        }
        /// <summary>
        /// 获取产品的类目属性
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public ProductAttr[] GetProductAttributes(long categoryId, bool isRefresh)
        {
            // The counter starts at 1 and fails at 3, so the method makes at most three attempts,
            // one fewer than the other retry loops here.
            int count = 1;
            while (true)
            {
                //获取本地类目属性文件路径
                string dataName = GetDataPath(CurrentShop, categoryId.ToString());
                FileInfo fileInfo = new FileInfo(dataName);
                MS.Miravia.SDK.Api.MiraviaResponse<MS.Miravia.SDK.Dtos.Response.MiraviaCategoryAttributeResult> result;
                // A file that does not exist reports a LastWriteTime far in the past, so it always
                // counts as stale. For example, a file written 30 hours ago gives 1.25 days and is
                // refetched, while one written 20 hours ago gives about 0.83 days and is read from
                // disk.
                double dayStamp = (DateTime.Now - fileInfo.LastWriteTime).TotalDays;
                if (dayStamp > 1 || isRefresh)
                {
                    SdkAriseLogin.LoginVerify(CurrentShop);
                    ariseCategory = new MiraviaCategory(new MS.Miravia.SDK.Dtos.MiraviaAccountInfo
                    {
                        AccessToken = CurrentShop.AccessToken
                    });
                    var req = new MiraviaCategoryRequest()
                    {
                        category_id = categoryId,
                        channel_seller_id = ConvertExt.ToInt64(CurrentShop.ShopIdentity, 0L),
                        channel = ApiHelper.GetChannel(CurrentShop),
                        locale = "zh_CN"
                    };
                    // This request runs outside the try, so an exception from QueryAttributes is
                    // not retried.
                    result = ariseCategory.QueryAttributes(req);
                    // Only a non-null response with a blank Message is cached. A response with an
                    // error message still goes on to HandleError below without touching the file.
                    if (result != null && string.IsNullOrWhiteSpace(result.Message))
                    {
                        // Same write pattern as the forecast cache; the stream is opened with
                        // shared access.
                        using (FileStream fs = new FileStream(dataName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                        {
                        var buffer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
                        // OpenOrCreate does not truncate, so the length is set to the new
                        // payload's size to keep tail bytes from an older, longer cache out of the
                        // JSON.
                        fs.SetLength(buffer.Length);
                        fs.Write(buffer, 0, buffer.Length);
                        fs.Flush();
                        }
                    }
                }
                else
                {
                    //当文件被使用时，会出错
                    try
                    {
                        using (FileStream fs = new FileStream(dataName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                        {
                            var buffer = new byte[fs.Length];
                            fs.Read(buffer, 0, buffer.Length);
                            result = JsonConvert.DeserializeObject<MS.Miravia.SDK.Api.MiraviaResponse<MS.Miravia.SDK.Dtos.Response.MiraviaCategoryAttributeResult>>(Encoding.UTF8.GetString(buffer));
                            // Throwing here sends an empty or error-bearing cache into the catch
                            // below, the same as an unreadable or unparsable file.
                            if (result == null || !string.IsNullOrWhiteSpace(result.Message))
                            {
                                throw new Exception("缓存的类目属性为空null");
                            }
                        }
                    }
                    catch
                    {
                        // Any cache problem becomes a forced refresh in a new call with its own
                        // retry counter.
                        return GetProductAttributes(categoryId, true);
                    }

                }

                try
                {
                    // Fresh and cached results both pass through HandleError before mapping.
                    ApiHelper.HandleError(result);
                    return ProductCategoryAPIMapping.Mapping(result.Body);
                }
                catch (UnauthorizedException)
                {
                    // Authorization failures are rethrown at once rather than retried.
                    throw;
                }
                catch (AliApiException ex)
                {
                    if (count < 3)
                    {
                        count++;
                    }
                    else
                    {
                        // The category-not-found code is turned into a user-facing message only
                        // after the retries are used up; any other API error is rethrown as it is.
                        if (ex.ErrorCode == "API.CHK_CATEGORY_NOT_EXIST15")
                        {
                            throw new Exception("当前类目不存在，请重新选择类目！");
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (count < 3)
                    {
                        count++;
                    }
                    else
                    {
                        // Failures that are neither API nor authorization exceptions end here
                        // after the third attempt, with the last one attached as the inner
                        // exception.
                        throw new Exception("产品类目获取失败，请稍后重试！", ex);
                    }

                }
            }
        }
        /// <summary>
        /// 获取产品的类目属性值
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public ProductAttrValue[] GetProductBrands(long categoryId, bool isRefresh)
        {
            // Starting at 0 with a limit of 3 allows up to four requests before the wrapped
            // exception.
            int count = 0;
            SdkAriseLogin.LoginVerify(CurrentShop);
            while (true)
            {

                ariseCategory = new MiraviaCategory(new MS.Miravia.SDK.Dtos.MiraviaAccountInfo
                {
                    AccessToken = CurrentShop.AccessToken
                });
                var req = new MiraviaBrandsListRequest()
                {
                    category_id = categoryId,
                    channel_seller_id = ConvertExt.ToInt64(CurrentShop.ShopIdentity, 0L),
                    channel = ApiHelper.GetChannel(CurrentShop),
                    locale = "zh_CN"
                };
                // QueryBrands is outside the try, so only failures raised by HandleError or the
                // mapping are retried.
                var aliRes = ariseCategory.QueryBrands(req);
                try
                {
                    ApiHelper.HandleError(aliRes);

                    return ProductCategoryAPIMapping.Mapping(aliRes.Body);

                }
                catch (UnauthorizedException)
                {
                    // As with attributes, authorization failures skip the retry loop.
                    throw;
                }
                catch (Exception ex)
                {
                    if (count < 3)
                    {
                        count++;
                    }
                    else
                    {
                        throw new Exception("产品品牌获取失败，请稍后重试！", ex);
                    }

                }
            }
        }
        /// <summary>
        /// 获取hscode信息
        /// </summary>
        /// <param name="key_words"></param>
        /// <returns></returns>
        public ProductHsCodeInfo[] GetHsCodeInfos(string key_words)
        {
            int count = 0;
            SdkAriseLogin.LoginVerify(CurrentShop);
            while (true)
            {

                ariseGlobalCategory = new MiraviaGlobalCategory(new MS.Miravia.SDK.Dtos.MiraviaAccountInfo
                {
                    AccessToken = CurrentShop.AccessToken
                });
                var req = new GlobalHscodeKeywordsQueryRequest()
                {
                    channel = ApiHelper.GetChannel(CurrentShop),
                    key_words = key_words
                };
                // There is no separate UnauthorizedException case here, so every exception raised
                // inside the try is retried, up to four requests in all.
                var aliRes = ariseGlobalCategory.QueryKeywords(req);
                try
                {
                    ApiHelper.HandleError(aliRes);
                    return ProductCategoryAPIMapping.Mapping(aliRes.Body);
                }
                catch (Exception ex)
                {
                    if (count < 3)
                    {
                        count++;
                    }
                    else
                    {
                        throw new Exception("产品海关描述获取失败，请稍后重试！", ex);
                    }

                }
            }
        }
        /// <summary>
        /// 预测类目或属性的 hs code
        /// </summary>
        /// <param name="image_url">图片远程地址</param>
        /// <param name="title">标题</param>
        /// <param name="properties">属性信息</param>
        /// <param name="category_id">类目 ID</param>
        /// <returns></returns>
        public ProductHsCodeInfo[] HscodeForecastQuery(string image_url, string title, AriseProductProperty[] properties, long category_id)
        {
            SdkAriseLogin.LoginVerify(CurrentShop);
            ariseGlobalCategory = new MiraviaGlobalCategory(new MS.Miravia.SDK.Dtos.MiraviaAccountInfo
            {
                AccessToken = CurrentShop.AccessToken
            });
            var req = new GlobalHscodeForecastQueryRequest()
            {
                channel = ApiHelper.GetChannel(CurrentShop),
                image_url = image_url,
                title = title,
                product_property_list = properties?.Select(o => new MS.Miravia.SDK.Dtos.Request.ProductProperty()
                {
                    attr_name = o.AttrName,
                    attr_name_id = o.AttrNameId,
                    attr_value = o.AttrValue,
                    attr_value_id = o.AttrValueId
                })?.ToArray(),
                category_id = category_id
            };
            // Null parts concatenate as empty, so image_url null, title " Shoe ", category_id 100
            // and properties null give "Shoe100" before hashing. Sorting the properties by
            // AttrNameId makes their input order irrelevant to the key.
            var cacheKey = (image_url?.Trim() + title?.Trim() + category_id + properties?.OrderBy(i => i.AttrNameId).ToJsonData()).GetMD5Hash();
            var cachePath = GetCategoryForecastPath(cacheKey);
            // The path lies in today's dated folder, so a forecast cached on an earlier date is
            // never found and the query is repeated.
            if (!new FileInfo(cachePath).Exists)//如果文件不存在
            {
                MS.Miravia.SDK.Api.MiraviaResponse<MS.Miravia.SDK.Dtos.Response.GlobalHscodeForecastQueryResult> aliRes = ariseGlobalCategory.QueryForecast(req);
                // HandleError runs before the write, so if it throws, the response is not cached.
                ApiHelper.HandleError(aliRes);
                if (aliRes != null)
                {
                    // Opening the stream with shared read and write access lets other readers open
                    // the file meanwhile.
                    using (FileStream fs = new FileStream(cachePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {

                    var buffer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(aliRes));
                    // Setting the length first trims anything left over in a reused file, as in
                    // the attribute cache.
                    fs.SetLength(buffer.Length);
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Flush();
                    }
                }
                return ProductCategoryAPIMapping.Mapping(aliRes.Body);
            }
            else
            {
                try
                {
                    using (FileStream fs = new FileStream(cachePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        var buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);
                        var result = JsonConvert.DeserializeObject<MS.Miravia.SDK.Api.MiraviaResponse<MS.Miravia.SDK.Dtos.Response.GlobalHscodeForecastQueryResult>>(Encoding.UTF8.GetString(buffer));
                        if (result == null)
                        {
                            throw new Exception("缓存的海关编码预测为空");
                        }
                        return ProductCategoryAPIMapping.Mapping(result.Body);
                    }
                }
                catch
                {
                    //删除缓存并重新获取
                    if (File.Exists(cachePath))
                    {
                        // Removing the bad file makes the recursive call below take the query
                        // branch instead of reading the cache again.
                        File.Delete(cachePath);
                    }
                    return HscodeForecastQuery(image_url, title, properties, category_id);
                }
            }
        }
        private string GetCategoryForecastPath(string md5)
        {
            // Forecast caches sit under CategoryHscodeForecast, grouped into one folder per local
            // date.
            var folder = Path.Combine(CurrentShop.GetShopDBPath(true), "CategoryHscodeForecast");
            var todayFolder = Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd"));
            if (!Directory.Exists(todayFolder))
            {
                Directory.CreateDirectory(todayFolder);
            }
            // Every call deletes each dated folder except today's, so forecasts cached on earlier
            // dates are discarded as soon as the next forecast path is built.
            foreach (var item in Directory.GetDirectories(folder))
            {
                if (item != todayFolder)
                {
                    Directory.Delete(item, true);
                }
            }
            return Path.Combine(todayFolder, $"{md5}.json");
        }
    }
}
