/*
 * Diagnoses a product for image and required-attribute problems, then adds or clears matching
 * marks on its cached summary. It also drives the offline scheduled-publish view: it loads
 * category counts and one page of scheduled products, retries, cancels or reschedules entries, and
 * uploads selected products for timed publishing. Each background operation runs through
 * ThreadProxy.Execute, and its completion callback clears the wait state or shows the error
 * message. The filter and paging properties feed loadData, and changing SelectCategory,
 * OffPageSize or a non-zero PageIndex reloads through RefreshData. After a successful retry,
 * cancel or reschedule, loadData runs again, so Categorys, Products and PageCount match the
 * server.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Shopee.API;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;

#endregion

namespace JSON.GTA.Shopee.BLL
{
    public partial class ProductBLL : INotifyPropertyChanged
    {
        #region 1688图片库数据

        /// <summary>
        ///     定义库图片地址的正则表达式
        /// </summary>
        private static string regex = @"^(http:|https:).+.1688.com/.*$";

        #endregion

        #region 检测模块所用属性

        /// <summary>
        /// Counts substandard main and variation images and unfilled required attributes into an
        /// AliDiagnosis. Those counts then decide which marks are added to or removed from the
        /// summary in Datas with the same ProLocalId, and the summary is written back. A null
        /// product returns at once, so no work is queued.
        /// </summary>
        private void retrieveProduct(ShopeeProduct latestProduct)
        {
            if (latestProduct == null)
            {
                return;
            }
            ThreadProxy.Execute(() =>
            {
                //生成诊断结果对象
                AliDiagnosis diagnosisResult = new AliDiagnosis();

                // Replaces a null VariationAttr or Attributes with an empty collection on the
                // caller's own object. The loops and FirstOrDefault lookups below can then run
                // without null checks.
                if (latestProduct.VariationAttr == null)
                {
                    latestProduct.VariationAttr = new ReadOnlyCollection<ShopeeVariationAttr>(new List<ShopeeVariationAttr>());
                }

                if (latestProduct.Attributes == null)
                {
                    latestProduct.Attributes = new ShopeeAttribute[0];
                }
                #region 诊断一般产品图片

                //判断是否存在一般产品图片
                var productImages = latestProduct.Images;
                // Each image that fails ImageVerify adds one to ImagesNumber, and also to ImageErr
                // when err is non-empty. Its 1-based position becomes the dictionary key, so
                // failures at indexes 0 and 2 give keys 1 and 3. Null entries are skipped but
                // still use up a position.
                if (productImages != null && productImages.Length != 0)
                {
                    var definition = new Dictionary<int, string>();
                    var err = "";
                    for (var i = 0; i < productImages.Length; i++)
                    {
                        if (productImages[i] == null)
                        {
                            continue;
                        }

                        if (!AliDiagnosis.ImageVerify(productImages[i].ImageUri, ref err, ShopType.AliExpress))
                        {
                            if (!string.IsNullOrEmpty(err))
                            {
                                diagnosisResult.ImageErr += 1;
                            }

                            diagnosisResult.ImagesNumber += 1; //表示一般图片图片包含未达标图片
                            definition.Add(i + 1, productImages[i].ImageUri);
                        }
                    }
                    // LowQualityImage is only assigned when at least one image failed; if every
                    // image passes it keeps whatever AliDiagnosis gave it.
                    if (definition.Any())
                    {
                        diagnosisResult.LowQualityImage = definition;
                    }
                }

                #endregion

                #region 诊断变种产品图片

                //获取自定义变种图片
                if (latestProduct.VariationAttr != null)
                {
                    // Flattens the custom images of every value of every variation attribute, in
                    // order, into one list. Values without a CustomImage are left out, so the
                    // positions used below refer to this list and not to the attribute values. For
                    // example, three values where only the second has an image give a single entry
                    // at position 1.
                    var attrs = new List<ShopeeProImage>();
                    if (latestProduct.VariationAttr.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var variationAttr in latestProduct.VariationAttr)
                        {
                            if (variationAttr.Values.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var varValue in variationAttr.Values)
                                {
                                    if (varValue.CustomImage != null)
                                    {
                                        attrs.Add(varValue.CustomImage);
                                    }
                                }
                            }
                        }
                    }

                    //检测属性图片
                    if (attrs != null && attrs.Count() > 0)
                    {
                        var definition = new Dictionary<int, string>();
                        var err = "";
                        for (var i = 0; i < attrs.Count(); i++)
                        {
                            if (attrs[i] == null)
                            {
                                continue;
                            }

                            // Follows the same counting as the main images, except that
                            // ImageVerify gets an extra argument of 1. Failures are counted in
                            // AttrImagesNumber and recorded by position in LowQualityAttrImage.
                            if (!AliDiagnosis.ImageVerify(attrs[i].ImageUri, ref err, ShopType.AliExpress, 1))
                            {
                                if (!string.IsNullOrEmpty(err))
                                {
                                    diagnosisResult.ImageErr += 1;
                                }

                                diagnosisResult.AttrImagesNumber += 1; //表示属性图片包含未达标图片
                                definition.Add(i + 1, attrs[i].ImageUri);
                            }
                        }
                        //如果未达标图片列表不为空，将其赋值给诊断结果
                        if (definition.Any())
                        {
                            diagnosisResult.LowQualityAttrImage = definition;
                        }
                    }
                }

                #endregion

                #region 检测必填属性

                // Starts from an empty array and an empty list. If either category lookup throws,
                // the exception is swallowed and the check goes on with these empty defaults, so
                // it finds no required attributes.
                var proAttrs = new ProductAttr[0];
                try
                {
                    proAttrs = _productCategoryBLL.GetAttrs(latestProduct.CategoryId);
                }
                catch (Exception)
                {
                    // ignored
                }

                var hasBrandList = new List<ProductBrandModel>();
                try
                {
                    hasBrandList = _productCategoryBLL.GetBrandList(latestProduct.CategoryId);
                }
                catch (Exception)
                {
                    // ignored
                }

                // Only ProductAttrName entries with IsRequired set are checked. Each adds one to
                // ReqNumber when the product has no attribute with that Id, or when the first
                // matching attribute's SelectValues fails IsEmptyAndGreaterThanZero. Two required
                // names that are both missing give ReqNumber 2.
                foreach (var proAttr in proAttrs)
                {
                    if (proAttr is ProductAttrName)
                    {
                        var attrname = proAttr as ProductAttrName;
                        if (attrname.IsRequired)
                        {
                            if (latestProduct.Attributes.FirstOrDefault(o => o.AttrId == attrname.Id) == null || !latestProduct.Attributes.FirstOrDefault(o => o.AttrId == attrname.Id).SelectValues.IsEmptyAndGreaterThanZero())
                            {
                                diagnosisResult.ReqNumber += 1;
                            }
                        }
                    }
                }
                if (latestProduct.BrandId <= 0 && string.IsNullOrWhiteSpace(latestProduct.BrandName))
                {
                    if (hasBrandList.FirstOrDefault(o => o.BrandId == latestProduct.BrandId) != null)
                    {
                        diagnosisResult.ReqNumber += 1;
                    }
                }

                #endregion

                // Looks up the cached summary with the same ProLocalId. If none exists, no mark
                // changes and the diagnosis result is dropped.
                var proSimply = Datas.FirstOrDefaultForThread(s => s.ProLocalId == latestProduct.ProLocalId);
                if (proSimply != null)
                {
                    #region  产品主图有问题 产品标记
                    // Each block below uses the same rule. A positive count adds the mark with the
                    // given SeqId. A zero count removes that mark, but only if the summary already
                    // carries it, so a clean result clears a mark left by an earlier run.
                    var mark = MarkBLL.Instance.Items.FirstOrDefault(m => m.SeqId == 288304);
                    var marks = new Dictionary<long, IList<MemberMark>>();
                    if (diagnosisResult.ImagesNumber > 0)
                    {
                        AddMark(new[] {proSimply}, new[] {mark});
                    }
                    else
                    {
                        if (proSimply.Marks != null)
                        {
                            if (proSimply.Marks.Contains(s => s.SeqId == 288304))
                            {
                                RemoveMark(new[] {proSimply}, mark, out marks);
                            }
                        }
                    }

                    #endregion

                    #region 通用属性没有选择 产品标记

                    // ReqNumber from the required-attribute check decides whether the mark with
                    // SeqId 288303 is added or removed.
                    mark = MarkBLL.Instance.Items.FirstOrDefault(m => m.SeqId == 288303);
                    if (diagnosisResult.ReqNumber > 0)
                    {
                        AddMark(new[] { proSimply }, new[] { mark });
                    }
                    else
                    {
                        if (proSimply.Marks != null)
                        {
                            if (proSimply.Marks.Contains(s => s.SeqId == 288303))
                            {
                                RemoveMark(new[] { proSimply }, mark, out marks);
                            }
                        }
                    }

                    #endregion

                    #region 通用属性用到了自定义属性 产品标记

                    mark = MarkBLL.Instance.Items.FirstOrDefault(m => m.SeqId == 288305);
                    if (diagnosisResult.AttrGeneralNumber > 0)
                    {
                        AddMark(new[] { proSimply }, new[] { mark });
                    }
                    else
                    {
                        if (proSimply.Marks != null)
                        {
                            if (proSimply.Marks.Contains(s => s.SeqId == 288305))
                            {
                                RemoveMark(new[] { proSimply }, mark, out marks);
                            }
                        }
                    }

                    #endregion

                    #region 标题涉及品牌词 标记

                    mark = MarkBLL.Instance.Items.FirstOrDefault(m => m.SeqId == 288337);
                    if (diagnosisResult.KeyNumber > 0)
                    {
                        AddMark(new[] { proSimply }, new[] { mark });
                    }
                    else
                    {
                        if (proSimply.Marks != null)
                        {
                            if (proSimply.Marks.Contains(s => s.SeqId == 288337))
                            {
                                RemoveMark(new[] { proSimply }, mark, out marks);
                            }
                        }
                    }

                    #endregion

                    #region 属性图片有问题 产品标记

                    // AttrImagesNumber from the variation image check decides whether the mark
                    // with SeqId 288338 is added or removed.
                    mark = MarkBLL.Instance.Items.FirstOrDefault(m => m.SeqId == 288338);
                    if (diagnosisResult.AttrImagesNumber > 0)
                    {
                        AddMark(new[] { proSimply }, new[] { mark });
                    }
                    else
                    {
                        if (proSimply.Marks != null)
                        {
                            if (proSimply.Marks.Contains(s => s.SeqId == 288338))
                            {
                                RemoveMark(new[] { proSimply }, mark, out marks);
                            }
                        }
                    }

                    #endregion
                    // Writes the updated summary back into Datas, replacing the entry whose
                    // ProLocalId matches, so views bound to Datas see the new marks.
                    Datas.InsertOrReplaceForThread(proSimply, (x, y) => x.ProLocalId == y.ProLocalId);
                }
            }, (obj) =>
            {
                // An exception thrown anywhere in the diagnosis arrives here and is shown in a
                // message box; nothing else is reported back to the caller.
                if (obj.HasError)
                {
                    MessageBoxHelper.ShowMessage(obj.Error.Message);
                }
            });
        }

        #endregion

        #region 离线服务

        /// <summary>
        /// The setter raises PropertyChanged only when the reference changes. loadData assigns a
        /// new collection only on the first load; after that it updates counts inside the existing
        /// one.
        /// </summary>
        public ObservableCollection<OfflineProductCategory> Categorys
        {
            get { return _categorys; }
            set
            {
                if (_categorys != value)
                {
                    _categorys = value;
                    OnPropertyChanged("Categorys");
                }
            }
        }

        /// <summary>
        /// A new category raises PropertyChanged, then SelectedCategoryChanged, then reloads
        /// through RefreshData, in that order. Setting the same value does none of these.
        /// </summary>
        public OfflineCategory SelectCategory
        {
            get { return _selectCategory; }
            set
            {
                if (_selectCategory != value)
                {
                    _selectCategory = value;
                    OnPropertyChanged("SelectCategory");
                    OnSelectedCategoryChanged();
                    RefreshData();
                }
            }
        }

        #region 选择的分类变了 触发事件

        /// <summary>
        /// Copies the handler to a local before invoking it, so a subscriber removed between the
        /// null check and the call cannot cause a null reference.
        /// </summary>
        protected virtual void OnSelectedCategoryChanged()
        {
            var handler = SelectedCategoryChanged;
            handler?.Invoke(this,EventArgs.Empty);
        }

        public event EventHandler SelectedCategoryChanged;
        #endregion

        public ObservableCollection<OfflineProduct> Products
        {
            get { return _products; }
            set
            {
                if (_products != value)
                {
                    _products = value;
                    OnPropertyChanged("Products");
                }
            }
        }

        /// <summary>
        /// A new page size reloads at once through RefreshData, which also recomputes PageCount for
        /// the new size.
        /// </summary>
        public int OffPageSize
        {
            get { return _offPageSize; }
            set
            {
                if (_offPageSize != value)
                {
                    _offPageSize = value;
                    OnPropertyChanged("OffPageSize");
                    RefreshData();
                }
            }
        }

        /// <summary>
        /// Setting PageIndex to 0 only raises the notification, while any other new value also
        /// reloads. This lets the index be reset without starting a fetch.
        /// </summary>
        public int PageIndex
        {
            get { return _pageIndex; }
            set
            {
                if (_pageIndex != value)
                {
                    _pageIndex = value;
                    OnPropertyChanged("PageIndex");
                    if (value != 0)
                    {
                        RefreshData();
                    }
                }
            }
        }

        /// <summary>
        /// Set by loadData from the total count returned with the page; the setter itself only
        /// notifies.
        /// </summary>
        public int PageCount
        {
            get { return _pageCount; }
            set
            {
                if (_pageCount != value)
                {
                    _pageCount = value;
                    OnPropertyChanged("PageCount");
                }
            }
        }

        /// <summary>
        /// Unlike the category and paging properties, changing the search text does not reload. It
        /// takes effect the next time RefreshData runs.
        /// </summary>
        public string OfflineSearch
        {
            get { return _offlineSearch; }
            set
            {
                if (_offlineSearch != value)
                {
                    _offlineSearch = value;
                    OnPropertyChanged("OfflineSearch");
                }
            }
        }

        /// <summary>
        /// Sets the wait flag and message, runs loadData in the background, and in the completion
        /// callback clears both and shows any error message.
        /// </summary>
        public void RefreshData()
        {
            IsWait = true;
            WaitMessage = "正在加载线上数据，请稍后...";
            ThreadProxy.Execute(() =>
            {
                loadData();
            }, result =>
            {
                IsWait = false;
                WaitMessage = string.Empty;
                if (result.HasError)
                {
                    UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                }
            });
        }

        /// <summary>
        /// Reads the current SelectCategory, PageIndex, OffPageSize and OfflineSearch, then updates
        /// Categorys, PageCount and Products from the API.
        /// </summary>
        private void loadData()
        {
            //线上定时发布分类
            var offCats = _offlineProductAPI.GetGroupCount();
            // When categories already exist, each one's Count is updated in place, and a category
            // missing from the response gets 0. Categories in the response that are not already
            // present are not added. A null or empty collection is replaced wholesale.
            if (Categorys != null && Categorys.Any())
            {
                foreach (var item in Categorys)
                {
                    item.Count = offCats.FirstOrDefault(s => s.Category == item.Category)?.Count ?? 0;
                }
            }
            else
            {
                Categorys = new ObservableCollection<OfflineProductCategory>(offCats);
            }

            //线上定时发布产品
            var offileCnt = 0;
            OfflineCategory[] offCategory;
            // Selecting the Error category also pulls in Wait products, so the list shows both
            // states. Any other selection filters on that one category.
            if (SelectCategory == OfflineCategory.Error)
            {
                offCategory = new OfflineCategory[]
                {
                    OfflineCategory.Wait,
                    OfflineCategory.Error
                };
            }
            else
            {
                offCategory = new OfflineCategory[]
                {
                    SelectCategory
                };
            }

            var offProducts = _offlineProductAPI.GetList(PageIndex, OffPageSize, offCategory, OfflineSearch, out offileCnt);
            // Divides the total by the page size, rounding up: 45 items at 20 per page give (45 +
            // 19) / 20 = 3 pages. Zero items give 0, which is raised to 1 so the pager always has
            // a page.
            PageCount = (offileCnt + OffPageSize - 1) / OffPageSize;
            if (PageCount == 0)
            {
                PageCount = 1;
            }
            Products = new ObservableCollection<OfflineProduct>(offProducts);
        }

        /// <summary>
        ///     重试
        /// </summary>
        /// <param name="timer">定时时间</param>
        /// <param name="ids">离线定时产品ID</param>
        public void RetryByTimer(DateTime timer, params int[] ids)
        {
            // A null or empty id list returns before the wait state is set, so nothing is queued
            // and no message appears.
            if (ids == null || !ids.Any())
            {
                return;
            }
            IsWait = true;
            WaitMessage = "正在将产品重新提交至定时中，请稍后...";
            ThreadProxy.Execute(() =>
            {
                // Only a true result reloads the lists and shows the success message. A false
                // result just clears the wait state in the callback.
                if (_offlineProductAPI.RetryByTimer(timer, ids))
                {
                    loadData();
                    UserInterfaceFactory.Message.ShowMessage("操作成功！");
                }
            }, result =>
            {
                IsWait = false;
                WaitMessage = string.Empty;
                if (result.HasError)
                {
                    UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                }
            });
        }

        /// <summary>
        ///     取消发布
        /// </summary>
        /// <param name="ids">离线定时产品ID</param>
        public void Cancel(params int[] ids)
        {
            // Follows the same flow as RetryByTimer, but the ids are passed to the API without the
            // empty check.
            IsWait = true;
            WaitMessage = "正在取消发布产品，请稍后...";
            ThreadProxy.Execute(() =>
            {
                if (_offlineProductAPI.Cancel(ids))
                {
                    loadData();
                    UserInterfaceFactory.Message.ShowMessage("操作成功！");
                }
            }, result =>
            {
                IsWait = false;
                WaitMessage = string.Empty;
                if (result.HasError)
                {
                    UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                }
            });
        }

        /// <summary>
        ///     修改定时发布时间
        /// </summary>
        /// <param name="timer">定时时间</param>
        /// <param name="ids">离线定时产品ID</param>
        public void UpdateScheduledTime(DateTime timer, params int[] ids)
        {
            IsWait = true;
            WaitMessage = "正在修改发布任务时间，请稍后...";
            ThreadProxy.Execute(() =>
            {
                // Only a true result reloads the lists and confirms. Errors thrown by the API
                // surface through the completion callback.
                if (_offlineProductAPI.UpdateScheduledTime(timer, ids))
                {
                    loadData();
                    UserInterfaceFactory.Message.ShowMessage("操作成功！");
                }
            }, result =>
            {
                IsWait = false;
                WaitMessage = string.Empty;
                if (result.HasError)
                {
                    UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                }
            });
        }

        /// <summary>
        ///     离线发布
        /// </summary>
        /// <param name="selectedProducts">选择产品</param>
        /// <param name="cnscShops">选择店铺</param>
        /// <param name="timer">定时时间</param>
        /// <param name="intervalTime">间隔时间（分钟）</param>
        public void OfflinePublish(ShopeeProductSimply[] selectedProducts, List<CnscShopInfo> cnscShops, DateTime timer, int? intervalTime, GTATask task)
        {
            //发布的个数
            var total = selectedProducts.Length;

            //任务开始的个数
            task.Total = (uint) total;

            //任务开始的提醒
            task.Message = CurrentShop.Nickname + "上传定时发布产品数据";
            // 发布成功的产品
            var success = 0;
            // 发布失败的产品
            var fail = 0;
            // 任务集合
            var hasUploads = new List<long>();
            var newtimer = new DateTime();
            var intervalTimer = 0.0;
            // newtimer starts at the requested time and moves forward as uploads succeed.
            // intervalTime is read with Value, so the caller must pass a value.
            newtimer = timer; //记录每次上传时间
            intervalTimer = intervalTime.Value; //间隔分钟数
            // For each product, the lambda publishes to every shop in cnscShops at the current
            // newtimer, and each success moves newtimer forward by intervalTimer minutes. With
            // timer 10:00, interval 5 and two shops, the successes are scheduled at 10:00, 10:05,
            // 10:10 and so on. A failed call leaves the time unchanged. success and fail count
            // shop uploads, not products.
            using (var multitask = new Multitask<ShopeeProductSimply, bool>(1, selectedProducts, fullProduct =>
            {
                // 出现错误 停止上传
                string error=null;
                if (string.IsNullOrWhiteSpace(error))
                {
                    try
                    {
                        foreach (CnscShopInfo shop in cnscShops)
                        {
                            if (_offlineProductAPI.PublishOfflineProduct(fullProduct, shop, newtimer))
                            {
                                newtimer = newtimer.AddMinutes(intervalTimer);
                                success++;
                            }
                            else
                            {
                                fail++;
                            }
                        }
                    }
                    catch (AliApiException ex)
                    {
                        // An AliApiException stops the remaining shops for this product. The code
                        // and message are shown, and one failure is added however many shops were
                        // left.
                        error = "错误编码：" + ex.ErrorCode + ",错误详情：" + ex.ErrorMessage;
                        MessageBoxHelper.ShowMessage(error);
                        //最后如果未提交完成 增加失败数量
                        fail++;
                    }
                }
                else
                {
                    fail++;
                }

                //更新上传进度
                task.Message = string.Format($"{CurrentShop.Nickname}上传{total}个产品数据至定时推送,成功{success}，失败{fail}\r\n{error}");
                return true;
            }))
            {
                // WaitAll blocks until every product has been processed, so the final message
                // below reports complete counts.
                multitask.WaitAll();
            }
            // 整理上传过程
            task.Message = $"产品已上传至云端排队发布，请到定时发布分组查看！成功{success}，失败{fail}";
        }

        #endregion
        /// <summary>
        /// Holds ProductBLL objects keyed by a long value; being static, it is shared by every
        /// ProductBLL.
        /// </summary>
        private static readonly Dictionary<long, ProductBLL> _instance = new Dictionary<long, ProductBLL>();

        /// <summary>
        /// Maps two-letter country codes to currency codes. ES and FR both map to EUR, so a
        /// currency cannot be mapped back to a single country.
        /// </summary>
        public static Dictionary<string, string> CountryDics = new Dictionary<string, string>
        {
            { "MY", "MYR" },
            { "TH", "THB" },
            { "SG", "SGD" },
            { "TW", "TWD" },
            { "ID", "IDR" },
            { "PH", "PHP" },
            { "VN", "VND" },
            { "BR", "BRL" },
            { "MX", "MXC" },
            { "CL", "CLP" },
            { "CN", "CNY" },
            { "ES", "EUR" },
            { "FR", "EUR" }
        };
    }
}
