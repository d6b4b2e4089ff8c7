/*
 * Rebuilds a product's SKU properties and SKU price rows after attribute values chosen in a
 * ProductSkuPropertyAttributeArgument are added or removed, with the handle string picking which.
 * Process acts only when the argument's category matches the product's. For each attribute it
 * merges the product's existing value ids with the chosen ones, keeps the values that remain in
 * the attribute's own order, and then forms every combination across attributes. Each combination
 * becomes a price row; TryGetOldValue looks for a matching old row so price, code and stock carry
 * over, and otherwise defaults come from the old rows or the product.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using JSON.GTA.Choice.BatchEdit.Model;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// 从SKU属性列表中添加属性或者删除属性
    /// </summary>
    class SkuPropertyProcessor : ProcessorBase<SkuPropertyInfo, ProductSkuPropertyAttributeArgument>
    {
        /// <summary>
        /// 初始化 JSON.GTA.Choice.BatchEdit.Processor.SkuPropertyProcessor 类的新实例。
        /// </summary>
        public SkuPropertyProcessor(OnlineShop currentShop, string handle)
        {
            if (currentShop == null) throw new ArgumentNullException("currentShop");
            this._currentShop = currentShop;
            this._handle = handle;
        }
        //- 当前淘宝店铺。
        readonly OnlineShop _currentShop;
        readonly string _handle;
        /// <summary>
        /// 获取描述当前处理业务的标题。
        /// </summary>
        public override string Title {
            get {
                // Only the exact string "Add" selects adding; any other handle gives the delete
                // title and the removal path in Process.
                return this._handle == "Add" ? "增加属性值" : "删除属性值";
            }
        }

        #region 重写

        /// <summary>
        /// 获取数据模板的资源键名。
        /// </summary>
        public override string DataTemplateKey {
            get { return "SkuPropertyProcessor"; }
        }

        /// <summary>
        /// 获取默认参数。
        /// </summary>
        protected override ProductSkuPropertyAttributeArgument GetArgumentDefault()
        {
            return new ProductSkuPropertyAttributeArgument(this._currentShop);
        }

        /// <summary>
        /// 对商品信息批处理。
        /// </summary>
        /// <param name="value">要操作的商品信息。</param>
        /// <param name="argument">批处理参数。</param>
        protected override SkuPropertyInfo Process(SkuPropertyInfo value, ProductSkuPropertyAttributeArgument argument)
        {
            // Stays false when the setting cannot be read as a boolean, since the exception is
            // swallowed; it decides only whether new rows inherit a SKU code.
            bool GenerateCode = false;
            //- 获取是否自动生成自主商家编码
            try {
                GenerateCode = Convert.ToBoolean(AppUtility.ReadForSetting("IsAutoSmtProductSku"));
            }
            catch {
            }

            #region SKU
            // A product in another category is returned unchanged.
            if (argument.SelectedCategoryId == value.CategoryId) {
                var skuPropertyList = value.SkuPropertyList;

                var skuPropertyResult = new List<AliProductSkuProperty>();
                var skuPropertyIntersection = new List<List<AliProductSkuProperty>>();

                //- 遍历属性列表，获取所有选定属性的交集
                if (argument.AttributeList != null) {
                    foreach (var attr in argument.AttributeList) {
                        //- 如果该属性存在于已选的属性列表中，那么就处理；否则，直接忽略该属性
                        if (attr.SelectedCount > 0 || skuPropertyList != null && skuPropertyList.Contains(p => p.AttrId == attr.Id)) {
                            var selectAttrList = new List<long>();
                            if (skuPropertyList != null) {
                                selectAttrList.AddRange(skuPropertyList.Where(p => p.AttrId == attr.Id).Select(p => p.AttrValueId));
                            }

                            // Adding appends the chosen ids, possibly repeating existing ones;
                            // removing deletes every occurrence of each chosen id.
                            if (attr.SelectedCount > 0) {
                                foreach (AliProductAttributeValue2 attrValue in attr.SelectedItems) {
                                    if (this._handle == "Add") {
                                        selectAttrList.Add(attrValue.Id);
                                    }
                                    else {
                                        selectAttrList.RemoveAll(a => a == attrValue.Id);
                                    }
                                }
                            }

                            var curResult = new List<AliProductSkuProperty>();
                            // Walking attr.Values means a repeated id yields one entry, ids the
                            // attribute does not list are dropped, and the order follows the
                            // attribute's value order.
                            foreach (var attrValue in attr.Values) {
                                if (selectAttrList.Contains(attrValue.Id)) {
                                    AliProductSkuProperty skuProperty = new AliProductSkuProperty(attr, attrValue);
                                    //- 若存在，则赋予原来的数据
                                    var oldSkuPropertyValue = skuPropertyList == null ? null : skuPropertyList.FirstOrDefault(prop => prop.AttrId == attr.Id && prop.AttrValueId == attrValue.Id);
                                    if (oldSkuPropertyValue != null) {
                                        skuProperty.CustomAttrValue = oldSkuPropertyValue.CustomAttrValue;
                                        skuProperty.CustomImage = oldSkuPropertyValue.CustomImage;
                                    }
                                    curResult.Add(skuProperty);
                                }
                            }

                            // An attribute left with no values, e.g. after all its values are
                            // removed, adds no dimension to the combinations.
                            if (curResult.Count > 0) {
                                skuPropertyResult.AddRange(curResult);
                                skuPropertyIntersection.Add(curResult);
                            }
                        }
                    }
                }

                var skuPriceList = new List<ChoiceProductSkuPrice>();
                if (skuPropertyIntersection.Count > 0) {
                    // r[i] counts the combinations of groups i onward, with the last slot 1; for
                    // groups of 2 and 3 values r is {6, 3, 1}, so r[0] is the row count.
                    int[] r = new int[skuPropertyIntersection.Count + 1];
                    r[skuPropertyIntersection.Count] = 1;
                    for (int i = skuPropertyIntersection.Count - 1; i >= 0; i--) {
                        r[i] = r[i + 1] * (skuPropertyIntersection[i].Count);
                    }

                    for (int i = 0; i < r[0]; i++) {
                        var arrResult = new AliProductSkuProperty[skuPropertyIntersection.Count];
                        for (int k = 0; k < skuPropertyIntersection.Count; k++) {
                            // Decodes i into one value per group, the last group varying fastest:
                            // with r = {6, 3, 1}, i = 4 picks index (4 % 6) / 3 = 1 in the first
                            // group and (4 % 3) / 1 = 1 in the second.
                            arrResult[k] = skuPropertyIntersection[k][((i % r[k]) / r[k + 1])];
                        }

                        ChoiceProductSkuPrice ppTemp = new ChoiceProductSkuPrice(arrResult);
                        //- 获取是否存在相同的sku数据中间集合，如果存在，则将供货价格，sku编码，分销商个性化件数赋予当前项
                        ChoiceProductSkuPrice ResultTemp;
                        if (TryGetOldValue(value.SkuPriceList, ppTemp.SkuPropertyList, out ResultTemp)) {
                            ppTemp.SupplyPrice = ResultTemp.SupplyPrice;
                            ppTemp.SkuCode = ResultTemp.SkuCode;
                            ppTemp.SkuWarehouseStocks = ResultTemp.SkuWarehouseStocks;
                        }
                        else {
                            // A new combination gets the highest old supply price, or the product
                            // price when there were no rows; the code is copied, from the first
                            // old row or from the product, only when automatic codes are on.
                            if (value.SkuPriceList != null && value.SkuPriceList.Count > 0) {
                                ppTemp.SupplyPrice = value.SkuPriceList.Max(s => s.SupplyPrice);
                                if (GenerateCode) {
                                    ppTemp.SkuCode = value.SkuPriceList.FirstOrDefault().SkuCode;
                                }
                            }
                            else {
                                ppTemp.SupplyPrice = value.ProductPrice;
                                if (GenerateCode) {
                                    ppTemp.SkuCode = value.SkuCode;
                                }
                            }
                        }

                        //- 将结果其加入到结果集中
                        skuPriceList.Add(ppTemp);
                    }

                    value.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(skuPropertyResult);
                    value.SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(skuPriceList);
                }
                else {
                    // With no attribute left to combine, the product ends up with no SKU
                    // properties and no price rows.
                    value.SkuPropertyList = null;
                    value.SkuPriceList = null;
                }
            }
            #endregion
            return value;
        }

        /// <summary>
        /// 检查给定的SKU属性列表的组合，在 oldSkuPriceList 中是否存在
        /// </summary>
        /// <param name="oldSkuPriceList"></param>
        /// <param name="skuPropertyList"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static bool TryGetOldValue(ReadOnlyCollection<ChoiceProductSkuPrice> oldSkuPriceList, IList<AliProductSkuProperty> skuPropertyList, out ChoiceProductSkuPrice result)
        {
            if (oldSkuPriceList != null && oldSkuPriceList.Count > 0
                && skuPropertyList != null && skuPropertyList.Count > 0) {
                foreach (ChoiceProductSkuPrice item in oldSkuPriceList) {
                    ReadOnlyCollection<AliProductSkuProperty> oldSkuPropertyList = item.SkuPropertyList;
                    // Values are compared by AttrValueId alone; an old row matches when it holds
                    // every new value, or when it is smaller and all its values are in the new
                    // combination, e.g. old {Red, L} matches new {Red, L, Cotton}.
                    if ((oldSkuPropertyList.Count >= skuPropertyList.Count
                       || oldSkuPropertyList.Contains(s => !skuPropertyList.Contains(s2 => s2.AttrValueId == s.AttrValueId)))
                       && skuPropertyList.Contains(s => !oldSkuPropertyList.Contains(s2 => s2.AttrValueId == s.AttrValueId))) {
                        continue;
                    }
                    // The returned row keeps the old row's property order, swapping in the new
                    // object with the same value id where there is one; the first matching old row
                    // wins.
                    IList<AliProductSkuProperty> newSkuPropertyList = new List<AliProductSkuProperty>();
                    foreach (AliProductSkuProperty attrTemp in item.SkuPropertyList) {
                        var t = skuPropertyList.FirstOrDefault(m => m.AttrValueId == attrTemp.AttrValueId);
                        if (t != null) {
                            newSkuPropertyList.Add(t);
                        }
                        else {
                            newSkuPropertyList.Add(attrTemp);
                        }
                    }
                    // The price, code and warehouse stock are carried into the result.
                    result = new ChoiceProductSkuPrice(newSkuPropertyList) { SupplyPrice = item.SupplyPrice, SkuCode = item.SkuCode, SkuWarehouseStocks = item.SkuWarehouseStocks };
                    return true;
                }
            }
            result = null;
            return false;
        }
        #endregion


    }





}
