/*
 * Manages offline AliExpress product tasks for one shop. Publishing and editing first map the
 * product to JSON and store it as "{guid}/data.txt" in an OSS bucket, then register or update a
 * task record through OfflineApiHelper. The other methods count, list, retry, reschedule, cancel
 * and download those tasks by id. Instances are cached per ShopId in a static dictionary, so
 * callers get them from EnsureInstance. The upload happens before the record post, and the
 * record's OssIdentity is the same guid that names the uploaded folder.
 */
using JSON.GTA.Ali.Entity.OfflineProduct;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Product = JSON.GTA.Ali.Entity.AliProduct;
using JSON.GTA.API.Contract;
using JSON.GTA.Exceptions;

namespace JSON.GTA.Ali.API
{
    public class OfflineProductApi : IOfflineProduct, IMustHaveShopInfo
    {
        /// <summary>
        /// Private, so instances come only from EnsureInstance, which keeps one per shop id.
        /// </summary>
        private OfflineProductApi(OnlineShop shop) 
        {
            CurrentShop = shop;
        }
        /// <summary>
        /// Fixed at construction; its ShopId and ShopIdentity go into every record and query below.
        /// </summary>
        public OnlineShop CurrentShop
        {
            get;
        }

        /// <summary>
        /// Cache of instances keyed by ShopId, and also the lock object for EnsureInstance. Entries
        /// are never removed, so a later OnlineShop object with the same ShopId gets the instance
        /// built around the first one.
        /// </summary>
        private static readonly Dictionary<long, IOfflineProduct> Dict = new Dictionary<long, IOfflineProduct>();

        public static IOfflineProduct EnsureInstance(OnlineShop shop)
        {
            lock (Dict)
            {
                // The lookup and the insert happen under the same lock, so concurrent callers for
                // one shop can't create two instances.
                if (!Dict.TryGetValue(shop.ShopId, out var instance))
                {
                    instance = new OfflineProductApi(shop);
                    Dict[shop.ShopId] = instance;
                }
                return instance;
            }
        }

        /// <summary>
        /// 发布离线产品
        /// 将产品数据保存到GTA 并返回是否成功
        /// </summary>
        /// <param name="product"></param>
        /// <param name="guid"></param>
        /// <param name="timer"></param>
        /// <returns></returns>
        public bool PublishOfflineProduct(Product product,string guid,bool isMultilin, DateTime? timer = null)
        {
            // The stored JSON is this mapped post domain, not the Product itself; isMultilin is
            // passed through to the mapping.
            var productDomain = ProductMapping.OfflinePostMapping(product, CurrentShop, isMultilin);
            var fileName = $"{guid}/data.txt";
            var body = JsonConvert.SerializeObject(productDomain);
            // Immediate publishes use gtaproduct, and any supplied timer switches to
            // gtascheduleproduct. The same bucket value is used below to strip the image URL
            // prefix.
            OssBucketName ossBucket = OssBucketName.gtaproduct;
            if (timer != null)
            {
                ossBucket = OssBucketName.gtascheduleproduct;
            }
            // Writes the JSON under the guid folder before the task record is saved, so the
            // record's OssIdentity refers to data that is already stored.
            ApiHelper.UploadFileByGtaProduct(Encoding.Default.GetBytes(body), fileName, ossBucket);

            string marks = null;
            string groupIds = null;

            // Marks and GroupIds stay null in the record when the product has none. Group ids
            // become a comma list, so [3, 7] gives "3,7".
            if (product.Marks != null)
            {
                marks = ContractHelper.marksJion(product.Marks?.ToArray());
            }
            if (product.GroupIds != null)
            {
                groupIds = string.Join(",", product.GroupIds);
            }
            // The save endpoint receives a JSON array, so the single record is wrapped in a list.
            ArrayList items = new ArrayList();
           // Image is the first image URI with the bucket's OSS prefix removed (OssImageUrl
           // formatted with the bucket's byte value and an empty path). An OSS image is therefore
           // stored as a relative path, other URLs pass through unchanged, and GetList adds the
           // prefix back. Images must be non-empty or First throws. Price is the first SKU price
           // when a SKU price list exists, else ProductPrice. ScheduledTime is null without a
           // timer, otherwise year-month-day hour:minute.
           var item = new
            {
                Guid = guid,
                Title = product.Subject,
                Image = product.Images.First().ImageUri.Replace(string.Format(OfflineApiHelper.OssImageUrl,(byte)ossBucket,""), ""),
                Price = product.HasSkuPriceList ? product.SkuPriceList[0].SkuPrice : product.ProductPrice,
                DispatchPlatform = PlatFormType.AE.ToString(),
                OssIdentity = guid,
                ShopId = CurrentShop.ShopId,
                OnlineProductIdentity = CurrentShop.ShopIdentity,
                Groups = groupIds,
                Tag = marks,
                SourceName = product.SourceList?.FirstOrDefault()?.Title,
                SourceUrl = product.SourceList?.FirstOrDefault()?.Uri,
                ScheduledTime = timer?.ToString("yyyy-MM-dd HH:mm")
             };
            items.Add(item);
            var c =  OfflineApiHelper.Post(OfflineApiHelper.SaveUrl, JsonConvert.SerializeObject(items));
            // Throws only when the response passes CheckIsSuccess and Data is false. It uses the
            // service's ErrorMessage, or a fixed message when that is blank, plus the service's
            // ErrorCode.
            if (OfflineApiHelper.CheckIsSuccess(c, out var json) && json["Data"].Value<bool>() == false)
            {
                var errorMsg = json["ErrorMessage"].Value<string>();
                if (String.IsNullOrWhiteSpace(errorMsg))
                    errorMsg = "离线产品数据上传失败！";
                throw new AliApiException(json["ErrorCode"].Value<string>(), errorMsg, ShopType.AliExpress);
            }
            return true;
        }

        /// <summary>
        /// 编辑离线产品
        /// </summary>
        /// <param name="product"></param>
        /// <param name="taskId"></param>
        /// <param name="category"></param>
        /// <param name="guid"></param>
        /// <param name="bucketName"></param>
        /// <returns></returns>
        public bool UpdateOfflineProduct(Product product, int taskId, OfflineCategory category, string guid, OssBucketName bucketName)
        {
            // Same upload as publishing, except that the caller chooses the bucket and the
            // multilingual flag is null.
            var productDomain = ProductMapping.OfflinePostMapping(product, CurrentShop, null);
            var fileName = $"{guid}/data.txt";
            var body = JsonConvert.SerializeObject(productDomain);
            ApiHelper.UploadFileByGtaProduct(Encoding.Default.GetBytes(body), fileName, bucketName);
            string marks = null;
            string groupIds = null;

            if (product.Marks != null)
            {
                marks = ContractHelper.marksJion(product.Marks?.ToArray());
            }
            if (product.GroupIds != null)
            {
                groupIds = string.Join(",", product.GroupIds);
            }
            // Unlike publishing, this sends one object rather than an array. It carries the task
            // Id and Status name and no ScheduledTime, and the image prefix is stripped using the
            // passed bucket.
            var item = new
            {
                Id = taskId,
                Guid = guid,
                Status = category.ToString(),
                Title = product.Subject,
                Image = product.Images.First().ImageUri.Replace(string.Format(OfflineApiHelper.OssImageUrl,(byte)bucketName,""), ""),
                Price = product.HasSkuPriceList ? product.SkuPriceList[0].SkuPrice : product.ProductPrice,
                DispatchPlatform = PlatFormType.AE.ToString(),
                OssIdentity = guid,
                ShopId = CurrentShop.ShopId,
                OnlineProductIdentity = CurrentShop.ShopIdentity,
                Groups = groupIds,
                Tag = marks,
                SourceName = product.SourceList?.FirstOrDefault()?.Title,
                SourceUrl = product.SourceList?.FirstOrDefault()?.Uri
            };
            var c = OfflineApiHelper.Post(OfflineApiHelper.UpdateUrl, JsonConvert.SerializeObject(item));
            if (OfflineApiHelper.CheckIsSuccess(c, out var json) && json["Data"].Value<bool>() == false)
            {
                var errorMsg = json["ErrorMessage"].Value<string>();
                if (String.IsNullOrWhiteSpace(errorMsg))
                    errorMsg = "离线产品数据上传失败！";
                throw new AliApiException(json["ErrorCode"].Value<string>(), errorMsg, ShopType.AliExpress);
            }
            return true;
        }


        /// <summary>
        /// 获取离线产品分组
        /// </summary>
        /// <returns></returns>
        public List<OfflineProductCategory> GetGroupCount()
        {
            // One call with the shop id in the query string and an empty body returns per-status
            // counts.
            var result = OfflineApiHelper.Post($"{ OfflineApiHelper.GetGroupCountUrl}?shopId={CurrentShop.ShopId}", String.Empty);
            List<OfflineProductCategory> list = new List<OfflineProductCategory>();
            // Five entries are always returned in this order. Their counts stay zero when the call
            // fails or a status is absent.
            OfflineProductCategory all = new OfflineProductCategory() { Category = OfflineCategory.TimerTask };
            OfflineProductCategory waiting = new OfflineProductCategory() { Category = OfflineCategory.Processing };
            OfflineProductCategory success = new OfflineProductCategory() { Category = OfflineCategory.Success };
            OfflineProductCategory fail = new OfflineProductCategory() { Category = OfflineCategory.Error };
            OfflineProductCategory cancel = new OfflineProductCategory() { Category = OfflineCategory.Cancel };
            if (OfflineApiHelper.CheckIsSuccess(result, out var json))
            {
                foreach (var item in json["Data"].Value<JArray>())
                {
                    var type = item["ReleaseTaskStatus"].Value<string>();
                    var count = item["Count"].Value<int>();

                    // Statuses are matched by enum member name. Wating and Processing both add to
                    // the Processing entry, so 2 Wating and 3 Processing give 5. Status names not
                    // listed are ignored.
                    switch (type)
                    {
                        case nameof( OfflineCategory.Wating):
                        case nameof(OfflineCategory.Processing):
                            waiting.Count += count;
                            break;
                        case nameof(OfflineCategory.Success):
                            success.Count += count;
                            break;
                        case nameof(OfflineCategory.Error):
                            fail.Count += count;
                            break;
                        case nameof(OfflineCategory.Cancel):
                            cancel.Count += count;
                            break;
                        case nameof(OfflineCategory.TimerTask):
                            all.Count += count;
                            break;
                    }
                }
            }
            list.Add(all);
            list.Add(waiting);
            list.Add(success);
            list.Add(fail);
            list.Add(cancel);
            return list;
        }

        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="taskStatus"></param>
        /// <returns></returns>
        public List<OfflineProduct> GetList(int pageIndex, int pageSize, OfflineCategory[] taskStatus, string search, out int totalPage)
        {

            // Status goes over as the caller's enum array, and search is sent unchanged as
            // SearchWord.
            var list = new
             {
                 Status = taskStatus,
                 PageIndex = pageIndex,
                 PageSize = pageSize,
                 ShopId = CurrentShop.ShopId,
                 SearchWord = search
             };
            var result = OfflineApiHelper.Post(OfflineApiHelper.GetListUrl, JsonConvert.SerializeObject(list));
            var data = new List<OfflineProduct>();
            // Stays 0 when the call fails; otherwise it receives Data.TotalCount exactly as the
            // service returns it.
            totalPage = 0;
            if (OfflineApiHelper.CheckIsSuccess(result, out var json))
            {
                totalPage = json["Data"]["TotalCount"].Value<int>();
                var models = json["Data"]["Data"].Value<JArray>();
                
                if (models != null && models.Any())
                {
                    foreach (var item in models)
                    {
                        // PlatFormType, ReleaseTaskStatus and TaskType are parsed from names with
                        // Enum.Parse, which throws on a name the enum lacks. Title comes from
                        // Name, and ReleaseTime comes from UpdateTime.
                        var offlineProduct = new OfflineProduct()
                        {
                            CreateTime = item["CreateTime"].Value<DateTime>(),
                            ErrorCode = item["ErrorCode"].Value<string>(),
                            ErrorMessage = item["ErrorMessage"].Value<string>(),
                            TagInfo = item["TagInfo"].Value<string>(),
                            GroupInfo = item["GroupInfo"].Value<string>(),
                            Id = item["Id"].Value<int>(),
                            IsDelete = item["IsDelete"].Value<bool>(),
                            IsDownLoad = item["IsDownLoad"].Value<bool>(),
                            OnlineProductIdentity = item["OnlineProductIdentity"].Value<string>(),
                            OssIdentity = item["OssIdentity"].Value<string>(),
                            PlatFormType = (PlatFormType)(Enum.Parse(typeof(PlatFormType),  item["PlatFormType"].Value<string>())),
                            Price = item["Price"].Value<double>(),
                            ProductId = item["ProductId"].Value<string>(),
                            ReleaseTaskStatus = ((OfflineCategory)Enum.Parse(typeof(OfflineCategory), item["ReleaseTaskStatus"].Value<string>())),
                            ScheduledTime = item["ScheduledTime"].Value<DateTime?>(),
                            SourceName = item["SourceName"].Value<string>(),
                            SourceUrl = item["SourceUrl"].Value<string>(),
                            Title = item["Name"].Value<string>(),
                            ReleaseTime = item["UpdateTime"].Value<DateTime>(),
                            TaskType =  (OssBucketName)(Enum.Parse(typeof(OssBucketName), item["TaskType"].Value<string>()))
                        };
                        offlineProduct.Image = item["ImgUrl"].Value<string>();
                        // Any image that isn't an alicdn kf jpg, jpeg or gif URL is treated as a
                        // relative OSS path. It gets the OSS prefix for the bucket whose byte
                        // value is TaskType, which reverses the stripping done when saving.
                        if (!Regex.IsMatch(offlineProduct.Image, @"https?://.*?alicdn.com/kf/.*?(jpg|jpeg|gif)", RegexOptions.IgnoreCase))
                        {
                            offlineProduct.Image = string.Format(OfflineApiHelper.OssImageUrl,((byte)offlineProduct.TaskType), offlineProduct.Image);
                        }
                        data.Add(offlineProduct);
                    }
                }

            }
            return data;

        }

        /// <summary>
        /// 重新发布离线产品
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool Retry(params  int[] ids)
        {
            // The ids go over as a bare JSON array, so Retry(4, 9) posts [4,9].
            var list = new ArrayList(ids);
            var result = OfflineApiHelper.Post(OfflineApiHelper.RetryUrl, JsonConvert.SerializeObject(list));
            if (OfflineApiHelper.CheckIsSuccess(result, out var json) && json["Data"].Value<bool>() == false)
            {
                var errorMsg = json["ErrorMessage"].Value<string>();
                if (String.IsNullOrWhiteSpace(errorMsg))
                    errorMsg = "重新发布失败！";
                throw new AliApiException(json["ErrorCode"].Value<string>(), errorMsg, ShopType.AliExpress);
            }
            return true;
        }

        public bool RetryByTimer(DateTime timer, params int[] ids)
        {
            // Same as Retry, but the ids are wrapped with a release time formatted to the minute.
            var post = new
            {
                TaskIds = new ArrayList(ids),
                ReleaseTime = timer.ToString("yyyy-MM-dd HH:mm")
            };
            var result = OfflineApiHelper.Post(OfflineApiHelper.RetryByTimerUrl, JsonConvert.SerializeObject(post));
            if (OfflineApiHelper.CheckIsSuccess(result, out var json) && json["Data"].Value<bool>() == false)
            {
                var errorMsg = json["ErrorMessage"].Value<string>();
                if (String.IsNullOrWhiteSpace(errorMsg))
                    errorMsg = "重新发布失败！";
                throw new AliApiException(json["ErrorCode"].Value<string>(), errorMsg, ShopType.AliExpress);
            }
            return true;
        }

        /// <summary>
        /// 取消发布离线产品
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool Cancel(params int[] ids)
        {
            var list = new ArrayList(ids);
            var result = OfflineApiHelper.Post(OfflineApiHelper.CancelUrl, JsonConvert.SerializeObject(list));
            if (OfflineApiHelper.CheckIsSuccess(result, out var json) && json["Data"].Value<bool>() == false)
            {
                var errorMsg = json["ErrorMessage"].Value<string>();
                if (String.IsNullOrWhiteSpace(errorMsg))
                    errorMsg = "取消发布失败！";
                throw new AliApiException(json["ErrorCode"].Value<string>(), errorMsg, ShopType.AliExpress);
            }
            return true;
        }

        /// <summary>
        /// 定时发布离线产品
        /// </summary>
        /// <param name="timer"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool UpdateScheduledTime(DateTime timer, params int[] ids)
        {
            // Same payload shape as RetryByTimer, sent to the scheduled-time endpoint instead.
            var post = new
            {
                TaskIds = new ArrayList(ids),
                ReleaseTime = timer.ToString("yyyy-MM-dd HH:mm")
            };
            var result = OfflineApiHelper.Post(OfflineApiHelper.UpdateScheduledTime, JsonConvert.SerializeObject(post));
            if (OfflineApiHelper.CheckIsSuccess(result, out var json) && json["Data"].Value<bool>() == false)
            {
                var errorMsg = json["ErrorMessage"].Value<string>();
                if (String.IsNullOrWhiteSpace(errorMsg))
                    errorMsg = "修改时间失败！";
                throw new AliApiException(json["ErrorCode"].Value<string>(), errorMsg, ShopType.AliExpress);
            }
            return true;
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="taskId">任务taskID</param>
        /// <return></return>
        public Product GetProduct(int taskId, bool isNotTag)
        {
            // isNotTag set to true uses the DownLoadWithNoTag endpoint, and false uses Download.
            // The body is the bare task id as text.
            string result;
            if (!isNotTag)
            {
                result = OfflineApiHelper.Post(OfflineApiHelper.Download, taskId.ToString());
            }
            else
            {
                result = OfflineApiHelper.Post(OfflineApiHelper.DownLoadWithNoTag, taskId.ToString());
            }
            // The raw response body is deserialized directly as a product domain, without
            // CheckIsSuccess, and mapped back to a Product.
            var domain = JsonConvert.DeserializeObject<AeopAeProductDomain>(result);
            return ProductMapping.OfflineMapping(domain);
        }




    }
}
