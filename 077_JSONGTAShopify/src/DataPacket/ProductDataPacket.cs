/*
 * Moves Shopify products between the local store and a packed data packet. When Export or Import
 * gets a null task, it only queues a GTATask that points back at itself with the same arguments on
 * TaskEngine, then returns. The engine's later call does the work inside a GUID-named temp folder
 * beside the packet file and deletes that folder in finally. Export writes one xls row per product
 * through DataPacketHelper, copies product and description images, moves long descriptions into
 * text files, writes config.inf and packs the folder. Import unpacks the packet, asks whether to
 * overwrite local products with matching ProductIds, and saves each row through ProductBLL.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
namespace JSON.GTA.Shopify.DataPacket
{
    public class ProductDataPacket : global::JSON.GTA.Shopify.DataPacket.DataPacket
    {
        /// <summary>
        /// Shared helper that defines the sheet layout, copies images and converts descriptions in
        /// both directions.
        /// </summary>
        private DataPacketHelper _dataHelper = new DataPacketHelper();
        /// <summary>
        /// Accepts a packet only if its config.inf parses to the Shopify shop type's number, the value
        /// Export writes; any unpack failure, missing file or non-numeric text yields false.
        /// </summary>
        protected override bool CanImprot(string packetFile)
        {
            // A fresh GUID folder keeps this check from colliding with other unpacks; it is
            // removed in finally whether the check returns or throws.
            var g = Guid.NewGuid().ToString();
            var tempPath = Path.Combine(Path.GetDirectoryName(packetFile), g);
            try
            {
                if (FileUtility.UnpackSpecifiedFiles(packetFile, tempPath, "config.inf"))
                {
                    using (var sw = new StreamReader(Path.Combine(tempPath, "config.inf")))
                    {
                        var str = sw.ReadToEnd();
                        if (!string.IsNullOrEmpty(str))
                        {
                            return Convert.ToInt32(str.Replace(Environment.NewLine, "")) == (int)ShopType.Shopify;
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
                if (Directory.Exists(tempPath))
                {
                    Directory.Delete(tempPath, true);
                }
            }
        }
        protected override void Export(string savePath, ShopifyProductSimply[] productList, OnlineShop currentShop, GTATask task)
        {
            // An empty list is rejected with the same ArgumentNullException as null.
            if (productList == null || productList.Length == 0)
            {
                throw new ArgumentNullException("productList");
            }
            // Queues a task whose action is this same method with savePath, productList and
            // currentShop as parameters; the task itself is not added as a parameter.
            if (task == null)
            {
                task = new GTATask(string.Format("{0} - 导出产品", currentShop), new Action<string, ShopifyProductSimply[], OnlineShop, GTATask>(Export));
                task.AddMethodParas(savePath);
                task.AddMethodParas(productList);
                task.AddMethodParas(currentShop);
                TaskEngine.AddTask(task);
                return;
            }
            var random = Guid.NewGuid().ToString();
            task.Message = "第1/3步，正在获取产品详情……";
            // Full local records are loaded by LocalId, and the loop and the progress total both
            // use this result rather than productList.
            var prdolds = JSON.GTA.Shopify.BLL.ProductBLL.CreateInstance(currentShop).QureyLocalProductById(productList.Select(p => p.LocalId).ToArray());
            var tempPath = Path.Combine(Path.GetDirectoryName(savePath), random);
            // Holds the LocalId being exported so the catch can name it; it stays 0 if the failure
            // happens before the first product.
            int currentProductId = 0;
            try
            {
                var packageFile = Path.GetFileName(savePath);
                var excelFile = Path.Combine(tempPath, "products.xls");
                var imgPath = Path.Combine(tempPath, "img");
                // These folder names must match the paths Import builds after unpacking.
                Directory.CreateDirectory(imgPath);
                var imgDecription = Path.Combine(tempPath, "imgDecription");
                Directory.CreateDirectory(imgDecription);
                var relationPath = Path.Combine(tempPath, "RelationFile");
                Directory.CreateDirectory(relationPath);
                var variationPath = Path.Combine(tempPath, "PropertyList");
                Directory.CreateDirectory(variationPath);
                var wk = new HSSFWorkbook();
                ExcelHelper.InitializeWorkbook(wk);
                var sheet1 = wk.CreateSheet("Sheet1");
                //创建默认表头
                _dataHelper.GenerateHead(sheet1);
                int total = 0;
                int rowIndex = 1;
                // Row 0 holds the header, so product rows start at 1 and rowIndex doubles as both row
                // index and progress counter.
                foreach (var p in prdolds)
                {
                    // Allows the task to be paused between products.
                    task.CheckIsPause();
                    task.Message = string.Format("第2/3步，正在导出第{0}/{1}个产品……", rowIndex, prdolds.Length);
                    currentProductId = p.LocalId;
                    if (!string.IsNullOrWhiteSpace(p.Detail))
                    {
                        // Description images are copied into imgDecription and Detail is
                        // rewritten; each product gets a new mapping dictionary, so nothing is
                        // shared across products.
                        p.Detail = _dataHelper.CopyDescriptionImage(p.Detail, imgDecription, new Dictionary<string, string>());
                        // A Detail of 32700 or more characters is written to a text file in
                        // RelationFile, and the cell holds what GenerateTxt returns; on import,
                        // GetProductDescription is given relationPath to read it back.
                        if (p.Detail.Length >= 32700)
                        {
                            var relationFile = _dataHelper.GenerateTxt(p.Detail, relationPath, currentProductId);
                            p.Detail = relationFile;//txt
                        }
                    }
                    var row = sheet1.CreateRow(rowIndex);
                    //导出产品所有数据  包括变体
                    _dataHelper.InsertValue(p, row, _dataHelper.GenreateProductImages(p.Images, imgPath));
                    rowIndex++;
                    total++;
                }
                // With no rows, no workbook, config.inf or packet is written, although the
                // completion message is still set.
                if (total > 0)
                {
                    task.Message = "第3/3步，正在压缩到数据包……";
                    ExcelHelper.WriteToFile(wk, excelFile);
                    using (var sw = new StreamWriter(Path.Combine(tempPath, "config.inf")))
                    {
                        // Stores the shop type as an integer; CanImprot later accepts only
                        // Shopify's.
                        var value = (byte)(int)currentShop.ShopType;
                        sw.Write((int)value);
                    }
                    // config.inf must exist before packing because CanImprot reads it back from
                    // the packet.
                    FileUtility.PackFiles(savePath, tempPath);
                }
                task.Message = string.Format("已成功导出{0}个产品，数据包保存在：{1}", total, savePath);
            }
            catch (Exception ex)
            {
                // Failures inside the loop are rewrapped with the product's LocalId, keeping the
                // original as the inner exception.
                if (currentProductId > 0)
                {
                    throw new Exception(string.Format("产品序号：{0}导出失败，失败原因：{1}", currentProductId, ex.Message), ex);
                }
                throw ex;
            }
            finally
            {
                // The temp folder is removed after packing as well as after a failure, so only the
                // packet at savePath remains.
                Directory.Delete(tempPath, true);
            }
        }

        protected override void Import(string packetFile, OnlineShop currentShop, GTATask task)
        {

            // A missing packet file returns silently without queuing a task.
            if (File.Exists(packetFile))
            {
                if (task == null)
                {
                    // The packet's file name without extension becomes the task's id.
                    var randomId = Path.GetFileNameWithoutExtension(packetFile);
                    task = new GTATask(currentShop + " - 导入数据包", new Action<string, OnlineShop, GTATask>(Import), randomId);
                    task.AddMethodParas(packetFile);
                    task.AddMethodParas(currentShop);
                    TaskEngine.AddTask(task);
                    return;
                }
                var random = Guid.NewGuid().ToString();
                var tempPath = Path.Combine(Path.GetDirectoryName(packetFile), random);
                try
                {
                    task.Message = "第1/3步，正在解压数据包……";
                    task.CheckIsPause();
                    // Unlike CanImprot, which extracts only config.inf, this extracts the whole
                    // packet.
                    FileUtility.UnpackFiles(packetFile, tempPath);

                    var excelFile = Path.Combine(tempPath, "products.xls");
                    var imgPath = Path.Combine(tempPath, "img");
                    var relationPath = Path.Combine(tempPath, "RelationFile");
                    var variationPath = Path.Combine(tempPath, "PropertyList");
                    task.CheckIsPause();
                    task.Message = "第2/3步，正在读取数据……";
                    var wk = ExcelHelper.ReadTemplateWorkbook(excelFile);

                    using (var table = _dataHelper.GenerateDataFromExcel(wk))
                    {
                        // Maps table row index to the ProductId in column 0 for rows with a
                        // positive id; for example, column 0 values "123", "" and "456" give
                        // {0:123, 2:456}, and row 1 imports without a ProductId.
                        Dictionary<int, long> productIds = new Dictionary<int, long>();
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            long productid;
                            if (table.Rows[i] != null && long.TryParse(table.Rows[i][0].ToString(), out productid) && productid > 0)//如果ProductId不为空则为更新
                            {
                                productIds.Add(i, productid);//产品id
                            }
                        }

                        if (productIds.Count > 0)//如果产品id数量大于0 判断这些id是否有重复的
                        {
                            // Counts local products whose ProductId appears among the packet's
                            // ids.
                            var repeatCount = JSON.GTA.Shopify.BLL.ProductBLL.CreateInstance(currentShop).Datas.CountForThread(
                                p => p.ProductId != null && p.ProductId > 0 && productIds.Values.Contains(p.ProductId.Value));
                            if (repeatCount > 0)
                            {
                                // Yes keeps the ids so matching products are overwritten, No
                                // clears the map so every row is saved without a ProductId, and
                                // Cancel (null) ends the task before any row is saved.
                                var confirm = UserInterfaceFactory.Message.ConfirmYesNoCancel(string.Format("检测到本地存在 <B>{0}</B> 个相同的产品，是否覆盖？", repeatCount));
                                if (confirm != null)
                                {
                                    if (!confirm.Value)
                                    {
                                        productIds.Clear();
                                    }
                                }
                                else
                                {
                                    task.Message = "检测到相同的产品，手动选择中断。";
                                    return;
                                }
                            }
                        }

                        List<ShopifyProduct> products = new List<ShopifyProduct>();//产品列表
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            // The module check runs for every row; if it fails, the method returns
                            // and rows already saved stay saved.
                            if (VerifyHelper.VerifyAli(Modules.ImportProduct, true, true))
                            {
                                task.CheckIsPause();

                                task.Message = string.Format("第3/3步，正在保存第{0}/{1}行数据……", i + 1, table.Rows.Count);
                                var row = table.Rows[i];
                                if (row != null)
                                {
                                    // Rows with a blank column 1 (Subject) are skipped and are not
                                    // counted.
                                    if (row[1].ToString().Trim() != "")
                                    {
                                        var p = new ShopifyProduct();
                                        if (productIds.Count > 0)
                                        {
                                            long productid;
                                            if (productIds.TryGetValue(i, out productid))
                                            {
                                                p.ProductId = productid;
                                            }
                                        }
                                        // Columns 1 to 11 hold Subject, Tags, ProductType, Vendor,
                                        // CollectId, CollectName, image list, spec, variant
                                        // options JSON, variants JSON and description; images are
                                        // resolved against the unpacked img folder.
                                        p.Subject = row[1].ToString();
                                        p.Tags = row[2].ToString();
                                        p.ProductType = row[3].ToString();
                                        p.Vendor = row[4].ToString();
                                        p.CollectId = ConvertExt.ToInt64(row[5]);
                                        p.CollectName = row[6].ToString();
                                        p.Images = ShopifyImage.Create(_dataHelper.GeneratePhotoInfo(row[7].ToString(), imgPath));
                                        if (!String.IsNullOrWhiteSpace(row[8].ToString()))
                                        {
                                            // The single-spec label maps to None, any other
                                            // non-blank text maps to More, and a blank cell leaves
                                            // the default.
                                            if (row[8].ToString() == "单规格")
                                                p.ProudctSpec = ProductSpecStatus.None;
                                            else
                                                p.ProudctSpec = ProductSpecStatus.More;
                                        }

                                        if (!String.IsNullOrWhiteSpace(row[9].ToString()))
                                            p.VariantOptions = JsonConvert.DeserializeObject<ReadOnlyCollection<ShopifyVariantOption>>(row[9].ToString());
                                        if (!String.IsNullOrWhiteSpace(row[10].ToString()))
                                            p.Variants = JsonConvert.DeserializeObject<ReadOnlyCollection<ShopifyVariantInfo>>(row[10].ToString());

                                        if (!string.IsNullOrWhiteSpace(row[11].ToString()))
                                        {
                                            p.Detail = _dataHelper.GetProductDescription(row[11].ToString(), relationPath, currentShop.GetPlatformTempPath());
                                        }

                                        p.LocalStatus = ProductLocalStatus.None;

                                        // Looks up an existing local product with the same
                                        // ProductId; a null ProductId never matches. A match
                                        // passes on its online and local status, otherwise the
                                        // default online status and New are used.
                                        var oldPrd = JSON.GTA.Shopify.BLL.ProductBLL.CreateInstance(currentShop).Datas.Where(n => n.ProductId == p.ProductId && p.ProductId != null).FirstOrDefault();
                                        p.OnlineStatus = oldPrd != null ? oldPrd.OnlineStatus : default(ShopifyProOnlineStatu);
                                        
                                        p.LocalStatus = oldPrd == null ? ProductLocalStatus.New : oldPrd.LocalStatus;
                                        JSON.GTA.Shopify.BLL.ProductBLL.CreateInstance(currentShop).EnsureLocalLatest(p, true, true); //保存产品
                                        products.Add(p);

                                    }

                                }
                            }
                            else
                            {
                                task.Message = "您没有开通该功能，请先购买后在使用。";
                                return;
                            }
                        }


                        // Reports only the rows actually saved, not the total row count.
                        task.Message = string.Format("已成功导入{0}个产品",products.Count);
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // The unpacked folder is removed whether the import finishes, is cancelled or
                    // fails.
                    Directory.Delete(tempPath, true);
                }
            }
        }
    }
}
