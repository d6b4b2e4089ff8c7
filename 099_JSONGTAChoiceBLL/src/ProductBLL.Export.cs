/*
 * Exports selected local products to an Excel workbook file and supplies the per-column value
 * selectors that the export uses. Export_fresh loads each product's full record, may run SKU
 * preparation, and then hands the sheet, the records and FuncAliProduct to the sheet's Export
 * call, which turns each selected ExportColumn into an ExcelColumn. FuncAliProduct maps numeric
 * column ids to selectors built on the string helpers here, which join multi-valued fields with
 * CRLF. The GTATask argument is optional and only receives progress text. Two public methods at
 * the end pass local ids to the product DAL.
 */
namespace JSON.GTA.Choice.BLL
{
    using JSON.GTA.Ali.Entity;
    using JSON.GTA.BasicLibrary;
    using JSON.GTA.Choice.DAL;
    using JSON.GTA.Choice.Entity;
    using JSON.GTA.Entity;
    using JSON.GTA.Excel;
    using JSON.GTA.Tasks;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Controls;

    public partial class ProductBLL : NotifyPropertyBase
    {
        /// <summary>
        /// Builds one sheet from the given products and writes it to saveFile, replacing any
        /// existing file; task may be null, in which case no progress text is set.
        /// </summary>
        private void Export_fresh(ExportSheet sheet, string saveFile, ChoiceProductSimply[] products, GTATask task)
        {
            #region 导出数据
            // 判断是否价格默认导出;
            if ((sheet.Columns.Where(i => i.Id > 310 && i.Id < 410).IsEmptyAndGreaterThanZero()))
            {
                sheet.Columns.FirstOrDefault(o => o.Id == 310).IsSelected = true;
                sheet.Columns.FirstOrDefault(o => o.Id == 310).IsSelected = true;
            }

            // The sheet is named from the current shop value, not from saveFile.
            sheet.SheetName = AppUtility.CurrentShopTransform(this.CurrentShop);

            List<ChoiceProductInfo> funcDatasources = new List<ChoiceProductInfo>();
            // 取出数据源
            foreach (ChoiceProductSimply product in products)
            {
                // Each row is reloaded by ProLocalId, so the export uses the stored record rather
                // than the ChoiceProductSimply summary, and rows keep the order of the products
                // array.
                ChoiceProductInfo choiceProduct = this.QureyLocalProductById(product.ProLocalId);
                funcDatasources.Add(choiceProduct);
                //判断是否需要导出规格数据;
                if (sheet.Columns.Where(i => i.Id > 310 && i.Id < 410).IsEmptyAndGreaterThanZero() && choiceProduct.SkuPriceList.IsEmptyAndGreaterThanZero())
                {
                    this.SkuSpecification(choiceProduct);
                }
            }

            // 创建并写入文件
            using (FileStream fsWrite = new FileStream(saveFile, FileMode.Create))
            {
                // The workbook type is chosen from the file extension of saveFile.
                var workbook = ExcelUtility.CreateWorkbook(Path.GetExtension(saveFile));

                // Handed to Export by ref, so Export can fill it with merge information; it is not
                // read again in this method.
                var mergeRegions = new Dictionary<string, int>();

                // With no selected columns Export is skipped, but the workbook is still written,
                // so the file is created either way.
                if ((sheet.SelectedColumns != null) && (sheet.SelectedColumns.Length != 0))
                {
                    if (task != null)
                    {
                        task.Message = "正在导出产品数据,请稍后....";
                    }
                    // FuncAliProduct is passed as the factory that turns each ExportColumn into an
                    // ExcelColumn; an id it does not handle throws and stops the export before the
                    // workbook is written.
                    sheet.Export(workbook, funcDatasources.ToArray(), ref mergeRegions, FuncAliProduct, false);
                }

                // The workbook is written into the open stream and closed; the using block
                // disposes the stream on the early return as well.
                workbook.Write(fsWrite);
                workbook.Close();
                if (task == null)
                {
                    return;
                }
                task.Message = "导出产品信息完成";
                task.Title = "导出结束";
            }

            #endregion 导出数据
        }

        /// <summary>
        /// 获取商品图片列表的某张图片
        /// </summary>
        /// <param name="productImages">商品图片列表</param>
        /// <param name="count">第count张图片</param>
        public string ImageUrlCount(AliProductImage[] productImages, int count)
        {
            // count is a zero-based index: for three images, count 2 gives the third URL and count
            // 3 gives string.Empty.
            if (productImages.IsEmptyAndGreaterThanZero() && productImages.Length > count)
            {
                // A null entry at that index yields null rather than string.Empty.
                return productImages[count]?.ImageUri;
            }

            return string.Empty;
        }

        /// <summary>
        /// 获取商品图片列表的所有图片
        /// </summary>
        /// <param name="productImages">商品图片列表</param>
        public string ImageUrls(AliProductImage[] productImages)
        {
            // Only entries whose ImageUri is not null or whitespace are collected, so null entries
            // and blank URLs are dropped.
            List<string> productList = new List<string>();
            if (productImages.IsEmptyAndGreaterThanZero())
            {
                foreach (AliProductImage productImage in productImages)
                {
                    if (!string.IsNullOrWhiteSpace(productImage?.ImageUri))
                    {
                        productList.Add(productImage?.ImageUri);
                    }
                }
            }

            if (productList.IsEmptyAndGreaterThanZero())
            {
                // Two usable images "a" and "b" produce "a\r\nb", one URL per line in the cell.
                return string.Join("\r\n", productList);
            }

            return string.Empty;
        }

        /// <summary>
        /// Maps an export column id to an ExcelColumn over ChoiceProductInfo; the single-selector
        /// form gives one value per product, and the two-selector form (ids 310 to 410) reads
        /// SkuPriceList and then one value per SKU item.
        /// </summary>
        private ExcelColumn<ChoiceProductInfo> FuncAliProduct(ExportColumn arg)
        {
            switch (arg.Id)
            {
                case 10:
                    // 产品本地编号
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.ProLocalId);

                case 20:
                    // 商品Id
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.ProductId);

                case 30:
                    // 橱窗图片
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 0));

                case 40:
                    // 商品图片列表
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrls(o.Images));

                case 50:
                    // 商品标题
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.Subject);

                case 60:
                    // 批发:wholesale:|分销:distribution:|spot:现货

                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.ProductType.GetDisplayName());

                    //量起订
                case 70:
                    //量起订必须选择单位
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => JSON.GTA.Ali.BLL.UnitBLL.Instance.Units.FirstOrDefault(u => u.Id == o.UnitID)?.CnName);

                // Maps the boolean PackageType to "是" (yes) or "否" (no).
                case 80:
                    //打包是否销售    1 是;0 否

                    return new ExcelColumn<ChoiceProductInfo>(arg, o => (o.PackageType ? "是" : "否"));

                case 90:
                    // 批量下单加价幅度
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => (o.LotNum));
                //产品属性
                case 100:
                    // Returns null when the SpecialProductType entries are null or fail the check,
                    // otherwise puts each entry on its own line.
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => (o.SpecialProductTypeList?.OfType<SpecialProductType>().IsEmptyAndGreaterThanZero() != true ? null : string.Join("\r\n", o.SpecialProductTypeList?.OfType<SpecialProductType>().ToArray())));

                // Ids 110 to 150 read image indexes 1 to 5, and ids 160 to 210 read indexes 0 to
                // 5, the same slots as ids 30 and 110 to 150.
                case 110:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 1));

                case 120:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 2));

                case 130:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 3));

                case 140:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 4));

                case 150:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 5));

                case 160:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 0));

                case 170:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 1));

                case 180:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 2));

                case 190:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 3));

                case 200:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 4));

                case 210:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => ImageUrlCount(o.Images, 5));

                    // 在线状态
                case 220:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.OnlineState != null ? o.OnlineState.Value.GetDisplayName() : null);

                    //本地状态;
                case 230:
                    // When LocalState is None, a product with a ProductId shows "与网上一致" (matches
                    // online) and one without shows "新增" (new).
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.LocalState != ChoiceLocalState.None ? o.LocalState.GetDisplayName() : (o.ProductId != null ? "与网上一致" : "新增"));

                    //上架时间;
                case 240:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.UpdateTime.ToString());

                    //编辑时间;
                case 250:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.GmtModified != null ? o.GmtModified.ToString() : null);

                    //品牌
                case 260:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.Brand);

                    //产品类目
                case 270:
                    // Looks up the local leaf category by CategoryId; an unknown id gives null
                    // instead of a name.
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => this.ProductCategoryBLL.GetLocalLeafCategoryById(o.CategoryId)?.CnName);

                    //关键属性
                case 280:
                    // PropertyList is written as JSON text in a single cell.
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => (o.PropertyList.ToJsonData()));

                case 290:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.MsrEuName);

                    // 尺码
                case 300:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SizeChartId);

                    // 自定义属性
                case 301:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => CustomPropertyLists(o.CustomPropertyList));

                    // 规格属性信息;

                    // 颜色规格名称
                case 310:
                    // Each SKU item is cast to ChoiceProductSkuPrice, so SkuPriceList must hold
                    // only that type.
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SkuPriceList, (o) => ((ChoiceProductSkuPrice)o).PricePropertsyID);

                    // 规格名称;
                case 320:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SkuPriceList, (o) => ((ChoiceProductSkuPrice)o).PricePropertsy);

                    // 颜色图片
                case 330:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SkuPriceList, (o) => ((ChoiceProductSkuPrice)o).ProductImage);

                    // 产品价格;
                case 340:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SkuPriceList, (o) => ((ChoiceProductSkuPrice)o).SupplyPrice);

                    // 库存数量
                case 350:
                    // Stock is expanded per SKU into one warehouse per line by
                    // SkuWarehouseStocksLists.
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SkuPriceList, (o) => SkuWarehouseStocksLists(((ChoiceProductSkuPrice)o).SkuWarehouseStocks));

                    // 货品代码
                case 360:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SkuPriceList, (o) => ((ChoiceProductSkuPrice)o).SkuCode);

                    // 商品重量;
                case 370:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SkuPriceList, (o) => ((ChoiceProductSkuPrice)o).PackagWeight);

                    // 包装长度;
                case 380:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SkuPriceList, (o) => ((ChoiceProductSkuPrice)o).PackageLength);

                    // 包装宽度;
                case 390:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SkuPriceList, (o) => ((ChoiceProductSkuPrice)o).PackageWidth);

                    // 包装高度;
                case 400:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SkuPriceList, (o) => ((ChoiceProductSkuPrice)o).PackageHeight);

                    // 是否上下架;
                case 410:
                    // IsStatus becomes "是" (yes) when true and "否" (no) when false.
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.SkuPriceList, (o) => ((ChoiceProductSkuPrice)o).IsStatus ? "是" : "否");

                //产品详情
                case 420:
                    // Takes the first detail whose LocaleType is the default locale; if none
                    // exists, WebDetail is null when passed to DisplayDatasConvert.
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => JSON.GTA.Ali.Entity.DeTailLocale.DisplayDatasConvert(o.DetailSourceList.FirstOrDefault(i => i.LocaleType == Locale.默认)?.WebDetail));

                // 三合一图片;
                case 430:
                    // Ids 430 and 440 both return the URL of the first 三合一图片 market image, and ids
                    // 450 and 460 both return the first 有水印图 image; null when no image of that
                    // type exists.
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.MarketImageList.FirstOrDefault(i => i.ImageType == ChoiceMarketImageType.三合一图片)?.Url);

                case 440: // 无水印
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.MarketImageList.FirstOrDefault(i => i.ImageType == ChoiceMarketImageType.三合一图片)?.Url);

                case 450: // 有水印
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.MarketImageList.FirstOrDefault(i => i.ImageType == ChoiceMarketImageType.有水印图)?.Url);

                case 460:
                    return new ExcelColumn<ChoiceProductInfo>(arg, o => o.MarketImageList.FirstOrDefault(i => i.ImageType == ChoiceMarketImageType.有水印图)?.Url);

                default:
                    // Any id not listed above throws, which ends the whole export.
                    throw new Exception("导出异常");
            }
        }

        /// <summary>
        /// SKU仓库信息拼接
        /// </summary>
        /// <param name="skuWarehouseStocks"></param>
        /// <returns></returns>
        private string SkuWarehouseStocksLists(ProductSkuWarehouseStocks[] skuWarehouseStocks)
        {
            // Produces one "WarehouseName:SellableQuantity" line per entry; warehouses A with 5
            // and B with 0 give "A:5\r\nB:0", and input that fails the check gives null.
            if (skuWarehouseStocks.IsEmptyAndGreaterThanZero())
            {
                string[] datas = new string[skuWarehouseStocks.Length];
                for (int i = 0; i < skuWarehouseStocks.Length; i++)
                {
                    datas[i] = skuWarehouseStocks[i].WarehouseName + ":" + skuWarehouseStocks[i].SellableQuantity.ToString();
                }
                if (datas != null)
                {
                    return string.Join("\r\n", datas);
                }
            }
            return null;
        }

        /// <summary>
        /// 自定义属性拼接
        /// </summary>
        /// <param name="customPropertyList"></param>
        /// <returns></returns>
        private string CustomPropertyLists(ReadOnlyCollection<AliProductCustomProperty> customPropertyList)
        {
            // A null or empty list gives null; a property Name "Color" with Value "Red" gives
            // "Color:Red", and several properties are joined one per line.
            if (customPropertyList != null && customPropertyList.Count > 0)
            {
                string[] datas = new string[customPropertyList.Count];
                for (int i = 0; i < customPropertyList.Count; i++)
                {
                    datas[i] = customPropertyList[i].Name + ":" + customPropertyList[i].Value;
                }
                if (datas != null)
                {
                    return string.Join("\r\n", datas);
                }
            }
            return null;
        }

        /// <summary>
        /// 根据商品预设名获取自定义属性列表;
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns></returns>
        public List<string> GetUsedCustomPropertyNameListByLocalIds(int[] localIds)
        {
            // Passes the local ids straight to the product DAL and returns its list unchanged.
            return this._productDAL.GetCustomPropertyNameListByLocalIds(localIds);
        }

        /// <summary>
        /// 查询属性;
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns></returns>
        public List<ReadOnlyCollection<DeTailLocale>> SelecDeTailLocaleNew(params int[] localIds)
        {
            var datas = new List<ReadOnlyCollection<DeTailLocale>>();

            // Each detail record from the DAL becomes one DeTailLocale collection, in the order
            // the DAL returns them.
            foreach (var item in this._productDAL.GetProductDetails(localIds))
            {
                datas.Add(DeTailLocale.CreateInstance(item));
            }

            return datas;
        }
    }
}
