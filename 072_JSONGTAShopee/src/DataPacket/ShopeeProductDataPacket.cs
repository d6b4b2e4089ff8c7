/*
 * Writes and reads zipped product packets for Shopee shops. When Export or Import is called with
 * no task, it only queues itself as a GTATask with the same arguments. The queued run works in a
 * temporary folder beside the packet, named by a new GUID, and deletes that folder afterwards.
 * Export writes one sheet row per product, plus its images and config.inf, then packs the folder.
 * CanImprot accepts a packet only if its config.inf names the Shopee shop type, and Import turns
 * each row into a new product stored locally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Tasks;
using Newtonsoft.Json;

namespace JSON.GTA.Shopee.DataPacket
{
    /// <summary>
    /// The product packet: products.xls in DataPacketHelper's column order, the images under img and
    /// config.inf holding the shop type.
    /// </summary>
    class ShopeeProductDataPacket : ProductDataPacket
    {
        /// <summary>
        /// Export and Import share this one helper, so the sheet's header, rows and image handling
        /// follow the same column layout in both directions.
        /// </summary>
        private DataPacketHelper _dataHelper = new DataPacketHelper();

        protected override bool CanImprot(string packetFile)
        {
            // Only config.inf is unpacked, into a throwaway folder, so checking a packet does not
            // extract its sheet and images.
            string unpackPath = Path.Combine(Path.GetDirectoryName(packetFile), Guid.NewGuid().ToString());
            try
            {
                if (JSON.GTA.Utilities.FileUtility.UnpackSpecifiedFiles(packetFile, unpackPath, "config.inf"))
                {
                    using (StreamReader reader = new StreamReader(Path.Combine(unpackPath, "config.inf")))
                    {
                        // The file's text, with line breaks removed, must equal the number Export
                        // writes with (int)(byte)ShopType. An empty file, other text, or any
                        // failure to unpack or parse gives false.
                        string configValue = reader.ReadToEnd();
                        if (!string.IsNullOrEmpty(configValue))
                            return Convert.ToInt32(configValue.Replace(Environment.NewLine, "")) == (byte)JSON.GTA.API.Contract.ShopType.Shopee;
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
                // This runs on every path, including the early return from inside the using block,
                // so the unpacked config.inf never stays behind.
                if (Directory.Exists(unpackPath))
                    Directory.Delete(unpackPath, true);
            }
        }

        protected override void Export(string savePath, ShopeeProductSimply[] productList, OnlineShop currentShop, GTATask task)
        {
            // An empty selection is also refused with ArgumentNullException, so a queued export
            // always has at least one product requested.
            if (productList == null || productList.Length == 0)
                throw new ArgumentNullException("productList");
            if (task == null)
            {
                // With no task, the call only queues a task that calls Export again with the same
                // arguments plus that task, and then returns at once.
                task = new GTATask(string.Format("{0} - 导出产品", currentShop), new Action<string, ShopeeProductSimply[], OnlineShop, GTATask>(Export), true, true);
                task.AddMethodParas(savePath);
                task.AddMethodParas(productList);
                task.AddMethodParas(currentShop);
                TaskEngine.AddTask(task);
                return;
            }
            task.Message = "第1/3步，正在获取产品详情……";
            var bll = ProductBLL.CreateInstance(currentShop);
            // Each selected product is reloaded in full by its local id. Ids for which
            // ResetProduct gives null are left out, so products.Count can be smaller than the
            // selection.
            List<ShopeeProduct> products = productList.Select(p => bll.ResetProduct(p.ProLocalId)).Where(p => p != null).ToList();
            string path = Path.Combine(Path.GetDirectoryName(savePath), Guid.NewGuid().ToString());
            bool isLimit = false;
            int productLocalId = 0;
            try
            {
                string excelPath = Path.Combine(path, "products.xls");
                string imgPath = Path.Combine(path, "img");
                Directory.CreateDirectory(imgPath);
                var workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                JSON.GTA.Utilities.ExcelHelper.InitializeWorkbook(workbook);
                var sheet = workbook.CreateSheet("Sheet");
                _dataHelper.GenerateHead(sheet);
                // success counts the written rows and also picks the next row. Row 0 holds the
                // header, so the first product goes to row 1, the second to row 2.
                int success = 0;
                foreach (var product in products)
                {
                    // This check runs before every product. When it fails, the loop stops, and the
                    // products already written are still packed.
                    if (!VerifyHelper.VerifyAli(Modules.CommodityDataPacket, true, true))
                    {
                        isLimit = true;
                        break;
                    }
                    task.CheckIsPause();
                    task.Message = string.Format("第2/3步，正在导出第{0}/{1}个产品……", success + 1, products.Count);
                    productLocalId = product.ProLocalId;
                    _dataHelper.InsertValue(product, sheet.CreateRow(success + 1), _dataHelper.GenreateProductImages(product.Images, imgPath),
                        _dataHelper.GenreatePriceValue(product, imgPath), imgPath);
                    success++;
                }
                // When no row was written, no packet file is created.
                if (success > 0)
                {
                    task.Message = "第3/3步，正在压缩到数据包……";
                    JSON.GTA.Utilities.ExcelHelper.WriteToFile(workbook, excelPath);
                    // config.inf holds the shop type number that CanImprot compares on import.
                    using (StreamWriter writer = new StreamWriter(Path.Combine(path, "config.inf")))
                        writer.Write((int)(byte)currentShop.ShopType);
                    JSON.GTA.Utilities.FileUtility.PackFiles(savePath, path);
                }
                if (isLimit)
                    task.Message = success > 0 ? string.Format("因功能过期,仅导出{0}个产品，数据包保存在：{1}", success, savePath) : "您没有开通该功能，请先购买后在使用。";
                else
                    task.Message = string.Format("已成功导出{0}个产品，数据包保存在：{1}", success, savePath);
            }
            catch (Exception ex)
            {
                // The failure is rethrown with the local id of the last product started, keeping
                // the original exception as the inner one. Before any product has started, it is
                // rethrown unchanged.
                if (productLocalId > 0)
                    throw new Exception(string.Format("产品序号：{0}导出失败，失败原因：{1}", productLocalId, ex.Message), ex);
                throw;
            }
            finally
            {
                Directory.Delete(path, true);
            }
        }

        protected override void Import(string packetFile, OnlineShop currentShop, GTATask task)
        {
            // A missing packet file ends the import without any message.
            if (!File.Exists(packetFile))
                return;
            if (task == null)
            {
                task = new GTATask(currentShop.ToString() + " - 导入数据包", new Action<string, OnlineShop, GTATask>(Import), Path.GetFileNameWithoutExtension(packetFile), true, true);
                task.AddMethodParas(packetFile);
                task.AddMethodParas(currentShop);
                TaskEngine.AddTask(task);
                return;
            }
            string path = Path.Combine(Path.GetDirectoryName(packetFile), Guid.NewGuid().ToString());
            try
            {
                task.Message = "第1/3步，正在解压数据包……";
                // Unlike CanImprot, this unpacks the whole packet, because image values below are
                // read against the img folder.
                JSON.GTA.Utilities.FileUtility.UnpackFiles(packetFile, path);
                string imgPath = Path.Combine(path, "img");
                task.Message = "第2/3步，正在读取数据……";
                var workbook = JSON.GTA.Utilities.ExcelHelper.ReadTemplateWorkbook(Path.Combine(path, "products.xls"));
                var bll = ProductBLL.CreateInstance(currentShop);
                int imported = 0;
                using (DataTable table = _dataHelper.GenerateDataFromExcel(workbook))
                {
                    // Each row becomes a new ShopeeProduct read by column position, 1 to 20;
                    // column 0 is not read.
                    for (int k = 0; k < table.Rows.Count; k++)
                    {
                        // A failed check stops at this row. Rows already saved stay, and the
                        // finally block still removes the folder, but SelectRepeatProducts is not
                        // reached.
                        if (!VerifyHelper.VerifyAli(Modules.CommodityDataPacket, true, true))
                        {
                            task.Message = "您没有开通该功能，请先购买后在使用。";
                            return;
                        }
                        task.CheckIsPause();
                        task.Message = string.Format("第3/3步，正在保存第{0}/{1}行数据……", k + 1, table.Rows.Count);
                        DataRow row = table.Rows[k];
                        var product = new ShopeeProduct();
                        product.Subject = row[1].ToString();
                        product.Detail = row[2].ToString();
                        product.IsPreorder = row[3].ToBoolean(false);
                        // The image cell is a comma-separated list, and each entry is passed with
                        // imgPath to the helper's Generate.
                        if (!string.IsNullOrWhiteSpace(row[4].ToString()))
                            product.Images = row[4].ToString().Split(',').Select(o => new ShopeeProImage(_dataHelper.Generate(o, imgPath))).ToArray();
                        product.ShipToDays = row[5].ToInt32(0);
                        // Only the exact text 全新 gives NEW; any other value, blank included, gives
                        // USED.
                        product.Condition = row[6].ToString() == "全新" ? ProductConditionType.NEW : ProductConditionType.USED;
                        product.Sku = row[7].ToString();
                        // Example: "Women Clothes(100017)" gives the name "Women Clothes" and the
                        // id 100017. Because the first group is greedy, only the last bracketed
                        // number becomes the id. Text that does not end that way leaves the
                        // category unset.
                        var category = System.Text.RegularExpressions.Regex.Match(row[8].ToString(), @"^(.*)\((\d+)\)$");
                        if (category.Success)
                        {
                            product.CategoryName = category.Groups[1].Value;
                            product.CategoryId = Convert.ToInt64(category.Groups[2].Value);
                        }
                        product.Attributes = JsonConvert.DeserializeObject<ShopeeAttribute[]>(row[9].ToString());
                        product.Price = row[10].ToDouble(0d);
                        product.Stock = row[11].ToInt32(0);
                        product.Wholesales = JsonConvert.DeserializeObject<ShopeeWholesale[]>(row[12].ToString());
                        product.Weight = row[13].ToDouble(0d);
                        // The first three numbers joined by * are length, width and height, so
                        // "30*20*10 cm" gives 30, 20 and 10. Without a match, the package sizes
                        // stay unset.
                        var size = System.Text.RegularExpressions.Regex.Match(row[14].ToString(), @"([0-9.]+)\*([0-9.]+)\*([0-9.]+)");
                        if (size.Success)
                        {
                            product.PackageLength = Convert.ToDouble(size.Groups[1].Value);
                            product.PackageWidth = Convert.ToDouble(size.Groups[2].Value);
                            product.PackageHeight = Convert.ToDouble(size.Groups[3].Value);
                        }
                        product.Logistics = JsonConvert.DeserializeObject<ShopeeLogistics[]>(row[15].ToString());
                        _dataHelper.Analysis(product, row[16].ToString(), imgPath);
                        product.SizeChart = _dataHelper.Generate(row[17].ToString(), imgPath);
                        product.BrandId = row[18].ToInt64(0L);
                        product.BrandName = row[19].ToString();
                        if (!string.IsNullOrWhiteSpace(row[20].ToString()))
                            product.DescriptionInfo = JsonConvert.DeserializeObject<System.Collections.ObjectModel.ReadOnlyCollection<ExtendedDescriptionMode>>(row[20].ToString());
                        // Each product is stored as soon as it is read, so a failure on a later
                        // row leaves the earlier rows saved.
                        bll.EnsureLocalLatest(product, true, false);
                        imported++;
                    }
                }
                bll.SelectRepeatProducts();
                task.Message = string.Format("已成功导入{0}个产品", imported);
            }
            finally
            {
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
            }
        }
    }
}
