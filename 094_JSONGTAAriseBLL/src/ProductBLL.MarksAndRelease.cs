/*
 * Manages the marks on the in-memory product list and handles a few per-product actions:
 * publishing, online/offline switching and translation. AddMark, RemoveMark, ModifyMark and
 * RemoveAllMark each build a dictionary of new mark lists keyed by ProLocalId and persist it
 * through _productDAL.SetMark. Only when that save succeeds do they copy the lists onto the
 * in-memory products through UpdateMemoryDatas. RemoveMark and RemoveAllMark also return the
 * removed marks keyed by ProductId, which is the input DeleteMarkService takes to repeat the
 * removal on the server, while AddMarkService sends added marks per product. SelectRepeatProducts
 * recomputes the SeqId 8 mark on products with duplicate subjects in memory only, without calling
 * the data layer.
 */
using JSON.GTA.Arise.API;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;

namespace JSON.GTA.Arise.BLL
{
    public partial class ProductBLL : NotifyPropertyBase
    {
        /// <summary>
        /// 选择重复的产品
        /// </summary>
        public void SelectRepeatProducts()
        {
            // When the shop setting is off, the method returns before clearing anything, so SeqId
            // 8 marks already on products stay as they are.
            if (!ShopSetting.AutoRepeatProduct)
                return;

            // One snapshot of Datas feeds both the clearing pass and the grouping, so both passes
            // see the same products. Every SeqId 8 mark is stripped first, so a product that is no
            // longer a duplicate loses the mark and the remaining duplicates are marked afresh.
            var pros = Datas?.ToArray();

            // 批量删除重复标记
            this.BatchRemoveRepeatMark(pros);

            // 标记重复的产品
            if (pros.IsEmptyAndGreaterThanZero())
            {
                // Only products with a non-blank subject that are not RelationPublished take part.
                // Subjects are compared after trimming, so "Bag" and "Bag " fall in one group,
                // though case still matters. Only groups of two or more count as duplicates.
                var wattingReplaceRepeat = pros.Where(m => !string.IsNullOrWhiteSpace(m.Subject) && m.LocalStatu != ProductLocalStatus.RelationPublished)
                                        .GroupBy(m => m.Subject.Trim())
                                        .Where(m => m.Count() > 1);

                if (wattingReplaceRepeat != null && wattingReplaceRepeat.Count() > 0)
                {
                    foreach (var group in wattingReplaceRepeat)
                    {
                        // Sorting by ProLocalId decides which product stays unmarked. If the group
                        // mixes products with and without a ProductId, the lowest-ProLocalId
                        // product that has one is kept. Otherwise, whether all or none have a
                        // ProductId, the lowest ProLocalId is kept. Example: ids 5, 7 and 9 with
                        // only 7 having a ProductId keeps 7 and marks 5 and 9; with no ProductIds
                        // it keeps 5 and marks 7 and 9.
                        var pps = group.OrderBy(s => s.ProLocalId).ToList();

                        // 数量大于1的情况
                        if (pps.Select(s => s.ProductId.HasValue).Distinct().Count() > 1)
                        {
                            // 找出被替换过的
                            var replacedProducts = pps.Where(s => s.ProductId.HasValue);
                            if (replacedProducts.Count() >= 1)
                                pps.Remove(replacedProducts.ElementAt(0));  // 移除第一个替换过的
                        }
                        else
                        {
                            // 如果都不存在ProductId，就移除第一个
                            pps.RemoveAt(0);
                        }

                        // Each remaining product gets the SubjectSupport mark with SeqId 8 from
                        // MarkBLL, inserted at the front of its list. If MarkBLL holds no such
                        // mark, nothing is added.
                        foreach (var item in pps)
                        {
                            var mark = MarkBLL.Instance.Items.ToArray().FirstOrDefault(m => m.MType == JSON.GTA.API.Contract.MarkType.SubjectSupport && m.SeqId == 8);
                            List<JSON.GTA.API.Contract.MemberMark> itemMarks = new List<JSON.GTA.API.Contract.MemberMark>();
                            if (item.Marks != null)
                                itemMarks = new List<JSON.GTA.API.Contract.MemberMark>(item.Marks);
                            // A product that already holds a SeqId 8 mark is left as it is, so the
                            // mark is never doubled.
                            bool existsFlag = itemMarks.Any(m => m.SeqId == 8);
                            if (!existsFlag && mark != null)
                            {
                                itemMarks.Insert(0, mark);
                                // Marks is replaced with a new collection rather than edited in
                                // place, the same pattern the other mark methods follow.
                                item.Marks = new JSON.GTA.API.Contract.MarkCollection(itemMarks);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 批量删除重复标记
        /// </summary>
        /// <param name="pros"></param>
        private void BatchRemoveRepeatMark(AriseProductSimply[] pros)
        {
            if (pros.IsEmptyAndGreaterThanZero())
            {
                // Clears SeqId 8 marks in memory only. Each affected product gets a new
                // MarkCollection without them, and its other marks keep their order; products with
                // null Marks or without such a mark are untouched.
                var rapet = pros.Where(m => m.Marks != null && m.Marks.Any(p => p.SeqId == 8)).ToArray();
                if (rapet != null)
                {
                    foreach (var item in rapet)
                    {
                        var itemMarks = new List<JSON.GTA.API.Contract.MemberMark>(item.Marks);
                        itemMarks.RemoveAll(p => p.SeqId == 8);
                        item.Marks = new JSON.GTA.API.Contract.MarkCollection(itemMarks);
                    }
                }
            }
        }

        /// <summary>
        /// 添加标记
        /// </summary>
        /// <param name="products"></param>
        /// <param name="marks"></param>
        /// <returns></returns>
        public bool AddMark(AriseProductSimply[] products, params JSON.GTA.API.Contract.MemberMark[] marks)
        {
            // dict maps ProLocalId to the full new mark list for each product, and it is what both
            // the data layer and UpdateMemoryDatas consume.
            Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>> dict = new Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>>();
            JSON.GTA.API.Contract.MemberMark[] localMarks = new JSON.GTA.API.Contract.MemberMark[marks.Length];
            for (int i = 0; i < marks.Length; i++)
            {
                // Each incoming mark is cloned once and stamped with the current time; that same
                // clone is then shared by every product in the call.
                localMarks[i] = marks[i].Clone(false);
                localMarks[i].MarkDateTime = DateTime.Now;  // 设置标记时间
            }

            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    List<JSON.GTA.API.Contract.MemberMark> markCollection = new List<JSON.GTA.API.Contract.MemberMark>(item.Marks);

                    foreach (var mark in localMarks)
                    {
                        // Marks are matched by SeqId: a match is replaced in place, otherwise the
                        // new mark is appended. Example: existing SeqIds [3, 8] plus new [8, 10]
                        // gives [3, 8 with the new time, 10].
                        int index = markCollection.IndexOf(tmp => tmp.SeqId == mark.SeqId); // 返回定位到的索引。不存在返回-1 

                        if (index == -1)
                        {
                            // 添加
                            markCollection.Add(mark);
                        }
                        else
                        {
                            // 替换
                            markCollection[index] = mark;
                        }
                    }

                    // If the same ProLocalId appears twice in products, the later entry overwrites
                    // the earlier one.
                    dict[item.ProLocalId] = markCollection;
                }
                else
                {
                    // A product without marks gets exactly the new marks, in their given order.
                    dict[item.ProLocalId] = new List<JSON.GTA.API.Contract.MemberMark>(localMarks);
                }
            }

            // Memory is updated only when the data layer reports success, so a failed save leaves
            // the displayed marks unchanged and returns false.
            if (_productDAL.SetMark(dict))
            {
                this.UpdateMemoryDatas(products, dict);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 移除标记
        /// </summary>
        /// <param name="products"></param>
        /// <param name="mark"></param>
        /// <returns></returns>
        public bool RemoveMark(AriseProductSimply[] products, JSON.GTA.API.Contract.MemberMark mark, out Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>> marks)
        {
            // dict receives only products that actually lost a mark, while the out dictionary
            // records what DeleteMarkService should delete on the server.
            Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>> dict = new Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>>();

            marks = new Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>>();
            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    List<JSON.GTA.API.Contract.MemberMark> markCollection = new List<JSON.GTA.API.Contract.MemberMark>(item.Marks);
                    // Every mark with the given SeqId is removed, whatever its type or time.
                    int count = markCollection.RemoveAll(tmp => tmp.SeqId == mark.SeqId);   // 返回删除的数量
                    if (count > 0)
                    {
                        dict[item.ProLocalId] = markCollection;
                    }

                    // 返回被移除的标记
                    if (!marks.ContainsKey(item.ProductId.GetValueOrDefault()))
                    {
                        // The out entry is added for every product with non-null Marks, even one
                        // that did not hold the mark, and it holds the passed mark itself.
                        // Products without a ProductId map to key 0, so only the first of them is
                        // recorded, and DeleteMarkService skips key 0.
                        marks.Add(item.ProductId.GetValueOrDefault(), new List<JSON.GTA.API.Contract.MemberMark>() { mark });
                    }
                }
            }

            if (_productDAL.SetMark(dict))
            {
                this.UpdateMemoryDatas(products, dict);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 修改标记
        /// </summary>
        /// <param name="products"></param>
        /// <param name="mark"></param>
        /// <returns></returns>
        public bool ModifyMark(AriseProductSimply[] products, JSON.GTA.API.Contract.MemberMark mark)
        {
            // Works as a toggle over the selection: the first pass adds the mark to every product
            // that lacks it, null Marks included, and leaves products that already have it alone.
            Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>> dict = new Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>>();

            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    if (!item.Marks.Contains(m => m.SeqId == mark.SeqId))
                    {
                        // The passed mark is added as is, without the clone and timestamp that
                        // AddMark applies.
                        List<JSON.GTA.API.Contract.MemberMark> marks = new List<JSON.GTA.API.Contract.MemberMark>(item.Marks);
                        marks.Add(mark);
                        dict[item.ProLocalId] = marks;   // 添加标记
                    }
                }
                else
                {
                    List<JSON.GTA.API.Contract.MemberMark> marks = new List<JSON.GTA.API.Contract.MemberMark>();
                    marks.Add(mark);
                    dict[item.ProLocalId] = marks;   // 添加标记
                }
            }

            // Only when no product lacked the mark, so the first pass added nothing, is the mark
            // removed from all products instead. Example: if two of three products carry SeqId 4,
            // the third gains it; if all three carry it, all three lose it.
            if (dict.Keys.Count == 0)
            {
                foreach (var item in products)
                {
                    if (item.Marks != null)
                    {
                        List<JSON.GTA.API.Contract.MemberMark> markCollection = new List<JSON.GTA.API.Contract.MemberMark>(item.Marks);
                        int count = markCollection.RemoveAll(tmp => tmp.SeqId == mark.SeqId);   // 返回删除的数量
                        if (count > 0)
                        {
                            dict[item.ProLocalId] = markCollection;
                        }
                    }
                }
            }

            if (_productDAL.SetMark(dict))
            {
                this.UpdateMemoryDatas(products, dict);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 移除列表中所有产品的全部标记
        /// </summary>
        /// <param name="products"></param>
        public bool RemoveAllMark(AriseProductSimply[] products, out Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>> marks)
        {
            // Despite its summary, this removes only marks of type SubjectSupport; marks of other
            // types stay on the product.
            Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>> dict = new Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>>();

            marks = new Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>>();
            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    JSON.GTA.API.Contract.MarkType mark = JSON.GTA.API.Contract.MarkType.SubjectSupport;
                    List<JSON.GTA.API.Contract.MemberMark> markCollection = new List<JSON.GTA.API.Contract.MemberMark>(item.Marks);
                    // The type filter, not SeqId, selects what is removed, and dict only lists
                    // products that lost at least one mark.
                    int count = markCollection.RemoveAll(tmp => tmp.MType == mark);   // 返回删除的数量
                    if (count > 0)
                    {
                        dict[item.ProLocalId] = markCollection;
                    }

                    // item.Marks still holds the old marks at this point, because memory is only
                    // updated after the save. As in RemoveMark, products without a ProductId share
                    // key 0, so only the first of them is kept.
                    if (!marks.ContainsKey(item.ProductId.GetValueOrDefault()))
                    {
                        // The returned list holds only the product's marks that were removed;
                        // types that were kept are not included.
                        marks.Add(item.ProductId.GetValueOrDefault(), new List<JSON.GTA.API.Contract.MemberMark>(item.Marks.Where(tmp => tmp.MType == mark)));
                    }
                }
            }

            if (_productDAL.SetMark(dict))
            {
                this.UpdateMemoryDatas(products, dict);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 更新内存中的模拟数据
        /// </summary>
        /// <param name="dict"></param>
        private void UpdateMemoryDatas(AriseProductSimply[] products, Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>> dict)
        {
            // Products with no entry in dict keep their current Marks. Each assignment goes
            // through SynchronizationContext.Send, which runs it synchronously on the context's
            // thread, so the marks are in place when the calling method returns true.
            foreach (var product in products)
            {
                IList<JSON.GTA.API.Contract.MemberMark> markIds = null;
                if (dict.TryGetValue(product.ProLocalId, out markIds))
                {
                    // The product and a new MarkCollection built from the dict list are passed as
                    // the state argument and unpacked inside the delegate.
                    AppContext.asyncOperation.SynchronizationContext.Send(args =>
                    {
                        var argArray = (object[])args;
                        ((AriseProductSimply)argArray[0]).Marks = (JSON.GTA.API.Contract.MarkCollection)argArray[1];
                    }, new object[] { product, new JSON.GTA.API.Contract.MarkCollection(markIds) });
                }
            }
        }
        /// <summary>
        /// 添加标记服务器保存
        /// </summary>
        /// <param name="products">待添加标记的产品集合</param>
        /// <param name="mark">要添加的标记</param>
        /// <returns></returns>
        public List<long> AddMarkService(AriseProductSimply[] products, JSON.GTA.API.Contract.MemberMark[] mark)
        {
            // Returns the ProductIds whose server update failed, an empty list when all succeeded,
            // or null when products is null or empty.
            if (products != null && products.Any())
            {
                List<long> allerrorpro = new List<long>();
                foreach (AriseProductSimply pro in products)
                {
                    // Products without a ProductId are skipped, so they neither reach the server
                    // nor appear in the result.
                    if (pro.ProductId != null)
                    {
                        try
                        {
                            // All SeqIds are sent in one call per product. A false result and any
                            // exception both record that product as failed, and the loop goes on.
                            var aleedpro = ApiClient.GetProductClient().AddOrUpdateProductMark(CurrentShop.ShopId, pro.ProductId.GetValueOrDefault(), mark.Select(s => s.SeqId).ToList()); //标记
                            if (aleedpro == false)
                            {
                                allerrorpro.Add(pro.ProductId.GetValueOrDefault());
                            }
                        }
                        catch (Exception)
                        {
                            allerrorpro.Add(pro.ProductId.GetValueOrDefault());
                        }

                    }
                }
                return allerrorpro;
            }
            return null;
        }

        /// <summary>
        /// 移除标记服务器保存
        /// </summary>
        /// <param name="marks">按产品Id分组的待移除标记</param>
        /// <returns></returns>
        public List<long> DeleteMarkService(Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>> marks)
        {
            // Takes the out dictionary of RemoveMark or RemoveAllMark. Returns the failed
            // ProductIds, an empty list if none failed, or null for a null or empty input.
            if (marks != null && marks.Any())
            {
                List<long> allerrorpro = new List<long>();
                foreach (var mark in marks)
                {
                    List<int> seqids = mark.Value.Select(s => s.SeqId).ToList();//标记
                    // Key 0 stands for products without a ProductId, and an entry with no SeqIds
                    // has nothing to delete, so both are skipped without being counted as
                    // failures.
                    if (mark.Key != 0 && seqids.Any())
                    {
                        try
                        {
                            // A false result and an exception both count the ProductId as failed,
                            // without stopping the loop.
                            bool aleedpro = ApiClient.GetProductClient().DeleteProductMark(CurrentShop.ShopId, mark.Key, mark.Value.Select(m => m.SeqId).ToList()); //移除标记
                            if (aleedpro == false)
                            {
                                allerrorpro.Add(mark.Key);
                            }

                        }
                        catch (Exception)
                        {
                            allerrorpro.Add(mark.Key);
                        }
                    }
                }
                return allerrorpro;
            }
            return null;
        }

        /// <summary>
        /// 保存产品标记
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool SaveProductMarks(JSON.GTA.Arise.Entity.AriseProductSimply item)
        {
            // Persists one product's current marks, then puts the product itself into Datas.
            Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>> dict = new Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>>();

            if (!dict.ContainsKey(item.ProductId.GetValueOrDefault()))
            {
                // The single entry is keyed by ProLocalId, and a product with null Marks is saved
                // with an empty list.
                dict.Add(item.ProLocalId, new List<JSON.GTA.API.Contract.MemberMark>((IEnumerable<JSON.GTA.API.Contract.MemberMark>)item.Marks ?? new JSON.GTA.API.Contract.MemberMark[0]));
            }

            if (_productDAL.SetMark(dict))
            {
                // On success the item replaces the Datas entry with the same ProLocalId, or is
                // inserted when none matches.
                Datas.InsertOrReplaceForThread(item, (x, y) => x.ProLocalId == y.ProLocalId);

                return true;
            }
            return false;
        }

        /// <summary>
        /// 产品上下架
        /// </summary>
        public void SetOnline(long[] proIds, bool isOnline)
        {
            // Switches products online (上架) or offline (下架) one id at a time, so one failure does
            // not stop the rest.
            int succCount = 0, failedCount = 0;
            WaitMessage = string.Format("产品{0}...", isOnline ? "上架" : "下架");

            foreach (var id in proIds)
            {
                try
                {
                    if (_productAPI.SetOnline(isOnline, new long[] { id }))
                        succCount++;
                    else
                        failedCount++;
                }
                catch
                {
                    failedCount++;
                }

                // The progress text is rewritten after each id. Example: three ids going online,
                // with one throwing, ends as "共3产品正在上架，成功2，失败1".
                WaitMessage = string.Format("共{0}产品正在{1}，成功{2}，失败{3}", proIds.Length, isOnline ? "上架" : "下架", succCount, failedCount);
            }

            // With no ids the loop never runs, and the initial "产品上架..." or "产品下架..." text is what
            // gets shown.
            UserInterfaceFactory.Message.ShowMessage(WaitMessage);
        }

        public bool Traslateec(AriseProduct product, bool? Isprofessional = null)
        {
           // The product is first translated from Chinese to English, and its detail pages are
           // translated afterwards.
           new JSON.GTA.BLL.TranslatorBLL().Translate(product, LanguagesEnum.zh, LanguagesEnum.English, Isprofessional);
          
            if (product.Details.IsEmptyAndGreaterThanZero())
            {
                var list = product.Details.ToList();
                foreach (var detail in list)
                {
                    // Each detail's target language comes from its Locale, with auto as the
                    // starting value handed to the converter; the HTML is translated from an
                    // auto-detected source language.
                    LanguagesEnum desLang = LanguagesEnum.auto;
                    desLang = LocaleTransitionMethod.Convert(desLang, detail.Locale);
                    // 翻译产品详情
                    if (!string.IsNullOrWhiteSpace(detail.WebDetail))
                    {
                        string webdetail = detail.WebDetail;
                        // Details with a blank WebDetail are left untouched.
                        detail.WebDetail = new JSON.GTA.BLL.TranslatorBLL(AppContext.CurrentShop, product.ProductId).TranslateForHtml(webdetail, LanguagesEnum.auto, desLang, Isprofessional);
                    }
                }
                // The edited list is written back to Details as a new array.
                product.Details = list.ToArray();
            }

            // Always returns true; exceptions from the translators reach the caller.
            return true;
        }
        /// <summary>
        /// 发布产品
        /// </summary>
        /// <param name="product"></param>
        public bool ReleaseProduct(AriseProduct product)
        {
            // A null product or a non-blank Error throws instead of returning false, unlike the
            // private releaseProduct, which turns failures into a false result.
            if (product == null)
            {
                throw new Exception("产品信息不能为空!");
            }

            if (!string.IsNullOrWhiteSpace(product.Error))
            {
                throw new Exception(product.Error);
            }

            return this.releaseProduct(product);
        }
        /// <summary>
        /// 发布产品
        /// </summary>
        private bool releaseProduct(AriseProduct product)
        {
            try
            {
                // Image upload runs only after validation passes. If either returns false, nothing
                // is published and false is returned.
                if (this.Validation(product) && this.UploadProductImage(product))
                {
                    bool isPub = _productAPI.Publish(product, CurrentShop); //发布产品
                    if (isPub)
                    {
                        // 保存映射
                        try
                        {
                            // Failures while saving the mapping and the relation info are
                            // swallowed, so a product the server accepted is still treated as
                            // published.
                            MappingManager.SaveMapping(product.CaptureMappingInfo);

                            // 好搭档关联信息
                            MarketingModuleBLL.CreateInstances(CurrentShop).AddProductRelationNew(product);
                        }
                        catch (Exception)
                        { }

                        // After a successful publish, the error is cleared, the state is set to
                        // Waiting, the product is saved locally and its local images are deleted.
                        // An exception from the save or the image deletion here falls into the
                        // catch below and marks the product PublishFail even though the publish
                        // itself succeeded.
                        product.ErrorMessage = string.Empty;
                        product.LocalState = ProductLocalStatus.Waiting;
                        this.SaveOrUpdateLocalProduct(product, true, false);
                        this.DeleteProductLocalImage(product.ProductIdentity);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is stored on the product and saved locally as PublishFail, and
                // false is returned instead of throwing. A publish that returns false, or a failed
                // validation or upload, returns false without changing the stored state.
                product.ErrorMessage = e.Message;
                product.LocalState = ProductLocalStatus.PublishFail;
                this.SaveOrUpdateLocalProduct(product, true, false);
            }

            return false;
        }

    }
}
