/*
 * Wraps a remote scheduled-publishing service for one Shopee shop, with one cached instance per
 * shop id. Callers get an instance from EnsureInstance, and every later call reads shop ids from
 * that instance's CurrentShop. Publishing, retrying, cancelling and rescheduling each serialize a
 * request to JSON and post it to an OfflineApiHelper URL. Each then checks the reply in the same
 * two stages: it returns false when CheckIsSuccess rejects the response, and throws
 * AliApiException when the response is accepted but its Data flag is false. GetGroupCount and
 * GetList read status totals and paged task rows back from the same service.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Shopee.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JSON.GTA.Shopee.API
{
    /// <summary>
    /// 离线产品API
    /// </summary>
    public class OfflineProductAPI
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="shop"></param>
        private OfflineProductAPI(OnlineShop shop)
        {
            // Set once here and never reassigned, so an instance stays bound to the shop object it
            // was first created with.
            this.CurrentShop = shop;
        }

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop { get; }

        /// <summary>
        /// Cache keyed by ShopId. Entries are only added, never removed, so an instance lives as
        /// long as the process.
        /// </summary>
        private static readonly Dictionary<long, OfflineProductAPI> Dict = new Dictionary<long, OfflineProductAPI>();

        /// <summary>
        /// 确保单例
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static OfflineProductAPI EnsureInstance(OnlineShop shop)
        {
            // Locking the dictionary makes the lookup and the insert one step, so two threads
            // asking for the same shop id get the same instance.
            lock (Dict)
            {
                // A second call with a different OnlineShop object that has the same ShopId gets
                // the existing instance, whose CurrentShop is still the first object.
                if (!Dict.TryGetValue(shop.ShopId, out OfflineProductAPI api))
                {
                    api = new OfflineProductAPI(shop);
                    Dict[shop.ShopId] = api;
                }
                return api;
            }
        }

        /// <summary>
        /// 发布
        /// </summary>
        /// <param name="product"></param>
        /// <param name="cnscShop"></param>
        /// <param name="timer"></param>
        /// <returns></returns>
        public bool PublishOfflineProduct(ShopeeProductSimply product, CnscShopInfo cnscShop, DateTime timer)
        {
            // When product.Price is not positive, MaxPrice is sent instead. For example, Price 0
            // and MaxPrice 12.5 send 12.5. The timer is cut to minutes, so 14:05:40 on a given day
            // goes out as that day's date with 14:05.
            var request = new
            {
                ProductId = product.ProductId.Value,
                ProductName = product.Subject,
                ImageUrl = product.Image,
                Price = product.Price > 0 ? product.Price : product.MaxPrice,
                ShopId = CurrentShop.ShopId,
                ShopIdentity = CurrentShop.ShopIdentity,
                ProductStock = product.Stock,
                TargetShopIdentity = cnscShop.ShopId,
                TargetShopRegion = cnscShop.ShopRegion,
                Timer = timer.ToString("yyyy-MM-dd HH:mm"),
            };
            // ProductId is read through .Value, so a product with no id throws
            // InvalidOperationException before anything is posted.
            var msg = OfflineApiHelper.Post(OfflineApiHelper.ShopeeSaveUrl, JsonConvert.SerializeObject(request));
            // A rejected response gives false without an exception. An accepted response still has
            // to pass the Data check below.
            if (!OfflineApiHelper.CheckIsSuccess(msg, out JObject resObj))
            {
                return false;
            }
            else
            {
                // Data must be a JSON boolean. A false value means the service refused the save,
                // and that is reported by exception rather than by the return value.
                if (!(bool)(resObj["Data"]))
                {
                    string message = (string)resObj["ErrorMessage"];
                    // If the service sends a blank or missing ErrorMessage, the fixed Chinese text
                    // is used so the exception always carries a message.
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        message = "定时发布数据上传失败！";
                    }
                    throw new AliApiException((string)resObj["ErrorCode"], message, ShopType.Shopee);
                }
            }

            return true;
        }

        /// <summary>
        /// 获取分组数量
        /// </summary>
        /// <returns></returns>
        public List<OfflineProductCategory> GetGroupCount()
        {
            // The shop id goes in the query string and the POST body is empty.
            string url = $"{OfflineApiHelper.GetShopeeGroupCountUrl}?shopId={CurrentShop.ShopId}";
            var msg = OfflineApiHelper.Post(url, string.Empty);
            var rst = new List<OfflineProductCategory>();
            // The five buckets are created before the call, so the method returns the same five
            // entries with zero counts even when the call fails.
            OfflineProductCategory cateAll = new OfflineProductCategory() { Category = OfflineCategory.TimerTask };
            OfflineProductCategory cateWating = new OfflineProductCategory() { Category = OfflineCategory.Wating };
            OfflineProductCategory cateSuccess = new OfflineProductCategory() { Category = OfflineCategory.Success };
            OfflineProductCategory cateError = new OfflineProductCategory() { Category = OfflineCategory.Error };
            OfflineProductCategory cateCancel = new OfflineProductCategory() { Category = OfflineCategory.Cancel };
            if (OfflineApiHelper.CheckIsSuccess(msg, out JObject resObj))
            {
                var datas = (JArray)resObj["Data"];
                foreach (var item in datas)
                {
                    var category = (string)item["ReleaseTaskStatus"];
                    var count = (int)item["Count"];
                    // Processing rows are added into the Wating bucket. For example, Wating 3 and
                    // Processing 2 give a Wating count of 5. Status strings not listed here are
                    // ignored.
                    switch (category)
                    {
                        case "Wating":
                        case "Processing":
                            cateWating.Count += count;
                            break;
                        case "Success":
                            cateSuccess.Count += count;
                            break;
                        case "Error":
                            cateError.Count += count;
                            break;
                        case "Cancel":
                            cateCancel.Count += count;
                            break;
                        case "TimerTask":
                            cateAll.Count += count;
                            break;
                    }
                }
            }

            // The order here is the order callers receive: TimerTask, Wating, Success, Error,
            // Cancel.
            rst.Add(cateAll);
            rst.Add(cateWating);
            rst.Add(cateSuccess);
            rst.Add(cateError);
            rst.Add(cateCancel);

            return rst;
        }

        /// <summary>
        /// 获取全部离线产品
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public List<OfflineProduct> GetList(int pageIndex, int pageSize, OfflineCategory[] taskStatus, string search, out int totalPage)
        {
            // taskStatus is an array of OfflineCategory values, so a single request can filter by
            // several statuses. Paging and search are passed through to the service unchanged.
            var request = new
            {
                TaskStatus = taskStatus,
                PageIndex = pageIndex,
                PageSize = pageSize,
                ShopId = CurrentShop.ShopId,
                Search = search
            };
            var msg = OfflineApiHelper.Post(OfflineApiHelper.GetShopeeListUrl, JsonConvert.SerializeObject(request));
            var rst = new List<OfflineProduct>();
            // The out value starts at 0 so callers still get a defined value when the response is
            // rejected.
            totalPage = 0;
            if (OfflineApiHelper.CheckIsSuccess(msg, out JObject resObj))
            {
                // The out parameter is filled from the service's TotalCount field.
                totalPage = (int)resObj["Data"]["TotalCount"];
                var data = (JArray)resObj["Data"]["Data"];
                // A missing or empty Data array leaves the list empty without an error.
                if (data != null && data.Any())
                {
                    foreach (var item in data)
                    {
                        var resItem = new OfflineProduct();
                        resItem.CreateTime = (DateTime)item["createTime"];
                        resItem.ErrorCode = (string)item["errorCode"];
                        resItem.ErrorMessage = (string)item["errorMessage"];
                        resItem.Id = (int)item["id"];
                        resItem.IsDelete = (bool)item["isDelete"];
                        resItem.Price = (double)item["price"];
                        resItem.ProductId = (long)item["productId"];
                        // The JObject indexer is case-sensitive. Most keys here are camelCase, but
                        // this one is PascalCase, and Enum.Parse throws if the string is not an
                        // OfflineCategory member name.
                        resItem.ReleaseTaskStatus = (OfflineCategory)(Enum.Parse(typeof(OfflineCategory), (string)item["ReleaseTaskStatus"]));
                        resItem.ScheduledTime = (DateTime)item["actionTime"];
                        resItem.Title = (string)item["productName"];
                        resItem.Image = (string)item["imageUrl"];
                        resItem.TargetShopIdentity = (long)item["targetShopIdentity"];
                        resItem.TargetShopRegion = (string)item["targetShopRegion"];
                        resItem.UpdateTime = (DateTime)item["updateTime"];
                        rst.Add(resItem);
                    }
                }
            }
            return rst;
        }

        /// <summary>
        /// 重新发布
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool Retry(params int[] ids)
        {
            // Wrapping the ids in an ArrayList serializes them as a bare JSON array, such as
            // [4,7]. Calling with no ids sends [].
            ArrayList idsAl = new ArrayList(ids);
            var msg = OfflineApiHelper.Post(OfflineApiHelper.ShopeeRetryUrl, JsonConvert.SerializeObject(idsAl));
            if (!OfflineApiHelper.CheckIsSuccess(msg, out JObject resObj))
            {
                return false;
            }
            else
            {
                // Same two-stage check as PublishOfflineProduct, with a retry-specific fallback
                // message.
                if (!(bool)(resObj["Data"]))
                {
                    string message = (string)resObj["ErrorMessage"];
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        message = "重新发布失败！";
                    }
                    throw new AliApiException((string)resObj["ErrorCode"], message, ShopType.Shopee);
                }
            }

            return true;
        }

        /// <summary>
        /// 重新发布
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool RetryByTimer(DateTime timer, params int[] ids)
        {
            // The lower-case property names become the JSON keys ids and timer, and the time keeps
            // only hour and minute.
            var request = new
            {
                ids = new ArrayList(ids),
                timer = timer.ToString("yyyy-MM-dd HH:mm")
            };
            // Retries the given tasks at a new time, unlike Retry, which sends only the id array.
            var msg = OfflineApiHelper.Post(OfflineApiHelper.ShopeeRetryByTimerUrl, JsonConvert.SerializeObject(request));
            if (!OfflineApiHelper.CheckIsSuccess(msg, out JObject resObj))
            {
                return false;
            }
            else
            {
                if (!(bool)(resObj["Data"]))
                {
                    string message = (string)resObj["ErrorMessage"];
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        message = "重新发布失败！";
                    }
                    throw new AliApiException((string)resObj["ErrorCode"], message, ShopType.Shopee);
                }
            }

            return true;
        }

        /// <summary>
        /// 取消发布
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool Cancel(params int[] ids)
        {
            // Same bare-array body as Retry, posted to the cancel URL.
            ArrayList idsAl = new ArrayList(ids);
            var msg = OfflineApiHelper.Post(OfflineApiHelper.ShopeeCancelUrl, JsonConvert.SerializeObject(idsAl));
            if (!OfflineApiHelper.CheckIsSuccess(msg, out JObject resObj))
            {
                return false;
            }
            else
            {
                if (!(bool)(resObj["Data"]))
                {
                    string message = (string)resObj["ErrorMessage"];
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        message = "取消发布失败！";
                    }
                    throw new AliApiException((string)resObj["ErrorCode"], message, ShopType.Shopee);
                }
            }

            return true;
        }

        /// <summary>
        /// 更新发布时间
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool UpdateScheduledTime(DateTime timer, params int[] ids)
        {
            // The request has the same shape as RetryByTimer but goes to a different endpoint,
            // which changes the scheduled time.
            var request = new
            {
                ids = new ArrayList(ids),
                timer = timer.ToString("yyyy-MM-dd HH:mm")
            };
            // The endpoint constant has no Url suffix, unlike the others, but it is used the same
            // way.
            var msg = OfflineApiHelper.Post(OfflineApiHelper.ShopeeUpdateScheduledTime, JsonConvert.SerializeObject(request));
            if (!OfflineApiHelper.CheckIsSuccess(msg, out JObject resObj))
            {
                return false;
            }
            else
            {
                if (!(bool)(resObj["Data"]))
                {
                    string message = (string)resObj["ErrorMessage"];
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        message = "修改时间失败！";
                    }
                    // A failure here surfaces as AliApiException tagged with ShopType.Shopee, with
                    // the fallback text saying the time change failed.
                    throw new AliApiException((string)resObj["ErrorCode"], message, ShopType.Shopee);
                }
            }

            return true;
        }
    }
}
