/*
 * Converts platform product records into capture-box products, including the property summary used
 * in pricing. It also exports locally stored products to Excel through a background task, and
 * derives an MD5 identifier from a persisted seed file and the current shop. ProductConvers uses
 * Shopee variation data when present and otherwise falls back to FilterProperty over the SKU list.
 * Excel_fresh asks for a save path, then queues Export_fresh, which loads each product by local id
 * before writing the workbook. CurrentShopTransform gets its seed file path from GetConfigPath,
 * which creates the Data folder as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.DAL;
using System.Collections.ObjectModel;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Utilities;
using System.Data;
using JSON.GTA.Tasks;
using JSON.GTA.Shopee.API;
using JSON.GTA.Excel;
using JSON.GTA.Entity;
using JSON.GTA.ControlLibrary;
using System.Web.Security;
using NPOI.SS.UserModel;

namespace JSON.GTA.Shopee.BLL
{
    public partial class ProductBLL : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Returns null for a null or empty input; otherwise returns one CaptureProduct per input
        /// record, in input order, with the product price and every SKU price converted from the
        /// record's currency to USD through RateHelper.
        /// </summary>
        public global::GTA.Collect.Model.CollectBox.CaptureProduct[] ProductConvers(JSON.GTA.API.Contract.PMSProduct[] infos, OnlineShop shop)
        {
            if (infos == null || !infos.Any())
            {
                return null;
            }
            List<global::GTA.Collect.Model.CollectBox.CaptureProduct> result = new List<global::GTA.Collect.Model.CollectBox.CaptureProduct>();
            foreach (var item in infos)
            {
                global::GTA.Collect.Model.CollectBox.CaptureProduct pro = new global::GTA.Collect.Model.CollectBox.CaptureProduct();
                pro.CaptureType = global::GTA.Collect.Model.CollectBox.ImportType.API;
                pro.CaptureUrlType = AppContext.ShopTypeToPlatFormType(item.ImportSoure);
                // A null, non-numeric or out-of-range CategoryId makes long.Parse throw; the
                // exception is swallowed, so CategoryId keeps its default of 0 and the conversion
                // continues.
                try
                {
                    pro.CategoryId = long.Parse(item.CategoryId);
                }
                catch (Exception ex)
                { }
                pro.CategoryName = item.CategoryNameCn;
                pro.PackageHeigth = item.PackageHeight;
                pro.PackageLength = item.PackageLength;
                pro.PackageWidth = item.PackageWidth;
                pro.ProductWeight = item.PackageWeight;
                pro.ProductDeteil = item.Detail;
                // A missing price becomes 0 before conversion.
                pro.ProductPrice = RateHelper.Current.GetRateConverPrice(item.Price.GetValueOrDefault(), item.Currency, "USD", false);
                pro.ProductImg = item.Images;
                pro.Subject = item.Subject;


                // When the record has no SKU entries, PriceSkuList stays unset, and FilterProperty
                // below then gets null and returns null.
                if (item.PriceSkuList != null && item.PriceSkuList.Any())
                {
                    var priceskuList = new List<SkuPriceProperty>();

                    foreach (var price in item.PriceSkuList)
                    {
                        var proList = new List<ProductProperty>();
                        // A SKU without properties still gets an empty array, never null, so
                        // FilterProperty can iterate SkuPropertyList without a null check.
                        if (price.SkuPropertyList != null && price.SkuPropertyList.Any())
                        {
                            foreach (var prop in price.SkuPropertyList)
                            {
                                proList.Add(new ProductProperty
                                {
                                    PropertyId = prop.PropertyId.GetValueOrDefault(),
                                    PropertyName = prop.PropertyName,
                                    PropertyValueId = prop.PropertyValueId.GetValueOrDefault(),
                                    AttrValueImage = prop.PropertyValueImage,
                                    PropertyValueName = prop.PropertyValueName
                                });
                            }
                        }

                        var spProp = new SkuPriceProperty
                        {
                            Price = RateHelper.Current.GetRateConverPrice(price.Price, item.Currency, "USD", false),
                            StoreCode = price.StoreCode,
                            Stock = price.Stock.GetValueOrDefault(),
                            SkuPropertyList = proList?.ToArray()
                        };

                        priceskuList.Add(spProp);
                    }

                    pro.PriceSkuList = priceskuList?.ToArray();
                }

                //参与计算价格的属性
                if (!string.IsNullOrWhiteSpace(item.Expand5) && shop.ShopType == JSON.GTA.API.Contract.ShopType.Shopee)
                {
                    var shopeeVariationAttr = JsonConvert.DeserializeObject<ShopeeVariationAttr[]>(item.Expand5);
                    pro.FilterSkuPropertys = new ProductProperty[shopeeVariationAttr.Length];
                    for (int i = 0; i < shopeeVariationAttr.Length; i++)
                    {
                        pro.FilterSkuPropertys[i] = new ProductProperty();
                        pro.FilterSkuPropertys[i].PropertyName = shopeeVariationAttr[i].Name;
                        pro.FilterSkuPropertys[i].PropertyValueName = string.Join(",", shopeeVariationAttr[i].Values.Select(t => t.Value));
                    }
                }
                else
                {
                    // For non-Shopee shops, or when Expand5 is blank, the pricing properties are
                    // derived from the converted SKU list.
                    pro.FilterSkuPropertys = FilterProperty(pro.PriceSkuList);
                }
                //Uri
                if (!string.IsNullOrWhiteSpace(item.Expand8) && shop.ShopType == JSON.GTA.API.Contract.ShopType.Shopee)
                {
                    // The source URIs are joined with "$$". For example, sources "a" and "b" give
                    // CaptureUrl "a$$b". CaptureUrl is left unset when this branch is skipped.
                    ShopeeProductSource[] shopeeProductSources = JsonConvert.DeserializeObject<ShopeeProductSource[]>(item.Expand8);
                    pro.CaptureUrl = string.Join("$$", shopeeProductSources.Select(t=> t.Uri));
                }

                // Category properties are copied field by field; unlike SKU properties, no value
                // image is carried over.
                if (item.CagegoryProperty != null && item.CagegoryProperty.Any())
                {
                    pro.CagegoryProperty = new ProductProperty[item.CagegoryProperty.Length];
                    for (int i = 0; i < item.CagegoryProperty.Length; i++)
                    {
                        pro.CagegoryProperty[i] = new ProductProperty {
                            PropertyId= item.CagegoryProperty[i].PropertyId,
                            PropertyName = item.CagegoryProperty[i].PropertyName,
                            PropertyValueId = item.CagegoryProperty[i].PropertyValueId,
                            PropertyValueName = item.CagegoryProperty[i].PropertyValueName
                        };
                    }
                }
                

                result.Add(pro);
            }
            return result?.ToArray();
        }

        /// <summary>
        /// 过滤出参与计算的属性
        /// </summary>
        public ProductProperty[] FilterProperty(SkuPriceProperty[] priceSkuList)
        {
            // A null or empty list skips all work and reaches the null return at the end.
            if (!(priceSkuList == null || priceSkuList.Count() == 0))
            {
                List<ProductProperty> result = new List<ProductProperty>();
                foreach (var item in priceSkuList)
                {
                    // Null entries inside SkuPropertyList are skipped below, but the list itself
                    // is not checked for null.
                    foreach (var skuProp in item.SkuPropertyList)
                    {
                        // Both branches add a new entry for an unseen name; with an empty result
                        // the search loop would find nothing, so the outcome is the same either
                        // way.
                        if (result.Count != 0)
                        {
                            var found = false;

                            if (skuProp != null)
                            {
                                foreach (var productProperty in result)
                                {
                                    if (productProperty.PropertyName == skuProp.PropertyName)
                                    {
                                        // Values are stored wrapped in commas so that Contains
                                        // matches whole values only. For example, ",Red," is found
                                        // in ",Red,Blue," but ",Re," is not. Tracing Color=Red,
                                        // Color=Blue, Color=Red gives ",Red,", then ",Red,Blue,",
                                        // then no change.
                                        if (!productProperty.PropertyValueName.Contains("," + skuProp.PropertyValueName + ","))
                                        {
                                            productProperty.PropertyValueName += skuProp.PropertyValueName + ",";
                                        }
                                        // found is set whether or not the value was new, so a
                                        // repeated value never adds a second entry for the same
                                        // name.
                                        found = true;
                                    }

                                }
                                if (!found)
                                {
                                    // A property name seen for the first time starts its own
                                    // entry, opened and closed with commas for the whole-value
                                    // check above.
                                    result.Add(new ProductProperty()
                                    {
                                        PropertyName = skuProp.PropertyName,
                                        PropertyValueName = "," + skuProp.PropertyValueName + ","
                                    });
                                }
                            }
                        }
                        else
                        {
                            if (skuProp != null)
                            {
                                result.Add(new ProductProperty()
                                {
                                    PropertyName = skuProp.PropertyName,
                                    PropertyValueName = "," + skuProp.PropertyValueName + ","
                                });
                            }

                        }
                    }
                }
                // If every property was null, the result is empty and the method returns null.
                if (result.Count != 0)
                {
                    foreach (var item in result)
                    {
                        // Strips the wrapping commas. For example, ",Red,Blue," becomes
                        // "Red,Blue".
                        item.PropertyValueName = item.PropertyValueName.Trim(',');
                    }
                    return result.ToArray();
                }

            }
            return null;

        }

        /// <summary>
        /// Delegates to the category BLL, always passing false as its second argument.
        /// </summary>
        public ProductAttr[] GetAttrs(long CategoryId)
        {
            return _productCategoryBLL.GetAttrs(CategoryId, false);
        }

        /// <summary>
        /// The branch is chosen by CurrentShop's store type, while the lookup uses the shop
        /// argument. CB stores return "CN" without a remote call; otherwise the country code comes
        /// from LoginAPIV2 shop info, or null if no info is returned.
        /// </summary>
        public string GetShopCountryCode(OnlineShop shop)
        {
            if (CurrentShop.StoreType == JSON.GTA.API.Contract.StoreType.CB)
            {
                return "CN";
            }
            else
            {
                LoginAPIV2 login = new LoginAPIV2();
                var info = login.GetShopInfo(shop);

                return info?.CountryCode;
            }
        }

        /// <summary>
        /// Raises ExportSheet change notification only when a different reference is assigned.
        /// </summary>
        public ObservableCollection<ExcelTemplateInfo> ExportSheet
        {
            get { return _exportSheet; }
            set
            {
                if (_exportSheet != value)
                {
                    _exportSheet = value;
                    OnPropertyChanged("ExportSheet");
                }
            }
        }

        #region Export

        /// <summary>
        /// Nothing is queued if the save dialog is cancelled, and only the first sheet is passed on
        /// to the export.
        /// </summary>
        public void Excel_fresh(ExportSheet[] sheets, ShopeeProductSimply[] orders)
        {
            string saveFile;
            if (MessageBoxHelper.ShowSaveFileDialog("导出数据", "Excel 2007 文件(*.xlsx)|*.xlsx|Excel 2003 文件(*.xls)|*.xls", out saveFile, ""))
            {
                // The arguments after the two flags are sheet, path and products, in the same
                // order as Export_fresh's parameters.
                TaskEngine.AddTask(new GTATask("执行导出产品信息...", (Action<ExportSheet, string, ShopeeProductSimply[], GTATask>)Export_fresh, true, true, sheets[0], saveFile, orders));
            }
        }
        private void Export_fresh(ExportSheet sheet, string saveFile, ShopeeProductSimply[] data, GTATask task)
        {
            List<ShopeeProduct> list = new List<ShopeeProduct>();
            // Products are loaded one by one, and the message counts down the remaining ones. For
            // example, with 3 products it shows 3, then 2, then 1.
            for (int i = 0; i < data.Count(); i++)
            {
                list.Add(QureyLocalProductById(data[i].ProLocalId));
                task.Message = string.Format("正在查询产品数据,还剩余{0}个产品数据....", data.Count() - i);
            }
            // FileMode.Create overwrites an existing file. The workbook is written even when no
            // columns are selected, so the file still appears.
            using (System.IO.FileStream fs = new System.IO.FileStream(saveFile, System.IO.FileMode.Create))
            {
                // The workbook format is chosen from the extension of the chosen path, matching
                // the .xlsx and .xls dialog filters.
                IWorkbook workbook = ExcelUtility.CreateWorkbook(System.IO.Path.GetExtension(saveFile));
                Dictionary<string, int> fieldIdxs = new Dictionary<string, int>();
                if (sheet.SelectedColumns != null && sheet.SelectedColumns.Length > 0)
                {
                    if (task != null)
                    {
                        task.Message = "正在导出产品数据,请稍后....";
                    }
                    // fieldIdxs starts empty and is passed by reference for the sheet's export to
                    // fill.
                    sheet.Export(workbook, list.ToArray(), ref fieldIdxs, GetExcelColumnForProduct, false);
                }

                workbook.Write(fs);
                workbook.Close();
                if (task != null)
                {
                    task.Message = "导出产品信息完成";
                    task.Title = "导出结束";
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the lowercase MD5 hex of the seed, then "/", then CurrentShop's string form. A
        /// null CurrentShop leaves just the seed and "/". The seed is the current time written to
        /// Guid.txt when the file is missing or blank, so the result stays stable across runs while
        /// the file and shop are unchanged.
        /// </summary>
        public string CurrentShopTransform()
        {
            string configPath = System.IO.Path.Combine(AppUtility.ExecPath, "Platforms", "Shopee");

            var configPathFile = GetConfigPath(configPath);
            if (!System.IO.File.Exists(configPathFile))
            {
                string seed = DateTime.Now.ToString();
                System.IO.File.WriteAllText(GetConfigPath(configPath), seed);

                return FormsAuthentication.HashPasswordForStoringInConfigFile(seed + "/" + CurrentShop?.ToString(), "MD5").ToLower();
            }
            else
            {
                string seed = System.IO.File.ReadAllText(GetConfigPath(configPath));
                if (string.IsNullOrWhiteSpace(seed))
                {
                    seed = DateTime.Now.ToString();
                    System.IO.File.WriteAllText(GetConfigPath(configPath), seed);

                    return FormsAuthentication.HashPasswordForStoringInConfigFile(seed + "/" + CurrentShop?.ToString(), "MD5").ToLower();
                }
                else
                {
                    return FormsAuthentication.HashPasswordForStoringInConfigFile(seed + "/" + CurrentShop?.ToString(), "MD5").ToLower();

                }
            }
        }

        /// <summary>
        /// Creates the Data folder if needed on every call, so callers can write the returned file
        /// path without checking the directory first.
        /// </summary>
        public static string GetConfigPath(string configPath)
        {
            string dataPath = System.IO.Path.Combine(configPath, "Data");
            if (!System.IO.Directory.Exists(dataPath))
            {
                System.IO.Directory.CreateDirectory(dataPath);
            }

            return System.IO.Path.Combine(dataPath, "Guid.txt");
        }
    }
}
