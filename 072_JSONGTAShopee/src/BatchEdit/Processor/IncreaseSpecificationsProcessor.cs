/*
 * Defines a batch-edit step that adds option values to a product's first or second variation
 * dimension and then rebuilds the product's variation rows. Process acts only on products in the
 * argument's selected category. It merges the entered values into the chosen dimension, or creates
 * a first dimension when none exist, and stores the new attribute collections on the product.
 * OnSkuAttrChanged then builds every value combination through the recursive run method. It copies
 * stock, price, SKU and id from matching old rows so existing variations keep their data.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BatchEdit.Model;
using JSON.GTA.Shopee.Entity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    internal class IncreaseSpecificationsProcessor : ProcessorBase<SpecificationsInfo, IncreaseSpecificationsArgument>
    {
        private readonly OnlineShop _currentShop;

        public IncreaseSpecificationsProcessor(OnlineShop currentShop)
        {
            if (currentShop == null) throw new System.ArgumentNullException("currentShop");
            _currentShop = currentShop;
        }

        public override string Title { get { return "增加规格属性值"; } }

        public override string DataTemplateKey { get { return "IncreaseSpecificationsProcessor"; } }

        protected override IncreaseSpecificationsArgument GetArgumentDefault()
        {
            return new IncreaseSpecificationsArgument(_currentShop);
        }

        protected override SpecificationsInfo Process(SpecificationsInfo value, IncreaseSpecificationsArgument argument)
        {
            if (argument != null)
            {
                // Products outside the selected category are returned untouched, and so is every
                // product when OptionValues fails the IsEmptyAndGreaterThanZero check.
                if (value.CategoryId == argument.SelectedCategoryId && argument.OptionValues.IsEmptyAndGreaterThanZero())
                {
                    // A null Variations collection makes this comparison false, so the edit goes
                    // on, and exactly 50 existing rows still pass.
                    if (value.ShopeeProduct.Variations?.Count > 50)
                    {
                        ControlLibrary.MessageBoxHelper.ShowMessage("组合规格数量不能超过50个！");
                        return value;
                    }
                    var variation = new List<ShopeeVariationAttr>();
                    // Existing dimensions are merged into. The else branch creates a first
                    // dimension from scratch when there are none.
                    if (value.ShopeeProduct.VariationAttr.IsEmptyAndGreaterThanZero())
                    {
                        variation.AddRange(value.ShopeeProduct.VariationAttr);
                        // Only these two ItemType strings are handled, and any other ItemType
                        // leaves the product's attributes and rows unchanged.
                        if (argument.ItemType == "规格1")
                        {
                            // An existing dimension name is kept, and argument.Name is used only
                            // when the name is blank.
                            if (string.IsNullOrWhiteSpace(variation[0].Name))
                            {
                                variation[0].Name = argument.Name;
                            }
                            var variationValues = new List<VariationValue>();
                            // When the dimension has no values, it is filled with the entered
                            // values.
                            //去掉空值添加到当前规格记录
                            variationValues.AddRange(variation[0].Values.Where(s=>!string.IsNullOrWhiteSpace(s.Value)));

                            foreach (VariationValue item in argument.OptionValues)
                            {
                                // New values are checked against the dimension's existing values
                                // using upper-cased text, so "red" is not added when "Red" exists.
                                // Existing values keep their order, and new ones are appended
                                // after them.
                                if (!variation[0].Values.Contains(s => s.Value?.ToUpper() == item.Value.ToUpper()))
                                {
                                    variationValues.Add(new VariationValue()
                                    {
                                        Value = item.Value,
                                    });
                                }
                            }
                            value.ShopeeProduct.VariationAttr[0].Values = new ReadOnlyCollection<VariationValue>(variationValues);
                            // Rows are rebuilt after the values change so that each new
                            // combination gets a variation row.
                            value.ShopeeProduct.Variations = OnSkuAttrChanged(value.ShopeeProduct);

                        }
                        else if (argument.ItemType == "规格2")
                        {
                            // With a single dimension, a second one is added with one empty value;
                            // the new values are merged in below and the empty one is dropped.
                            if (variation.Count < 2)
                            {
                                // The product's collection gets its own new placeholder attribute,
                                // a separate object from the one added to the local list next.
                                // That is why the second dimension's name is copied across
                                // explicitly further down.
                                value.ShopeeProduct.VariationAttr = new ReadOnlyCollection<ShopeeVariationAttr>(new List<ShopeeVariationAttr>(value.ShopeeProduct.VariationAttr)
                                    {
                                            new ShopeeVariationAttr()
                                        {
                                            Values =
                                            new ReadOnlyCollection<VariationValue>(new VariationValue[]
                                            {
                                                new VariationValue()
                                                {
                                                    Value = string.Empty
                                                }
                                            })
                                        }
                                    });
                                    variation.Add(new ShopeeVariationAttr()
                                    {
                                        Values =
                                            new ReadOnlyCollection<VariationValue>(new VariationValue[]
                                            {
                                                new VariationValue()
                                                {
                                                    Value = string.Empty
                                                }
                                            })
                                    });
                            }
                            if (string.IsNullOrWhiteSpace(variation[1].Name))
                            {
                                variation[1].Name = argument.Name;
                            }
                            var variationValues = new List<VariationValue>();
                            //去掉空值添加到当前规格记录
                            variationValues.AddRange(variation[1].Values.Where(s => !string.IsNullOrWhiteSpace(s.Value)));

                            foreach (VariationValue item in argument.OptionValues)
                            {
                                if (!variation[1].Values.Contains(s => s.Value?.ToUpper() == item.Value.ToUpper()))
                                {
                                    variationValues.Add(new VariationValue()
                                    {
                                        Value = item.Value,
                                        CustomImage = null,
                                    });
                                }
                            }
                            // This copy is needed because variation[1] can be a different object
                            // from the product's second attribute when that attribute was just
                            // created above.
                            value.ShopeeProduct.VariationAttr[1].Name = variation[1].Name;
                            value.ShopeeProduct.VariationAttr[1].Values = new ReadOnlyCollection<VariationValue>(variationValues);
                            value.ShopeeProduct.Variations = OnSkuAttrChanged(value.ShopeeProduct);
                        }
                    }
                    else
                    {
                        List<VariationValue> variationValues = new List<VariationValue>();
                        // The placeholder value is short-lived, because the attribute's Values are
                        // overwritten below with the entered values.
                        variation.Add(new ShopeeVariationAttr()
                        {
                            Values =
                                new ReadOnlyCollection<JSON.GTA.Shopee.Entity.VariationValue>(
                                    new JSON.GTA.Shopee.Entity.VariationValue[]
                                {
                                    new JSON.GTA.Shopee.Entity.VariationValue()
                                    {
                                        Value = string.Empty
                                    }
                                })

                        });
                        // Every option value is added as is, since there is no existing dimension
                        // to check against.
                        foreach (VariationValue item in argument.OptionValues)
                        {
                            variationValues.Add(new VariationValue()
                            {
                                Value = item.Value,
                            });

                        }
                        var variationAttr = new ReadOnlyCollection<Shopee.Entity.ShopeeVariationAttr>(variation);
                        value.ShopeeProduct.VariationAttr = variationAttr;
                        variation[0].Name = argument.Name;//规格1
                        value.ShopeeProduct.VariationAttr[0].Values = new ReadOnlyCollection<VariationValue>(variationValues);
                        value.ShopeeProduct.Variations = OnSkuAttrChanged(value.ShopeeProduct);
                    }
                }
            }
            return value;

        }
        /// <summary>
        /// 当SkuAttr数据更新时
        /// </summary>
        /// <param name="shopeeProduct"></param>
        public virtual ReadOnlyCollection<ShopeeVariation> OnSkuAttrChanged(ShopeeProduct shopeeProduct)
        {
            // Without dimensions, the current rows are returned unchanged.
            if (shopeeProduct.VariationAttr == null) return shopeeProduct.Variations;
            var oldModels = shopeeProduct.Variations;
            var newModels = new List<ShopeeVariation>();
            var dimValues = shopeeProduct.VariationAttr.Select(v => v.Values).ToList();
            // run fills newModels with one row per combination, with the first dimension
            // outermost. For example, values [Red, Blue] and [S, M] give Red/S, Red/M, Blue/S,
            // Blue/M.
            run(dimValues, newModels, 0, null);
            // With no old rows, the new rows keep the default values of ShopeeVariation.
            if (oldModels != null && oldModels.Any())
            {
                foreach (var item in newModels)
                {
                    // The exact value pair is tried first. Then the code tries a pair where the
                    // first or the second value is replaced by its OldValue, so a renamed option
                    // still finds its old row.
                    var oldModel = oldModels.FirstOrDefault(s => s.VariationValue1 == item.VariationValue1 && s.VariationValue2 == item.VariationValue2);
                    if (oldModel == null)
                    {
                        if (!string.IsNullOrWhiteSpace(item.OldValue1))
                        {
                            oldModel = oldModels.FirstOrDefault(s => s.VariationValue1 == item.OldValue1 && s.VariationValue2 == item.VariationValue2);
                        }
                        if (!string.IsNullOrWhiteSpace(item.OldValue2) && oldModel == null)
                        {
                            oldModel = oldModels.FirstOrDefault(s => s.VariationValue1 == item.VariationValue1 && s.VariationValue2 == item.OldValue2);
                        }
                    }
                    // A matched row takes over stock, SKU, price, name, online times, status and
                    // variation id, so it stays tied to the existing variation.
                    if (oldModel != null)
                    {
                        item.Stock = oldModel.Stock;
                        item.Sku = oldModel.Sku;
                        item.Price = oldModel.Price;
                        item.Name = oldModel.Name;
                        item.OnlineCreateTime = oldModel.OnlineCreateTime;
                        item.OnlineUpdateTime = oldModel.OnlineUpdateTime;
                        item.Status = oldModel.Status;
                        item.VariationId = oldModel.VariationId;
                    }
                    else
                    {
                        // Unmatched combinations get stock 999 and the highest old price. For
                        // example, with old prices 10 and 12, a new Blue/M row gets 12.
                        item.Stock = 999;
                        item.Price = oldModels.Select(o => o.Price).Max();
                    }
                }
            }
            return new ReadOnlyCollection<ShopeeVariation>(newModels);
        }
        /// <summary>
        /// Builds combinations recursively. layer is the dimension being walked, and curstring is
        /// the value picked in the earlier dimension. Rows are appended to the caller's result
        /// list.
        /// </summary>
        public static void run(List<ReadOnlyCollection<VariationValue>> dimvalue, List<ShopeeVariation> result, int layer, VariationValue curstring)
        {
            // A single dimension gives one row per value with no second value. An empty dimension
            // list matches no branch and adds nothing.
            if (dimvalue.Count == 1)
            {
                foreach (VariationValue item in dimvalue[0])
                {
                    result.Add(new ShopeeVariation()
                    {
                        VariationValue1 = item.Value,
                        OldValue1 = item.OldValue
                    });
                }
                return;
            }
            //不是最后一维
            if (layer < dimvalue.Count - 1)
            {
                // curstring is passed on unchanged, so the next layer pairs with the choice made
                // before this empty dimension.
                if (dimvalue[layer].Count == 0)
                {
                    //大于2维时 第0层为空  则跳过
                    run(dimvalue, result, layer + 1, curstring);
                }
                else
                {
                    for (int i = 0; i < dimvalue[layer].Count; i++)
                    {
                        curstring = dimvalue[layer][i];
                        run(dimvalue, result, layer + 1, curstring);//递归
                    }
                }
            }
            else if (layer == dimvalue.Count - 1)//最后一维
            {
                // An empty last dimension gives one combination per first value, without a second
                // value or old values. A null curstring gives no first value.
                if (dimvalue[layer].Count == 0)
                {
                    result.Add(new ShopeeVariation()
                    {
                        VariationValue1 = curstring?.Value
                    });
                }
                else
                {
                    for (int i = 0; i < dimvalue[layer].Count; i++)
                    {
                        result.Add(new ShopeeVariation()
                        {
                            VariationValue1 = curstring?.Value,
                            OldValue1 = curstring?.OldValue,
                            VariationValue2 = dimvalue?[layer]?[i]?.Value,
                            OldValue2 = dimvalue?[layer]?[i]?.OldValue,
                        });
                    }
                }
            }
        }

    /// <summary>
    /// The argument is reset, but the selected category is kept so it need not be picked again, and
    /// all other fields go back to their defaults.
    /// </summary>
    public override void ResetArgument()
    {
        var argument = new IncreaseSpecificationsArgument(_currentShop);
        argument.SelectedCategoryId = Argument.SelectedCategoryId;
        Argument = argument;
    }


    }
}
