/*
 * Clears one variation tier of a Shopee product and rebuilds its variation list. Process copies
 * the product's tier list, removes the first or second tier as the argument's ItemType selects,
 * and stores the remaining tiers back, or null when none remain. It then calls OnSkuAttrChanged,
 * which uses run to build every combination of the remaining tier values. Stock, price, SKU and
 * other data are carried over from old variations whose values still match. ResetArgument keeps
 * the argument's category across resets.
 */
using JSON.GTA.BasicLibrary;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BatchEdit.Model;

using JSON.GTA.Shopee.DAL;
using JSON.GTA.Shopee.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Diagnostics;
using System.Windows;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    internal class EmptySpecificationsProcessor : ProcessorBase<SpecificationsInfo, EmptySpecificationsArgument>
    {

        /// <summary>
        /// Passed to every argument this processor creates.
        /// </summary>
        private readonly OnlineShop _currentShop;

        public EmptySpecificationsProcessor(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "清空规格属性值"; }
        }

        public override string DataTemplateKey
        {
            get { return "EmptySpecificationsProcessor"; }
        }


        protected override EmptySpecificationsArgument GetArgumentDefault()
        {
            return new EmptySpecificationsArgument(_currentShop);
        }

        protected override SpecificationsInfo Process(SpecificationsInfo value, EmptySpecificationsArgument argument)
        {
            // Products without tiers are returned untouched, and so is a null argument.
            if (argument != null && value.ShopeeProduct.VariationAttr != null)
            {
                List<ShopeeVariationAttr> skuList = new List<ShopeeVariationAttr>(value.ShopeeProduct.VariationAttr);
                if (argument.ItemType == "规格1")
                {
                    // With a single tier, removing it leaves no variations. The product-level
                    // price therefore takes the highest variation price and stock is set to 999;
                    // for example, prices 10 and 12 give a price of 12.
                    if (skuList.Count == 1)
                    {
                        var price = value.ShopeeProduct.Variations.Select(o => o.Price).Max();
                        value.ShopeeProduct.Price = price;
                        value.ShopeeProduct.Stock = 999;
                    }
                    skuList.RemoveAt(0);
                }
                else if (argument.ItemType == "规格2")
                {
                    // When only one tier exists, asking to clear the second tier leaves the list
                    // as it is, but the variations are still rebuilt below.
                    if (skuList.Count > 1)
                        skuList.RemoveAt(1);
                }
                // An empty list becomes null, which makes OnSkuAttrChanged return null and so
                // clears Variations too.
                if (skuList.Any())
                    value.ShopeeProduct.VariationAttr = new ReadOnlyCollection<ShopeeVariationAttr>(skuList);
                else
                    value.ShopeeProduct.VariationAttr = null;
                //针对单批量修改处理被修改的规格属性数据
                value.ShopeeProduct.Variations = OnSkuAttrChanged(value.ShopeeProduct);

            }
            return value;
        }

        /// <summary>
        /// 根据传入的属性重新组合不同规格的详细信息
        /// </summary>
        /// <param name="shopeeProduct"></param>
        /// <returns></returns>
        public virtual ReadOnlyCollection<ShopeeVariation> OnSkuAttrChanged(ShopeeProduct shopeeProduct)
        {
            // Without tiers there are no combinations, so null is returned.
            if (shopeeProduct.VariationAttr != null)
            {
                var variationAttrList = shopeeProduct.Variations;
                List<ShopeeVariation> newList = new List<ShopeeVariation>();
                run(shopeeProduct.VariationAttr.Select(v => v.Values).ToList(), newList, 0, null);
                ///如果有多个属性变化，则属性组合增加。如果属性组合属性未发生变化，则保留原来该属性组合值

                if (variationAttrList != null && variationAttrList.Any())
                {
                    //筛选变化属性组合
                    foreach (ShopeeVariation item in newList)
                    {
                        // Matches first on the current pair of values, then on a renamed first
                        // value, then on a renamed second value; only one of the fallbacks needs
                        // to hit.
                        var variationTemp = variationAttrList.FirstOrDefault(s => s.VariationValue1 == item.VariationValue1 && s.VariationValue2 == item.VariationValue2);
                        if (variationTemp == null)
                        {
                            if (!string.IsNullOrWhiteSpace(item.OldValue1))
                                variationTemp = variationAttrList.FirstOrDefault(s => s.VariationValue1 == item.OldValue1 && s.VariationValue2 == item.VariationValue2);
                            if (!string.IsNullOrWhiteSpace(item.OldValue2) && variationTemp==null)
                                variationTemp = variationAttrList.FirstOrDefault(s => s.VariationValue1 == item.VariationValue1 && s.VariationValue2 == item.OldValue2);

                        }
                        // A matched variation keeps its identity and data. For example, with
                        // variations (Red,S) at 10 and (Blue,S) at 12, clearing the second tier
                        // rebuilds Red and Blue with no second value. These match no old pair, so
                        // both take the else branch.
                        if (variationTemp != null)
                        {
                            item.Stock = variationTemp.Stock;
                            item.Sku = variationTemp.Sku;
                            item.Price = variationTemp.Price;
                            item.Name = variationTemp.Name;
                            item.OnlineCreateTime = variationTemp.OnlineCreateTime;
                            item.OnlineUpdateTime = variationTemp.OnlineUpdateTime;
                            item.Status = variationTemp.Status;
                            item.VariationId = variationTemp.VariationId;
                        }
                        else
                        {
                            // Unmatched combinations get stock 999 and the highest old price,
                            // which is 12 in that example.
                            item.Stock = 999;
                            item.Price = variationAttrList.Select(o => o.Price).Max();
                        }

                    }
                }

                return new ReadOnlyCollection<ShopeeVariation>(newList);
            }
            return null;
        }

        //从n维数组中获得下标为i到n-1维数组的乘积
        public static void run(List<ReadOnlyCollection<VariationValue>> dimvalue, List<ShopeeVariation> result, int layer, VariationValue curstring)
        {
            // A single tier yields one variation per value, with only the first value set.
            if (dimvalue.Count() == 1)
            {
                foreach (var item in dimvalue[0])
                {
                    result.Add(new ShopeeVariation()
                    {
                        VariationValue1 = item.Value,
                        OldValue1 = item.OldValue
                    });
                }
            }
            else
            {

                // Above the last layer, each value becomes the current first value and the
                // recursion moves down; an empty layer is skipped and keeps the current value.
                // With no tiers at all, neither branch adds anything.
                if (layer < dimvalue.Count - 1)
                {
                    if (dimvalue[layer].Count == 0)
                        run(dimvalue, result, layer + 1, curstring);
                    else
                    {
                        for (int i = 0; i < dimvalue[layer].Count; i++)
                        {
                            curstring = dimvalue[layer][i];
                            run(dimvalue, result, layer + 1, curstring);
                        }
                    }

                }
                else if (layer == dimvalue.Count - 1)
                {
                    // At the last layer, an empty tier gives one variation from the current value
                    // alone. Otherwise the current value is paired with each last-layer value, so
                    // [Red, Blue] and [S, M] give (Red,S), (Red,M), (Blue,S), (Blue,M).
                    if (dimvalue[layer].Count == 0)
                        result.Add(new ShopeeVariation()
                        {
                            VariationValue1 = curstring.Value
                        });
                    else
                    {
                        for (int i = 0; i < dimvalue[layer].Count; i++)
                            result.Add(new ShopeeVariation()
                            {
                                VariationValue1 = curstring.Value,
                                OldValue1 = curstring.OldValue,
                                VariationValue2 = dimvalue?[layer]?[i]?.Value,
                                OldValue2 = dimvalue?[layer]?[i]?.OldValue
                            });
                    }
                }
            }
        }
        public override void ResetArgument()
        {
            // A fresh argument clears the name and the tier; only the category id is carried over.
            var argument = new EmptySpecificationsArgument(_currentShop);
            argument.SelectedCategoryId = Argument.SelectedCategoryId;//目前类目信息在修改规格属性的时候保存
            Argument = argument;
        }
    }
}
