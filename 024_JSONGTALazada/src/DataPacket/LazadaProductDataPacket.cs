/*
 * Exports local Lazada products to a packet file and imports them back. Export and Import each
 * work in two passes: called without a task, they queue a GTATask that wraps the same method, and
 * called with a task, they do the work in a GUID-named temporary folder beside the packet, which
 * their finally block deletes. Export writes one spreadsheet row per product into products.xls,
 * along with image files, overflow text files and a config.inf that holds the shop type, then
 * packs the folder. Import unpacks the packet, reads the sheet back column by column and saves
 * each product. CanImprot checks config.inf and sets the category helper that IsNoAttribute uses
 * during import.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Lazada.Entity;
using System.Data;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Tasks;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.BLL;
using JSON.GTA.API.Contract;
using Newtonsoft.Json;
using System.IO;

namespace JSON.GTA.Lazada.DataPacket
{
    class LazadaProductDataPacket : ProductDataPacket
    {
        /// <summary>
        /// Shared helper that builds and parses the spreadsheet header, the description text and
        /// the SKU price text in both directions.
        /// </summary>
        private DataPacketHelper _dataHelper = new DataPacketHelper();

        /// <summary>
        /// Sets m_categoryBLL for the current shop before validating, so a later import can look up
        /// category attributes in IsNoAttribute; it returns true only for packets whose config.inf
        /// reads 10.
        /// </summary>
        protected override bool CanImprot(string packetFile)
        {
            m_categoryBLL = ProductCategoryBLL.CreateInstance(AppContext.CurrentShop);
            return ValidatePacketIsProductPacket(packetFile);
        }

        /// <summary>
        /// 验证数据包是否产品包
        /// 通过判断config.inf的值是否为10
        /// </summary>
        /// <param name="packetFile"></param>
        /// <returns></returns>
        private bool ValidatePacketIsProductPacket(string packetFile)
        {
            // Only config.inf is extracted, into a fresh GUID-named folder beside the packet, so
            // the extraction never lands in an existing folder.
            string unpackPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(packetFile), Guid.NewGuid().ToString());
            try
            {
                if (JSON.GTA.Utilities.FileUtility.UnpackSpecifiedFiles(packetFile, unpackPath, "config.inf"))
                {
                    using (StreamReader reader = new StreamReader(Path.Combine(unpackPath, "config.inf")))
                    {
                        string configValue = reader.ReadToEnd();
                        if (!string.IsNullOrEmpty(configValue))
                        {
                            // Environment.NewLine is stripped before parsing, so a value of 10
                            // followed by a line break still counts. Text that is not a number
                            // makes Convert.ToInt32 throw, and the catch turns that into false.
                            return (Convert.ToInt32(configValue.Replace(Environment.NewLine, "")) == 10);
                        }
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                // This runs even on early returns. The folder is deleted only if unpacking
                // created it.
                if (Directory.Exists(unpackPath))
                {
                    Directory.Delete(unpackPath, true);
                }
            }
        }
        /// <summary>
        /// Assigned only in CanImprot. IsNoAttribute reads it inside a try, so if CanImprot has not
        /// run, the lookup fails and IsNoAttribute returns false.
        /// </summary>
        private ProductCategoryBLL m_categoryBLL;
        protected override void Export(string savePath, LazadaProductSimply[] productList, OnlineShop currentShop, GTATask task)
        {
            // A null or empty list is rejected before any task is queued.
            if (productList == null || productList.Length == 0)
            {
                throw new ArgumentNullException("productList");
            }
            // Without a task, this only queues a GTATask whose delegate is this same method, with
            // savePath, productList and currentShop as its arguments; the export itself happens in
            // the else branch once a task is supplied.
            if (task == null)
            {
                task = new GTATask(String.Format("{0} - 导出产品", currentShop), new Action<string, LazadaProductSimply[], OnlineShop, GTATask>(Export), true, true);
                task.AddMethodParas(savePath);
                task.AddMethodParas(productList);
                task.AddMethodParas(currentShop);
                TaskEngine.AddTask(task);
            }
            else
            {
                string filenameNoExt = Guid.NewGuid().ToString();
                task.Message = "第1/3步，正在获取产品详情……";
                List<LazadaProduct> products = new List<LazadaProduct>();
                // Each local id is reloaded through ResetProduct, so the export works from full
                // product details rather than the simple list items, and keeps the order given.
                int[] ids = productList.Select(p => p.ProLocalId).ToArray();
                foreach (int id in ids)
                {
                    var product = ProductBLL.CreateInstance(currentShop).ResetProduct(id);
                    products.Add(product);
                }
                bool isLimit = false;
                // Working folder named by a fresh GUID beside the target file; it receives
                // products.xls, img and RelationFile, is packed into savePath and is removed in
                // finally.
                string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(savePath), filenameNoExt);
                // Holds the product being exported so the catch can name it; it stays 0 if the
                // failure happens before the first product.
                int productLocalId = 0;
                try
                {
                    string fileName = Path.GetFileName(savePath);
                    //目录
                    string excelPath = System.IO.Path.Combine(path, "products.xls");
                    string imgPath = System.IO.Path.Combine(path, "img");
                    string fileszPath = System.IO.Path.Combine(path, "RelationFile");
                    System.IO.Directory.CreateDirectory(imgPath);
                    NPOI.HSSF.UserModel.HSSFWorkbook hssfworkbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                    NPOI.SS.UserModel.ISheet sheet;
                    JSON.GTA.Utilities.ExcelHelper.InitializeWorkbook(hssfworkbook);
                    sheet = hssfworkbook.CreateSheet("Sheet");
                    // Row 0 holds the header, which is why data rows start at i = 1.
                    _dataHelper.GenerateHead(sheet);
                    int success = 0;
                    int i = 1;
                    foreach (var v in products)
                    {
                        // Permission is checked before every product. A failure sets isLimit and
                        // stops the loop, but products already written are still packed below.
                        if (VerifyHelper.VerifyAli(Modules.CommodityDataPacket, true, true))
                        {
                            //判断是否关闭
                            task.CheckIsPause();
                            task.Message = string.Format("第2/3步，正在导出第{0}/{1}个产品……", i, products.Count());
                            productLocalId = v.LocalId;
                            string skuPrice = _dataHelper.GenreatePriceValue(v, imgPath);
                            // Excel limits a cell to 32,767 characters, so text longer than 32700
                            // is moved into a file under RelationFile and the cell keeps what
                            // GenerateTxt returns. For example, a 40,000-character SKU price text
                            // goes to a file, while text of exactly 32,700 characters stays in the
                            // cell.
                            if (skuPrice.Length > 32700)
                            {
                                skuPrice = _dataHelper.GenerateTxt(skuPrice, fileszPath, productLocalId);
                            }

                            string description = _dataHelper.GenreateDescription(v.Description, imgPath);
                            if (!string.IsNullOrWhiteSpace(description) && description.Length > 32700)
                            {
                                description = _dataHelper.GenerateTxt(description, fileszPath, productLocalId);
                            }

                            string shortDesc = _dataHelper.GenreateDescription(v.ShortDescription, imgPath);
                            if (!string.IsNullOrWhiteSpace(shortDesc) && shortDesc.Length > 32700)
                            {
                                shortDesc = _dataHelper.GenerateTxt(shortDesc, fileszPath, productLocalId);
                            }
                            // i and success rise together, so the nth exported product lands on
                            // row n, just below the header.
                            var row = sheet.CreateRow(i);
                            _dataHelper.InsertValue(v, row, skuPrice, description, shortDesc);

                            i++;
                            success++;
                        }
                        else
                        {
                            //没权限
                            isLimit = true;
                            break;
                        }
                    }

                    // Nothing is written to savePath when no product was exported, for example
                    // when the permission check fails on the first product.
                    if (success > 0)
                    {

                        task.Message = "第3/3步，正在压缩到数据包……";
                        JSON.GTA.Utilities.ExcelHelper.WriteToFile(hssfworkbook, excelPath);
                        using (StreamWriter writer = new StreamWriter(Path.Combine(path, "config.inf")))
                        {
                            // The shop type is cast to byte, which keeps only its low eight bits,
                            // and is written as a number. ValidatePacketIsProductPacket accepts
                            // only 10, so a packet can be imported only when that value is 10.
                            byte packetType = (byte)currentShop.ShopType;
                            writer.Write((int)packetType);
                        }
                        JSON.GTA.Utilities.FileUtility.PackFiles(savePath, path);
                    }
                    // The messages separate three cases: permission lost partway through, with a
                    // partial count; permission missing from the start; and a complete export.
                    if (isLimit)
                    {
                        if (success > 0)
                        {
                            task.Message = string.Format("因功能过期,仅导出{0}个产品，数据包保存在：{1}", success, savePath);
                        }
                        else
                        {
                            task.Message = "您没有开通该功能，请先购买后在使用。";
                        }
                    }
                    else
                    {
                        task.Message = string.Format("已成功导出{0}个产品，数据包保存在：{1}", success, savePath);
                    }

                }
                catch (Exception ex)
                {
                    // A failure after the loop reached a product is rethrown with that product's
                    // local id, keeping the original exception as the inner exception.
                    if (productLocalId > 0)
                    {
                        throw new Exception(string.Format("产品序号：{0}导出失败，失败原因：{1}", productLocalId, ex.Message), ex);
                    }
                    else
                    {
                        throw ex;
                    }
                }
                finally
                {
                    // The working folder is removed whether the export succeeded or threw.
                    Directory.Delete(path, true);
                }
            }
        }

        /// <summary>
        /// Import follows the same two-pass pattern as Export. A packet path that does not exist is
        /// ignored, with no task and no message.
        /// </summary>
        protected override void Import(string packetFile, OnlineShop currentShop, GTATask task)
        {
            if (File.Exists(packetFile))
            {
                if (task == null)
                {
                    string fileNameNoExt = Path.GetFileNameWithoutExtension(packetFile);

                    // The task also receives the packet's file name without its extension; the
                    // queued call then takes the else branch.
                    task = new GTATask(currentShop.ToString() + " - 导入数据包"
                    , new Action<string, OnlineShop, GTATask>(Import), fileNameNoExt, true, true);
                    task.AddMethodParas(packetFile);
                    task.AddMethodParas(currentShop);
                    TaskEngine.AddTask(task);

                }
                else
                {
                    string fileNameNoExt = Guid.NewGuid().ToString();
                    string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(packetFile), fileNameNoExt);
                    try
                    {
                        task.Message = "第1/3步，正在解压数据包……";
                        task.CheckIsPause();
                        // The whole packet is unpacked into a GUID-named folder beside it, and
                        // products.xls, img and RelationFile are read from there.
                        JSON.GTA.Utilities.FileUtility.UnpackFiles(packetFile, path);
                        string excelPath = System.IO.Path.Combine(path, "products.xls");
                        string imgPath = System.IO.Path.Combine(path, "img");
                        string filesPath = System.IO.Path.Combine(path, "RelationFile");
                        task.CheckIsPause();
                        task.Message = "第2/3步，正在读取数据……";
                        NPOI.HSSF.UserModel.HSSFWorkbook workbook = JSON.GTA.Utilities.ExcelHelper.ReadTemplateWorkbook(excelPath);
                        using (var table = _dataHelper.GenerateDataFromExcel(workbook))
                        {
                            bool isFirstImport = true;
                            // Maps each row index to the positive product id found in column 0,
                            // leaving out rows whose id is empty or not a number. For example,
                            // rows 0 and 2 holding 123 and 456 give {0:123, 2:456}.
                            Dictionary<int, long> productIds = new Dictionary<int, long>();
                            //产品Id大于0的记录
                            for (int k = 0; k < table.Rows.Count; k++)
                            {
                                long pId = 0;
                                if (table.Rows[k] != null && long.TryParse(table.Rows[k][0].ToString(), out pId) && pId > 0)
                                {
                                    productIds.Add(k, pId);
                                }
                            }
                            if (productIds.Count > 0)
                            {
                                //是否有相同的产品Id
                                int count = ProductBLL.CreateInstance(currentShop).Datas.CountForThread(p => p.ProductId > 0 && productIds.Values.Contains(p.ProductId.Value));
                                if (count > 0)
                                {
                                    //询问覆盖还是新增
                                    bool? v = UserInterfaceFactory.Message.ConfirmYesNoCancel(string.Format("检测到本地存在 <B>{0}</B> 个相同的产品，是否覆盖？", count));
                                    if (v == true)
                                    {

                                    }
                                    else if (v == false)
                                    {
                                        //新增则重新绑定产品Id
                                        productIds.Clear();
                                    }
                                    else
                                    {
                                        task.Message = "检测到相同的产品，手动选择中断。";
                                        return;
                                    }
                                }
                                else
                                {
                                    // When the packet has ids but none match a local product,
                                    // isFirstImport becomes false and rows are saved without the
                                    // packet's ids; ids are reused only after a Yes.
                                    isFirstImport = false;
                                }
                            }

                            List<LazadaProduct> products = new List<LazadaProduct>();
                            for (int k = 0; k < table.Rows.Count; k++)
                            {
                                // Permission is rechecked for each row, and losing it stops the
                                // import after the rows already processed.
                                if (VerifyHelper.VerifyAli(Modules.CommodityDataPacket, true, true))
                                {
                                    //判断是否关闭
                                    task.CheckIsPause();
                                    task.Message = string.Format("第3/3步，正在保存第{0}/{1}行数据……", k + 1, table.Rows.Count);
                                    DataRow row = table.Rows[k];
                                    try
                                    {
                                        if (row != null)
                                        {
                                            LazadaProduct product = new LazadaProduct();
                                            long pId;
                                            if (isFirstImport && productIds.Count > 0 && productIds.TryGetValue(k, out pId))
                                            {
                                                product.ProductId = pId;
                                            }

                                            // Columns are read by position: 1 subject, 2 category,
                                            // 3 brand, 4 model, 5 weight, 6 dimensions, 7 video, 8
                                            // ventures, 9 package content, 10 and 11 descriptions,
                                            // 12 attributes as JSON, 13 SKU prices, 14 auto stock,
                                            // 15 images.
                                            product.Subject = row[1].ToString();
                                            product.CategoryId = row[2].ToInt64(0L);
                                            product.Brand = row[3].ToString();
                                            product.Model = row[4].ToString();
                                            product.PackageWeight = row[5].ToDouble(0d);

                                            // Dimensions are read from text such as 30*20*10,
                                            // giving length 30, width 20 and height 10. If several
                                            // matches appear, the last one wins; with none, the
                                            // three fields keep their defaults.
                                            var matches = System.Text.RegularExpressions.Regex.Matches(row[6].ToString(), @"([0-9]+)\*([0-9]+)\*([0-9]+)");
                                            foreach (System.Text.RegularExpressions.Match m in matches)
                                            {
                                                product.PackageLength = Convert.ToInt32(m.Groups[1].Value);
                                                product.PackageWidth = Convert.ToInt32(m.Groups[2].Value);
                                                product.PackageHeight = Convert.ToInt32(m.Groups[3].Value);
                                            }
                                            product.VideoUrl = row[7].ToString();

                                            if (!string.IsNullOrWhiteSpace(row[8].ToString()))
                                            {
                                                // Ventures is a comma-separated list, and each part
                                                // goes through ToEmun with LazadaSiteTypes.MY as the
                                                // second argument; an empty cell leaves Ventures
                                                // unset.
                                                product.Ventures = row[8].ToString().Split(',').Select(o => o.ToEmun(LazadaSiteTypes.MY));
                                            }
                                            product.PackageContent = row[9].ToString();
                                            // Descriptions are rebuilt with image references
                                            // resolved against the unpacked img folder. SKU prices
                                            // also read RelationFile, where the export moved text
                                            // longer than 32700 characters.
                                            product.Description = _dataHelper.AnalysisDescription(row[10].ToString(), imgPath);
                                            product.ShortDescription = _dataHelper.AnalysisDescription(row[11].ToString(), imgPath);
                                            product.LazadaAttributes = JsonConvert.DeserializeObject<LazadaAttribute[]>(row[12].ToString());
                                            product.SkuPrices = _dataHelper.AnalysisPriceValue(row[13].ToString(), filesPath, imgPath);
                                            // When IsNoAttribute returns true for the category and
                                            // the SKU list passes IsEmptyAndGreaterThanZero, only
                                            // the first SKU price is kept.
                                            if (IsNoAttribute(product.CategoryId) && product.SkuPrices.IsEmptyAndGreaterThanZero())
                                            {
                                                product.SkuPrices = new ReadOnlyCollection<LazadaSkuPrice>(product.SkuPrices.Take(1).ToList());
                                            }
                                            product.AutoAllocateStock = row[14].ToBoolean(false);
                                            if (row[15] != null && !string.IsNullOrWhiteSpace(row[15].ToString()))
                                            {
                                                try
                                                {
                                                    // Failures while creating images are swallowed, so
                                                    // the product is still saved, just without images.
                                                    product.Images = LazadaProImage.Create(row[15].ToString().Split(','));
                                                }
                                                catch
                                                {
                                                    //本地图片不存在
                                                }
                                            }

                                            // A SaveProductImagesErrorException thrown for this
                                            // row skips it without counting it, while any other
                                            // exception ends the import through the outer finally.
                                            ProductBLL.CreateInstance(currentShop).EnsureLocalLatest(product, true, false);
                                            products.Add(product);
                                        }
                                    }
                                    catch (SaveProductImagesErrorException)
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    task.Message = "您没有开通该功能，请先购买后在使用。";
                                    return;
                                }
                            }

                            // Runs once after all rows. The reported count covers only rows that
                            // reached products.Add, so skipped and null rows are left out.
                            ProductBLL.CreateInstance(currentShop).SelectRepeatProducts();
                            task.Message = string.Format("已成功导入{0}个产品", products.Count);
                        }
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        // The unpacked folder is removed whether the import finished, was
                        // cancelled or threw.
                        Directory.Delete(path, true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for category 0 without any lookup. Otherwise it collects the category's
        /// ProductAttrNameForSku attributes, except the one named tax_class, and returns false when
        /// the lookup throws or when that list passes IsEmptyAndGreaterThanZero, and true
        /// otherwise.
        /// </summary>
        private bool IsNoAttribute(long categoryId)
        {
            if (categoryId != 0)
            {
                List<ProductAttrNameForSku> List = new List<ProductAttrNameForSku>();
                try
                {
                    ProductAttr[] attrs = m_categoryBLL.GetAttrs(categoryId);
                    // A null attribute array is treated as empty.
                    if (attrs == null) attrs = new ProductAttr[0];
                    foreach (var attr in attrs)
                    {
                        if (attr is ProductAttrNameForSku && attr.Name != "tax_class")
                        {
                            ProductAttrNameForSku SKUAttr = attr as ProductAttrNameForSku;
                            List.Add(SKUAttr);
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                if (List.IsEmptyAndGreaterThanZero())
                {
                    return false;
                }
            }
            return true;
        }
    }
}
