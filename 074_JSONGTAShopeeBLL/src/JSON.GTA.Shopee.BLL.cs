/*
 * Turns Shopee product records into spreadsheet export columns and fetches logistics channels for
 * the current shop. GetExcelColumnForProduct takes an ExportColumn, reads its numeric Id as a
 * ShopeeProductExcelColumn member, and returns an ExcelColumn that holds a delegate reading one
 * value from a ShopeeProduct. Variation columns get a second delegate as well: the first returns
 * the product's variation collection, and the second turns one element of it into text. Most
 * variation getters go through VstCrt first, which writes image URIs onto the shared
 * ShopeeVariation objects before they are read. RefreshChannels is a separate path that asks
 * _productAPI for logistics info for CurrentShop.
 */
namespace JSON.GTA.Shopee.BLL {
    using System;
    
    public partial class ProductBLL : System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Maps one export column to its reader by switching on the column's Id, and throws if the
        /// Id matches no handled member. No values are read here; each delegate runs later, once
        /// per product, when the ExcelColumn is used. Pairs of members such as Image1 and Image1_1
        /// build identical readers, so either one gives the same cell content.
        /// </summary>
        private JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct> GetExcelColumnForProduct(JSON.GTA.Excel.ExportColumn column) {
            // A null column is rejected here, before column.Id is read in the switch below.
            if(column == null)
                throw new System.ArgumentNullException("column");
            // Only the number in column.Id picks the case, so the enum's numeric values must match
            // the Ids stored on ExportColumn objects; an Id with no case below falls through to
            // the default branch.
            switch(((JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn)(column.Id))) {
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.ProductLocalId:
                    // Each reader is an anonymous delegate that receives one product and returns a
                    // boxed object, so value types such as numbers and flags are boxed rather than
                    // converted to strings.
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.ProLocalId;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.CurrentShop:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // This reader never uses the product argument: every row gets whatever
                            // CurrentShopTransform returns at the moment the delegate runs.
                            return CurrentShopTransform();
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.OnlineId:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // A missing online id is written as 0 rather than left blank, e.g.
                            // ProductId null gives 0 and ProductId 12345 gives 12345.
                            return o.ProductId.HasValue ? o.ProductId.Value : 0;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Subject:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.Subject;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Detail:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.Detail;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.PreOrder:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // The pre-order flag is returned as a boxed bool, not as text.
                            return o.IsPreorder;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Condition:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // The Condition column is filled from ShipToDays; the product's
                            // Condition value goes to Condition_1 below.
                            return o.ShipToDays;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Condition_1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // The Condition value is passed through DisplayHelper.GetDisplayName
                            // instead of being written raw.
                            return JSON.GTA.DisplayHelper.GetDisplayName(o.Condition);
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Sku:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.Sku;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Category:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.CategoryName;
                    })
                    ;
                // Price, Stock, Weight and the three package sizes below return the raw property
                // values; AllStock and AllPrice further down return the same figures already
                // converted to strings.
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Price:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.Price;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Stock:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.Stock;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Weight:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.Weight;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.PackageLength:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.PackageLength;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.PackageWidth:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.PackageWidth;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.PackageHeight:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.PackageHeight;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.VariationName:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // The two-delegate form is used here: the first delegate returns the
                            // whole variation collection after VstCrt has updated it, and the
                            // second casts its argument to ShopeeVariation, so anything
                            // ExcelColumn passes to it must be one of those variations.
                            return this.VstCrt(o.VariationAttr, o.Variations);
                    },  delegate(object p) {
                            // Joins the two variation values with one space, e.g. "Red" and "M"
                            // give "Red M"; C# string concatenation treats a null VariationValue2
                            // as empty, so "Red" and null give "Red " with a trailing space.
                            return ((JSON.GTA.Shopee.Entity.ShopeeVariation)(p)).VariationValue1 + (" " + ((JSON.GTA.Shopee.Entity.ShopeeVariation)(p)).VariationValue2);
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.VariationStock:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return this.VstCrt(o.VariationAttr, o.Variations);
                    },  delegate(object p) {
                            // Stock is turned into a string for each variation, unlike the
                            // product-level Stock column, which stays a boxed value.
                            return ((JSON.GTA.Shopee.Entity.ShopeeVariation)(p)).Stock.ToString();
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.VariationPrice:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return this.VstCrt(o.VariationAttr, o.Variations);
                    },  delegate(object p) {
                            // Price is turned into a string in the same way as stock above.
                            return ((JSON.GTA.Shopee.Entity.ShopeeVariation)(p)).Price.ToString();
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.VariationSku:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return this.VstCrt(o.VariationAttr, o.Variations);
                    },  delegate(object p) {
                            // The variation SKU is already returned as it stands, with no
                            // conversion.
                            return ((JSON.GTA.Shopee.Entity.ShopeeVariation)(p)).Sku;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.VariationVariationValue:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return this.VstCrt(o.VariationAttr, o.Variations);
                    },  delegate(object p) {
                            // Name is converted with ToString, so this formatter throws if a
                            // variation's Name is null.
                            return ((JSON.GTA.Shopee.Entity.ShopeeVariation)(p)).Name.ToString();
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.VariationAllStock:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // Unlike the other variation columns, this one returns o.Variations
                            // directly without calling VstCrt; it reads only Stock, which VstCrt
                            // does not touch.
                            return o.Variations;
                    },  delegate(object p) {
                            return ((JSON.GTA.Shopee.Entity.ShopeeVariation)(p)).Stock.ToString();
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.AllStock:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // AllStock returns product-level stock as a string, where the Stock
                            // column above returns the raw value.
                            return o.Stock.ToString();
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.AllPrice:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.Price.ToString();
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // Image columns read o.Images by position: Image1 uses index 0 and
                            // returns null when that slot holds null.
                            if ((o.Images[0] == null))
                                return null;
                            return o.Images[0].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image1_1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // Image1_1 repeats Image1 exactly and gives the same cell.
                            if ((o.Images[0] == null))
                                return null;
                            return o.Images[0].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image2:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // From Image2 on, each reader first checks the array length: ImageN
                            // reads index N-1 and returns null when Length <= N-1. For example,
                            // with 1 image Image2 gives null, and with 3 images Image3 gives
                            // Images[2].ImageUri.
                            if ((o.Images.Length <= 1))
                                return null;
                            if ((o.Images[1] == null))
                                return null;
                            return o.Images[1].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image2_1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // Image2_1 repeats Image2, including its length check, so it gives the
                            // same result.
                            if ((o.Images.Length <= 1))
                                return null;
                            if ((o.Images[1] == null))
                                return null;
                            return o.Images[1].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image3:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // Same pattern for the third image: Length must be at least 3 before
                            // index 2 is read.
                            if ((o.Images.Length <= 2))
                                return null;
                            if ((o.Images[2] == null))
                                return null;
                            return o.Images[2].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image3_1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            if ((o.Images.Length <= 2))
                                return null;
                            if ((o.Images[2] == null))
                                return null;
                            return o.Images[2].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image4:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            if ((o.Images.Length <= 3))
                                return null;
                            if ((o.Images[3] == null))
                                return null;
                            return o.Images[3].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image4_1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            if ((o.Images.Length <= 3))
                                return null;
                            if ((o.Images[3] == null))
                                return null;
                            return o.Images[3].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image5:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // For Image5, 4 images (Length 4) return null, and 5 or more return
                            // Images[4].ImageUri when that slot is not null.
                            if ((o.Images.Length <= 4))
                                return null;
                            if ((o.Images[4] == null))
                                return null;
                            return o.Images[4].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image5_1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            if ((o.Images.Length <= 4))
                                return null;
                            if ((o.Images[4] == null))
                                return null;
                            return o.Images[4].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image6:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            if ((o.Images.Length <= 5))
                                return null;
                            if ((o.Images[5] == null))
                                return null;
                            return o.Images[5].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image6_1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            if ((o.Images.Length <= 5))
                                return null;
                            if ((o.Images[5] == null))
                                return null;
                            return o.Images[5].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image7:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            if ((o.Images.Length <= 6))
                                return null;
                            if ((o.Images[6] == null))
                                return null;
                            return o.Images[6].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image7_1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            if ((o.Images.Length <= 6))
                                return null;
                            if ((o.Images[6] == null))
                                return null;
                            return o.Images[6].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image8:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            if ((o.Images.Length <= 7))
                                return null;
                            if ((o.Images[7] == null))
                                return null;
                            return o.Images[7].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image8_1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            if ((o.Images.Length <= 7))
                                return null;
                            if ((o.Images[7] == null))
                                return null;
                            return o.Images[7].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image9:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // Image9 is the last position handled; a product with more than 9
                            // images has no column for images past index 8.
                            if ((o.Images.Length <= 8))
                                return null;
                            if ((o.Images[8] == null))
                                return null;
                            return o.Images[8].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Image9_1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            if ((o.Images.Length <= 8))
                                return null;
                            if ((o.Images[8] == null))
                                return null;
                            return o.Images[8].ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.SizeChart:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // A null SizeChart gives null, the same value returning the property
                            // directly would give.
                            if ((o.SizeChart == null))
                                return null;
                            return o.SizeChart;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.VariationImg:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // This reader relies on VstCrt: each variation's ImageUri is set from
                            // the matching attribute value's custom image just before the second
                            // delegate reads it.
                            return this.VstCrt(o.VariationAttr, o.Variations);
                    },  delegate(object p) {
                            return ((JSON.GTA.Shopee.Entity.ShopeeVariation)(p)).ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.VariationImg2:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // VariationImg2 builds the same reader as VariationImg, so both
                            // columns show the same variation image URI.
                            return this.VstCrt(o.VariationAttr, o.Variations);
                    },  delegate(object p) {
                            return ((JSON.GTA.Shopee.Entity.ShopeeVariation)(p)).ImageUri;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Brand:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.BrandName;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Status:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // Status carries the online status, while Status_1 below carries the
                            // local one.
                            return o.OnlineStatus;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.Status_1:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.LocalStatus;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.UpdateTime:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // Timestamps such as UpdateTime, OnlineCreateTime and OnlineUpdateTime
                            // are returned as they stand, without formatting.
                            return o.UpdateTime;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.OnlineCreateTime:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.OnlineCreateTime;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.OnlineUpdateTime:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            return o.OnlineUpdateTime;
                    })
                    ;
                case JSON.GTA.Shopee.Entity.Enum.ShopeeProductExcelColumn.DetailImport:
                    return new JSON.GTA.Excel.ExcelColumn<JSON.GTA.Shopee.Entity.ShopeeProduct>(column,  delegate(JSON.GTA.Shopee.Entity.ShopeeProduct o) {
                            // DetailImport returns the same Detail text as the Detail column.
                            return o.Detail;
                    })
                    ;
                default:
                    // Any Id with no case lands here; the exception names "Id" as the parameter,
                    // not "column".
                    throw new System.ArgumentOutOfRangeException("Id");
            }
        }
        
        /// <summary>
        /// Copies each variation's image from the first variation attribute and returns the same
        /// collection it was given, so callers read the modified objects. ReadOnlyCollection stops
        /// only adding or removing items; the ShopeeVariation elements can still be changed, and
        /// the changes remain on the product after the export.
        /// </summary>
        private object VstCrt(System.Collections.ObjectModel.ReadOnlyCollection<JSON.GTA.Shopee.Entity.ShopeeVariationAttr> variationAttr, System.Collections.ObjectModel.ReadOnlyCollection<JSON.GTA.Shopee.Entity.ShopeeVariation> variations) {
            // Each variation is matched on its first value only; VariationValue2 plays no part in
            // choosing an image.
            foreach (JSON.GTA.Shopee.Entity.ShopeeVariation variation in variations) {
                // Only the attribute at index 0 is searched, so images tied to values of any other
                // attribute are never copied.
                foreach (JSON.GTA.Shopee.Entity.VariationValue value in variationAttr[0].Values) {
                    // When more than one value matches, the assignment runs again for each one and
                    // the last match wins; when none match, the variation keeps the ImageUri it
                    // already had.
                    if ((value.Value == variation.VariationValue1)) {
                        // The null-conditional ?. gives null when the value has no custom image,
                        // so a match without an image clears the variation's existing ImageUri.
                        variation.ImageUri = value.CustomImage?.ImageUri;
                    }
                }
            }
            // The input collection itself is returned, so the second delegate of each variation
            // column gets the updated variations.
            return variations;
        }
        
        /// <summary>
        /// Asks the product API for the current shop's logistics channels and returns them as an
        /// array. The result is null when GetLogisticsInfo returns null, because of the ?. before
        /// ToArray.
        /// </summary>
        public JSON.GTA.Shopee.Entity.ShopeeLogisticsInfo[] RefreshChannels() {
            try {
                // ToArray copies the results into a new array, so later changes to the collection
                // the API returned do not reach the caller.
                JSON.GTA.Shopee.Entity.ShopeeLogisticsInfo[] result = this._productAPI.GetLogisticsInfo(this.CurrentShop)?.ToArray();
                return result;
            }
            catch (System.Exception e) {
                // Any failure comes back to the caller as a plain System.Exception that carries
                // only the original message, so callers cannot catch it by its original type.
                throw new System.Exception(e.Message);
            }
        }
    }
}
