/*
 * Saves collected products to the local store and keeps the shared in-memory list `Datas` in step
 * with each database write. The list entry is updated only after `_productDAL` accepts the change.
 * Marks on list entries are rebuilt as whole lists, written with a single `SetMark` call and then
 * assigned on the UI synchronization context. `AddMarkService` and `DeleteMarkService` push mark
 * changes to the remote product client per `ProductId` and return the ids that failed.
 * `UpdateCurrency` switches a product's currency and rescales its SKU supply prices.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Choice.DAL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;



namespace JSON.GTA.Choice.BLL
{
    /// <summary>
    /// 负责该实体的增，删，改操作
    /// </summary>
    public partial class ProductBLL : NotifyPropertyBase
    {
        /// <summary>
        /// Inserts the product or updates the entry it matches, then refreshes the mapping file and
        /// the list entry. With isCover true the incoming product overwrites the stored one but
        /// keeps the existing local id and marks. With isCover false the stored product is kept and
        /// only its OnlineState is taken from the incoming product.
        /// </summary>
        private bool SaveOrUpdateLocalProduct(ChoiceProductInfo product, bool isCover = true, bool isDownloadImg = false, DownLoadWatermark[] downLoadImageWay = null, bool isFileExists = false, bool isBatchSave = false)
        {
            try
            {
                // A null image option becomes a one-element array holding the enum's default
                // value, so `SaveAllImage` always gets an array.
                if (downLoadImageWay == null) { downLoadImageWay = new DownLoadWatermark[1]; }
                var cate = this.ProductCategoryBLL.GetLocalLeafCategoryById(product.CategoryId);//获取产品类目信息
                if (cate != null)
                    product.CategoryName = cate.CnName;//填写产品类目name
                else
                    product.CategoryName = string.Format("未知类目{0}", product.CategoryId);

                ChoiceProductSimply existsProduct = null;

                //通过localId来查询存在的产品
                if (product.ProLocalId > 0)
                {
                    // The local id is tried first. A product that has never been saved has
                    // ProLocalId 0 and skips this lookup.
                    existsProduct = Datas.FirstOrDefaultForThread(f => f.ProLocalId == product.ProLocalId);
                }

                //如果没有查到，通过ProId
                if (existsProduct == null && product.ProductId != null)
                {
                    existsProduct = Datas.FirstOrDefaultForThread(f => f.ProductId == product.ProductId);
                    // When no entry matches the ProductId, this sets the identity to null, so a
                    // fresh one is generated below. An identity is carried over only from an entry
                    // found by ProductId.
                    product.ProductIdentity = existsProduct?.ProductIdentity;
                }

                // `Guid.ToString()` gives 36 characters. Removing the four hyphens leaves a
                // 32-character identity.
                if (string.IsNullOrWhiteSpace(product.ProductIdentity))
                    product.ProductIdentity = Guid.NewGuid().ToString().Replace("-", "").Trim();


                //保存图片信息
                SaveAllImage(product, isDownloadImg, downLoadImageWay, isFileExists, isBatchSave);


                if (existsProduct != null)
                {
                    if (isCover)
                    {
                        //获取数据
                        product.ProLocalId = existsProduct.ProLocalId;
                        // The marks come from the list entry, so a cover-save cannot drop marks
                        // the user set locally.
                        product.Marks = existsProduct.Marks;

                        _productDAL.UpdateProduct(product);

                        SaveMappingFile(CurrentShop, product);

                        //更新当前产品内容
                        var item = ChoiceProductSimply.ProductConverSimply(product);
                        Datas.InsertOrReplaceForThread(item, (x, y) => { return x.ProLocalId == y.ProLocalId; });
                        // The self-diagnosis is rerun only when the product already carries at
                        // least one of the five diagnosis marks `retrieveProduct` manages.
                        if (product.Marks != null)
                        {
                            //根据商品标记服务重新诊断商品，并更新当前诊断结果
                            if (product.Marks.Contains(s => s.SeqId == 288304) ||
                                product.Marks.Contains(s => s.SeqId == 288303) ||
                                product.Marks.Contains(s => s.SeqId == 288305) ||
                                product.Marks.Contains(s => s.SeqId == 288337) ||
                                product.Marks.Contains(s => s.SeqId == 288338)
                              )
                            {
                                // These counters are zero placeholders for the ref parameters.
                                // `retrieveProduct` leaves them unchanged.
                                int DayToString = 0, HavingGoodOrder = 0, SizeString = 0, MaxSizeString = 0, CountSkuWithSize = 0, NumberWithMaxSize = 0;
                                retrieveProduct(AliDiagnosisType.Self, ref DayToString, ref HavingGoodOrder, ref SizeString, ref MaxSizeString, ref CountSkuWithSize, ref NumberWithMaxSize, product);
                            }

                        }
                        return true;
                    }
                    else//保留当前原始内容
                    {

                        // The stored product is reloaded with every known mark definition, so only
                        // OnlineState changes in the database.
                        var oldpp = _productDAL.GetOneProduct(existsProduct.ProLocalId,MarkBLL.Instance.Items.ToArray());
                        oldpp.OnlineState = product.OnlineState;
                        _productDAL.UpdateProduct(oldpp);
                        // The local id is assigned before the mapping file is kept or deleted, so
                        // that both it and the in-memory replace below key on the existing entry.
                        product.ProLocalId = existsProduct.ProLocalId;
                        SaveMappingFile(CurrentShop, product);
                        //更新后更新当前内容
                        var productSimply = ChoiceProductSimply.ProductConverSimply(product);
                        Datas.InsertOrReplaceForThread(productSimply, (x, y) => { return x.ProLocalId == y.ProLocalId; });
                        return true;
                    }

                }
                else
                {
                    // For a product with no match, the mapping file and list entry are written
                    // from the product as it stands after `SaveProduct`.
                    _productDAL.SaveProduct(product);
                    SaveMappingFile(CurrentShop, product);
                    var item = ChoiceProductSimply.ProductConverSimply(product);
                    Datas.InsertOrReplaceForThread(item, (x, y) => { return x.ProLocalId == y.ProLocalId; });
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Copies the product as a new collected item. The caller's object is left untouched
        /// because only the clone is changed.
        /// </summary>
        public bool SaveAsProduct(ChoiceProductInfo Product)
        {
            try
            {
                // A product carrying error text is refused before anything is saved.
                if (!string.IsNullOrWhiteSpace(Product.Error))
                {
                    throw new Exception(Product.Error);
                }
                var pro = Product.Clone();
                // With ProLocalId 0 and ProductId null, neither lookup in
                // `SaveOrUpdateLocalProduct` can match. The clone is therefore always inserted as
                // a new row with a new identity.
                pro.ProLocalId = 0;
                pro.ProductId = null;
                pro.ProductIdentity = null;
                pro.LocalState = ChoiceLocalState.Collection;
                return this.SaveOrUpdateLocalProduct(pro);
            }
            catch (Exception ex)
            {
                // Only the message of the inner exception is kept in the new exception.
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Changes the caller's product to Draft, then saves it with cover semantics. A product
        /// that matches an existing entry overwrites that entry.
        /// </summary>
        public bool SaveDraft(ChoiceProductInfo product)
        {
            product.LocalState = ChoiceLocalState.Draft;
            return this.SaveOrUpdateLocalProduct(product);
        }

        /// <summary>
        /// Hard-deletes all the given products with one DAL call. The list entries and mapping
        /// files are removed only if that call succeeds.
        /// </summary>
        public bool DeleteProduct(params ChoiceProductSimply[] proSimply)
        {
            var count = proSimply.Length;
            if (_productDAL.DeleteProduct(proSimply.Select(s => s.ProLocalId).ToArray()))
            {
                for (int i = 0; i < proSimply.Length; i++)
                {
                    // Shows progress such as "2/5" while each entry is cleared from memory.
                    WaitMessage = string.Format("正在删除...{0}/{1}", i + 1, count);
                    Datas.RemoveForThread(proSimply[i]);
                    JSON.GTA.BLL.CaptureMappingFileBLL.DeleteMappingFile(CurrentShop, proSimply[i].ProLocalId);
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Soft-deletes the products: the rows are flagged through the DAL, and the list entries
        /// stay in `Datas` with LocalState set to Delete.
        /// </summary>
        public bool SetDeleteProduct(params ChoiceProductSimply[] proSimply)
        {
            var count = proSimply.Length;
            if (_productDAL.SetDeleteProduct(proSimply.Select(s => s.ProLocalId).ToArray()))
            {
                for (int i = 0; i < proSimply.Length; i++)
                {
                    WaitMessage = string.Format("正在删除...{0}/{1}", i + 1, count);
                    proSimply[i].LocalState = ChoiceLocalState.Delete;
                    Datas.InsertOrReplaceForThread(proSimply[i]);
                }
                // `IninCount` runs once, after every entry has been updated.
                IninCount();
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 自检: checks the product's main images (mark 288304), its SKU images (288338) and its required
        /// category attributes (288303), and puts on or takes off those marks on its list entry; the other
        /// two diagnosis marks (288305, 288337) are only taken off. The counters are those of the other
        /// diagnosis kinds and stay as they are.
        /// </summary>
        private void retrieveProduct(AliDiagnosisType type, ref int dayToString, ref int havingGoodOrder, ref int sizeString, ref int maxSizeString, ref int countSkuWithSize, ref int numberWithMaxSize, ChoiceProductInfo product)
        {
            // Marks are applied to the list entry, so a product with no entry in `Datas` is not
            // diagnosed.
            var proSimply = Datas.FirstOrDefaultForThread(s => s.ProLocalId == product.ProLocalId);
            if (proSimply == null)
            {
                return;
            }
            var err = string.Empty;
            // The `== true` comparison makes a null image list count as no bad image. The shared
            // `err` string is overwritten on each check, and its result is not used here.
            var badImage = product.Images?.Any(i => i != null && !AliDiagnosis.ImageVerify(i.ImageUri, ref err, ShopType.AliExpress)) == true;
            var badSkuImage = product.SkuPropertyList?.Any(p => p.CustomImage != null && !AliDiagnosis.ImageVerify(p.CustomImage.ImageUri, ref err, ShopType.AliExpress, 1)) == true;
            // A required non-SKU attribute counts as missing when the product has no property with
            // its AttrId. A null PropertyList makes every required attribute missing.
            var missingAttribute = ProductCategoryBLL.GetProductAttributes(product.CategoryId, false, false)
                .Any(a => a.Required && !(a is Ali.Entity.AliProductAttribute2ForSku) && product.PropertyList?.Any(p => p.AttrId == a.Id) != true);
            // The marks fixed at false are never added here; they are only removed when present.
            var checks = new Dictionary<long, bool> { { 288304, badImage }, { 288338, badSkuImage }, { 288303, missingAttribute }, { 288305, false }, { 288337, false } };
            foreach (var check in checks)
            {
                // A mark whose SeqId has no definition in `MarkBLL` is skipped.
                var mark = MarkBLL.Instance.Items.FirstOrDefault(m => m.SeqId == check.Key);
                if (mark == null)
                {
                    continue;
                }
                if (check.Value)
                {
                    AddMark(new[] { proSimply }, mark);
                }
                else if (proSimply.Marks?.Contains(s => s.SeqId == check.Key) == true)
                {
                    RemoveMark(new[] { proSimply }, mark, out _);
                }
            }
        }

        /// <summary>
        /// Adds or refreshes the given marks on each product and stores each product's complete
        /// mark list. For example, with existing marks [1, 2] and added marks [2, 3], the result is
        /// [1, 2', 3]. Here 2' is the new copy with a fresh MarkDateTime.
        /// </summary>
        public bool AddMark(ChoiceProductSimply[] products, params MemberMark[] marks)
        {
            var dat = new Dictionary<long, IList<MemberMark>>();

            var tmpMarks = new MemberMark[marks.Length];


            for (int i = 0; i < marks.Length; i++)
            {
                // All products share these copies. The originals passed in are not changed.
                tmpMarks[i] = marks[i].Clone(false);//克隆前不包括图片，为了不用传输图片相关数据
                tmpMarks[i].MarkDateTime = DateTime.Now;
            }

            //数据过滤，重复的进行更新
            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    var oldList = new List<MemberMark>(item.Marks);
                    foreach (var mark in tmpMarks)
                    {
                        var index = oldList.IndexOf(tmp => tmp.SeqId == mark.SeqId);
                        if (index == -1)
                            oldList.Add(mark);
                        else
                            oldList[index] = mark;
                    }
                    // A product that appears twice in the array keeps only the list built for its
                    // last occurrence.
                    dat[item.ProLocalId] = oldList;
                }
                else
                    dat[item.ProLocalId] = new List<MemberMark>(tmpMarks);
            }

            // The in-memory marks change only if the database write succeeded, so the list never
            // shows marks that were not saved.
            if (_productDAL.SetMark(dat))
            {
                //重新合并Marks
                UpdateMemoryDatas(products, dat);

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Removes one mark from each product. `dat` holds only the products that actually had the
        /// mark. The out dictionary gets an entry for every product with a non-null mark list,
        /// keyed by ProductId (0 when null), and is used by `DeleteMarkService`.
        /// </summary>
        public bool RemoveMark(ChoiceProductSimply[] products, MemberMark mark, out Dictionary<long, IList<MemberMark>> marks)
        {
            var dat = new Dictionary<long, IList<MemberMark>>();
            marks = new Dictionary<long, IList<MemberMark>>();
            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    var oldList = new List<MemberMark>(item.Marks);

                    if (oldList.RemoveAll(tmp => tmp.SeqId == mark.SeqId) > 0)
                        dat[item.ProLocalId] = oldList;

                    if (!marks.ContainsKey(item.ProductId.GetValueOrDefault()))
                    {
                        marks.Add(item.ProductId.GetValueOrDefault(), new List<MemberMark>()
                        {
                            mark
                        })
                        ;
                    }
                }
            }

            if (_productDAL.SetMark(dat))
            {
                UpdateMemoryDatas(products, dat);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Toggles one mark across the selection. If any product lacks the mark, every product
        /// without it gets it and none lose it. Only when all products already have it is it
        /// removed from all of them. The mark is stored as given, without the copy and timestamp
        /// that `AddMark` applies.
        /// </summary>
        public bool ModifyMark(ChoiceProductSimply[] products, MemberMark mark)
        {
            var dat = new Dictionary<long, IList<MemberMark>>();
            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    if (!item.Marks.Contains(m => m.SeqId == mark.SeqId))
                    {
                        var oldList = new List<MemberMark>(item.Marks);
                        oldList.Add(mark);
                        dat[item.ProLocalId] = oldList;
                    }
                }
                else
                {
                    var newList = new List<MemberMark>();
                    newList.Add(mark);
                    dat[item.ProLocalId] = newList;
                }
            }


            // An empty `dat` means every product already had the mark; products with a null mark
            // list always land in `dat` in the first pass. This condition switches the call into
            // removal mode.
            if (dat.Keys.Count == 0)
            {
                foreach (var item in products)
                {
                    if (item.Marks != null)
                    {
                        var oldList = new List<MemberMark>(item.Marks);
                        if (oldList.RemoveAll(tmp => tmp.SeqId == mark.SeqId) > 0)
                            dat[item.ProLocalId] = oldList;
                    }
                }

            }


            if (_productDAL.SetMark(dat))
            {
                UpdateMemoryDatas(products, dat);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Removes only Custom-type marks. The out dictionary receives each product's removed
        /// marks, without the kept non-custom ones, keyed by ProductId (0 when null).
        /// </summary>
        public bool RemoveAllMark(ChoiceProductSimply[] products, out Dictionary<long, IList<MemberMark>> marks)
        {
            var dat = new Dictionary<long, IList<MemberMark>>();
            marks = new Dictionary<long, IList<MemberMark>>();
            // Products whose marks include no Custom mark stay out of `dat`. They still get an
            // empty entry in the out dictionary, and `DeleteMarkService` skips empty entries.
            foreach (var item in products)
            {
                if (item.Marks != null)
                {
                    var type = MarkType.Custom;
                    var oldList = new List<MemberMark>(item.Marks);
                    if (oldList.RemoveAll(tmp => tmp.MType == type) > 0)//全部移除
                        dat[item.ProLocalId] = oldList;

                    if (!marks.ContainsKey(item.ProductId.GetValueOrDefault()))
                    {
                        marks.Add(item.ProductId.GetValueOrDefault(), new List<MemberMark>(item.Marks.Where(tmp => tmp.MType == type)));
                    }
                }
            }
            if (_productDAL.SetMark(dat))
            {
                UpdateMemoryDatas(products, dat);
                return true;
            }
            else
                return false;
        }





        /// <summary>
        /// Assigns each product in the dictionary a new MarkCollection built from its stored list.
        /// Products not in the dictionary keep their marks.
        /// </summary>
        private void UpdateMemoryDatas(ChoiceProductSimply[] products, Dictionary<long, IList<MemberMark>> dict)
        {
            //重新合并Marks
            foreach (var item in products)
            {

                // `SynchronizationContext.Send` runs the assignment on the captured context and
                // waits for it to finish, so the entries are updated before this method returns.
                if (dict.TryGetValue(item.ProLocalId, out IList<MemberMark> list))
                    AppContext.asyncOperation.SynchronizationContext.Send(new System.Threading.SendOrPostCallback((args) =>
                    {
                        var arrs = (object[])args;
                        ((ChoiceProductSimply)arrs[0]).Marks = (MarkCollection)arrs[1];
                    }), new object[] { item, new MarkCollection(list) });


            }
        }

        /// <summary>
        /// 商品标记服务
        /// </summary>
        public List<long> AddMarkService(ChoiceProductSimply[] products, MemberMark[] mark)
        {

            // Returns null for a null or empty selection. Otherwise it returns the ProductIds
            // whose call returned false or threw; an empty list means every call succeeded.
            // Products without a ProductId are not sent and not reported.
            if (products != null && products.Any())
            {
                List<long> errorList = new List<long>();
                foreach (var item in products)
                {
                    if (item.ProductId != null)
                    {
                        try
                        {
                            var client = ApiClient.GetProductClient();
                            // Each product is sent the SeqIds of all the given marks in one call.
                            if (!client.AddOrUpdateProductMark(CurrentShop.ShopId, item.ProductId.GetValueOrDefault(), mark.Select(s => s.SeqId).ToList()))
                            {
                                errorList.Add(item.ProductId.GetValueOrDefault());
                            }
                        }
                        catch (Exception)
                        {
                            errorList.Add(item.ProductId.GetValueOrDefault());
                        }
                    }
                }

                return errorList;
            }

            return null;
        }


        /// <summary>
        /// 商品删除标记服务
        /// </summary>
        public List<long> DeleteMarkService(Dictionary<long, IList<MemberMark>> marks)
        {
            // Returns null for a null or empty dictionary. Otherwise it returns the keys whose
            // delete call returned false or threw.
            if (marks != null && marks.Any())
            {
                List<long> errorList = new List<long>();
                foreach (var item in marks)
                {
                    var tmpMarks = item.Value.Select(t => t.SeqId).ToList();

                    // Key 0 is where `RemoveMark` and `RemoveAllMark` put products without a
                    // ProductId. Such entries, and entries with no marks, are never sent.
                    if (item.Key != 0 && tmpMarks.Any())
                    {
                        try
                        {
                            var client = ApiClient.GetProductClient();
                            if (!client.DeleteProductMark(CurrentShop.ShopId, item.Key, item.Value.Select(t => t.SeqId).ToList()))
                            {
                                errorList.Add(item.Key);
                            }
                        }
                        catch (Exception)
                        {
                            errorList.Add(item.Key);
                        }
                    }
                }

                return errorList;
            }
            return null;
        }


        /// <summary>
        /// Converts the SKU supply prices from oldCurrency to newCurrency, defaulting both to USD.
        /// A rate of 0 means the rate is looked up. For example, an old rate of 2 and a new rate of
        /// 4 give 0.5, so a price of 12.34 becomes 6.17.
        /// </summary>
        public void UpdateCurrency(ChoiceProductInfo value, string oldCurrency, String newCurrency, double rate = 0)
        {
            if (string.IsNullOrWhiteSpace(oldCurrency)) oldCurrency = "USD";
            if (string.IsNullOrWhiteSpace(newCurrency)) newCurrency = "USD";
            if (rate == 0)
            {
                var oldRate = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == oldCurrency).Rate;
                // A rate value of zero falls back to the currency's RealTimeCurrency value.
                if (oldRate == 0) oldRate = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == oldCurrency).RealTimeCurrency;


                var newRate = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == newCurrency).Rate;
                if (newRate == 0) newRate = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == newCurrency).RealTimeCurrency;

                rate = ((double)oldRate) / ((double)newRate);
            }

            // The currency is set even when no prices are converted.
            value.Currency = newCurrency;

            // The prices are scaled only when `IsEmptyAndGreaterThanZero` returns true. Each
            // result is rounded to two decimals with `ToRound(2)`.
            if (value.SkuPriceList.IsEmptyAndGreaterThanZero())//是否SKU价格包含地区价格
            {
                foreach (var item in value.SkuPriceList)//循环地区价格
                {
                    item.SupplyPrice = (item.SupplyPrice * rate).ToRound(2);
                }
            }
        }


        /// <summary>
        /// Works like the overload above, taking the old currency from the product and the new
        /// currency from the current shop. With both currencies blank, both become USD and the
        /// looked-up rate divides a value by itself.
        /// </summary>
        public void UpdateCurrency(ChoiceProductInfo value, double rate = 0)
        {
            string oldCurrency = value.Currency;
            string newCurrency = this.CurrentShop.Currency;
            if (string.IsNullOrWhiteSpace(oldCurrency)) oldCurrency = "USD";
            if (string.IsNullOrWhiteSpace(newCurrency)) newCurrency = "USD";
            if (rate == 0)
            {
                var oldRate = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == oldCurrency).Rate;//原先币种
                if (oldRate == 0) oldRate = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == oldCurrency).RealTimeCurrency;


                var newRate = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == newCurrency).Rate;//新的币种
                if (newRate == 0) newRate = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == newCurrency).RealTimeCurrency;

                rate = ((double)oldRate) / ((double)newRate);
            }

            value.Currency = newCurrency;

            // A caller-supplied non-zero rate is applied as given, without any lookup.
            if (value.SkuPriceList.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in value.SkuPriceList)
                {
                    item.SupplyPrice = (item.SupplyPrice * rate).ToRound(2);
                }
            }
        }


    }
}
