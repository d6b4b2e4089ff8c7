using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Excel;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using NPOI.SS.UserModel;

namespace JSON.GTA.Arise.BLL
{
    /// <summary>
    /// The product page's Excel export, the batch SKU stock, the selected products in full and the
    /// shop's video list.
    /// </summary>
    public partial class ProductBLL
    {
        /// <summary>
        /// The saved Excel export templates of the product page.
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

        /// <summary>
        /// Asks for the file and exports the products' selected columns to it in a task.
        /// </summary>
        public void Excel_fresh(ExportSheet sheet, AriseProductSimply[] products)
        {
            string file;
            if (MessageBoxHelper.ShowSaveFileDialog("导出数据", "Excel 2007 文件(*.xlsx)|*.xlsx|Excel 2003 文件(*.xls)|*.xls", out file))
            {
                TaskEngine.AddTask(new GTATask("执行导出产品信息...", new Action<ExportSheet, string, AriseProductSimply[], GTATask>(Export_fresh), true, true, sheet, file, products));
            }
        }

        /// <summary>
        /// Writes the products, read in full, to the workbook; the sheet is named after the shop, which
        /// the Excel import checks. SKU columns give one row a SKU; "规格属性" is the SKU's
        /// "name:value" lines, as the import matches them.
        /// </summary>
        public void Export_fresh(ExportSheet sheet, string saveFile, AriseProductSimply[] products, GTATask task)
        {
            sheet.SheetName = AppUtility.CurrentShopTransform(CurrentShop);
            var datas = products.Select(p => QureyLocalProductById(p.ProLocalId)).Where(p => p != null).ToArray();
            using (var stream = new FileStream(saveFile, FileMode.Create))
            {
                IWorkbook workbook = ExcelUtility.CreateWorkbook(Path.GetExtension(saveFile));
                var pictureMap = new Dictionary<string, int>();
                if (sheet.SelectedColumns != null && sheet.SelectedColumns.Length > 0)
                {
                    if (task != null) task.Message = "正在导出产品数据,请稍后....";
                    sheet.Export(workbook, datas, ref pictureMap, ExportColumnOf);
                }
                workbook.Write(stream);
                workbook.Close();
            }
            if (task != null)
            {
                task.Message = "导出产品信息完成";
                task.Title = "导出结束";
            }
        }

        /// <summary>
        /// The value of each export column of the product page, by its number.
        /// </summary>
        private static ExcelColumn<AriseProduct> ExportColumnOf(ExportColumn column)
        {
            Func<AriseProduct, int, string> image = (p, i) => p.Images != null && p.Images.Length > i ? p.Images[i]?.ImageUri : null;
            Func<AriseProduct, MarketImageType, string> market = (p, t) => p.MarketImageList?.FirstOrDefault(m => m?.ImageType == t)?.Url;
            Func<Func<AriseProductSkuInfo, object>, ExcelColumn<AriseProduct>> sku = value => new ExcelColumn<AriseProduct>(column, p => p.ProductSkuInfos, s => value((AriseProductSkuInfo)s));
            switch (column.Id)
            {
                case 10: return new ExcelColumn<AriseProduct>(column, p => p.ProLocalId.ToString());
                case 11: return new ExcelColumn<AriseProduct>(column, p => p.ProductId?.ToString());
                case 20: return new ExcelColumn<AriseProduct>(column, p => p.Subject);
                case 30: return new ExcelColumn<AriseProduct>(column, p => p.DeliverySelf.GetDisplayName());
                case 40: return new ExcelColumn<AriseProduct>(column, p => p.ProductPropertys == null ? null : string.Join("\n", p.ProductPropertys.Select(a => a.AttrName + ":" + a.AttrValue)));
                case 41: return new ExcelColumn<AriseProduct>(column, p => p.HsCode?.ToString());
                case 42: return new ExcelColumn<AriseProduct>(column, p => p.Brand);
                case 50: return new ExcelColumn<AriseProduct>(column, p => p.CategoryName);
                case 60: return new ExcelColumn<AriseProduct>(column, p => p.Images == null ? null : string.Join(",", p.Images.Where(i => i != null).Select(i => i.ImageUri)));
                case 230: return new ExcelColumn<AriseProduct>(column, p => p.ProductStatus?.GetDisplayName());
                case 240: return new ExcelColumn<AriseProduct>(column, p => p.LocalState.GetDisplayName());
                case 250: return new ExcelColumn<AriseProduct>(column, p => p.UpdateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                case 260: return new ExcelColumn<AriseProduct>(column, p => p.GmtModified?.ToString("yyyy-MM-dd HH:mm:ss"));
                case 270: return new ExcelColumn<AriseProduct>(column, p => PlainText(p.Details?.FirstOrDefault(d => d.Locale == LocaleType.en_US)?.WebDetail));
                case 280: return new ExcelColumn<AriseProduct>(column, p => p.Details?.FirstOrDefault()?.WebDetail);
                case 289: return sku(s => s.ProductPropertys == null ? null : string.Join("\n", s.ProductPropertys.Select(y => y.AttrName + ":" + y.AttrValue)));
                case 290: return sku(s => s.SkuImages == null ? null : string.Join(",", s.SkuImages.Where(i => i != null).Select(i => i.ImageUri)));
                case 300: return sku(s => s.SkuPrice.ToString());
                case 310: return sku(s => s.SkuDiscountPrice?.ToString());
                case 320: return sku(s => s.SkuStock.ToString());
                case 330: return sku(s => s.SkuCode);
                case 340: return sku(s => s.PackagWeight.ToString());
                case 350: return sku(s => s.PackageLength.ToString());
                case 360: return sku(s => s.PackageWidth.ToString());
                case 370: return sku(s => s.PackageHeight.ToString());
                case 380: return sku(s => s.EanCode);
                case 390: return sku(s => s.Status.GetDisplayName());
                case 500:
                case 510: return new ExcelColumn<AriseProduct>(column, p => market(p, MarketImageType.square));
                case 520:
                case 530: return new ExcelColumn<AriseProduct>(column, p => market(p, MarketImageType.rectangular));
                default:
                    // 主图1-8 (70-140) and their links (150-220).
                    if (column.Id >= 70 && column.Id <= 220)
                    {
                        int index = ((column.Id - 70) / 10) % 8;
                        return new ExcelColumn<AriseProduct>(column, p => image(p, index));
                    }
                    throw new ArgumentOutOfRangeException("Id");
            }
        }

        private static string PlainText(string html)
        {
            return html == null ? null : System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(html, "<[^>]*>", " ")).Trim();
        }

        /// <summary>
        /// The selected local products in full, in the order of their ids; ids no longer stored are left out.
        /// </summary>
        public AriseProduct[] GetSelectedItemsForDatail(int[] localIds)
        {
            return localIds.Select(QureyLocalProductById).Where(p => p != null).ToArray();
        }

        /// <summary>
        /// Keeps the videos of the shop's products in the shop's video list.
        /// </summary>
        public void SanycVideo()
        {
            new VideoBLL(CurrentShop).SanycVideo(_productDAL.GetVideoList(), CurrentShop.ShopId);
        }

        /// <summary>
        /// The SKU stock rows of the given marketplace products, read from the marketplace; without ids,
        /// those of the template's ids, else the local products in the template's status.
        /// </summary>
        public List<AriseProductSkuOption> GetProductSkuOptions(BackgroundWorker worker, long[] productIds, InventoryTemplateData template)
        {
            var ids = productIds;
            if (ids == null && template != null && !string.IsNullOrWhiteSpace(template.ProductIds))
            {
                ids = template.ProductIds.Split(new[] { ',', '，', '\n', '\r', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => ConvertExt.ToInt64(s.Trim(), 0L)).Where(i => i > 0).ToArray();
            }
            if (ids == null)
            {
                ids = Datas.WhereForThread(p => p.ProductId.HasValue && (template == null || p.ProductStatus == template.ProductOnlineStatus)).Select(p => p.ProductId.Value).ToArray();
            }
            var options = new List<AriseProductSkuOption>();
            for (int i = 0; i < ids.Length; i++)
            {
                if (worker != null && worker.CancellationPending) break;
                try
                {
                    var product = _productAPI.GetProductInfo(ids[i]);
                    foreach (var sku in product.ProductSkuInfos ?? new ReadOnlyCollection<AriseProductSkuInfo>(new AriseProductSkuInfo[0]))
                    {
                        options.Add(new AriseProductSkuOption(sku.SkuId, ids[i], product.Subject, product.Images?.FirstOrDefault()?.ImageUri, product.CategoryId,
                            sku.ProductPropertys?.ToArray(), sku.SkuPrice, sku.SkuDiscountPrice, sku.SkuCode, sku.SkuStock));
                    }
                }
                catch (Exception)
                {
                    // A product that cannot be read is left out; the window lists the ids that have no rows.
                }
                worker?.ReportProgress((i + 1) * 100 / ids.Length);
            }
            return options;
        }

        /// <summary>
        /// Sets the stock of the product's SKUs on the marketplace.
        /// </summary>
        public void EditSKUStocks(long productId, AriseProductSkuOption[] skus)
        {
            _productAPI.SetStock(productId, skus.ToDictionary(s => s.SkuId, s => s.TargetIpmSkuStock));
        }
    }
}
