/*
 * Imports an Excel sheet of edits to locally stored Arise products and writes changed titles and
 * SKU values back into local storage. CanImprot accepts only a non-empty .xlsx path. Import first
 * queues itself as a background GTATask; when that task runs, it lets the user map sheet columns
 * through ImportExeclMapping using GetExcelMappingColumn. The table is read twice, as SKU rows and
 * as product rows, and the two arrays are paired by row index to group SKU rows under the product
 * row above them. Each product is then matched to its local copy by ID, and its SKUs to local SKUs
 * by attribute text.
 */
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace JSON.GTA.Arise.DataPacket
{
    internal class UpdateProductExcelDataPacket : ProductDataPacket
    {
        protected override bool CanImprot(string packetFile)
        {
            // A path that is not .xlsx leaves filename empty, so the StreamReader constructor
            // throws and the catch returns false.
            string filename = "";
            if (Path.GetExtension(packetFile) == ".xlsx")
            {
                filename = packetFile;
            }
            try
            {
                using (var fileStream = new StreamReader(filename))
                {
                    // The file is only checked for having any content; it is read as text and not
                    // parsed.
                    var content = fileStream.ReadToEnd();
                    if (!string.IsNullOrEmpty(content))
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        protected override void Export(string savePath, AriseProductSimply[] productList, OnlineShop currentShop, GTATask task)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Holds one sheet row's SKU columns. Every cell is kept as a string and converted only
        /// when copied onto a local SKU.
        /// </summary>
        private class CustomColumn
        {
            public int ID { get; set; }
            public string ProductPropertys { get; set; }
            public string SkuPrice { get; set; }
            public string SkuDiscountPrice { get; set; }
            public string SkuStock { get; set; }
            public string SkuCode { get; set; }
            public string PackagWeight { get; set; }
            public string PackageLength { get; set; }
            public string PackageWidth { get; set; }
            public string PackageHeight { get; set; }
            public string EanCode { get; set; }
        }

        /// <summary>
        /// Holds the product-level view of the same row. SkuPriceList is not filled from the sheet
        /// but built by Import from the rows that follow.
        /// </summary>
        private class CustomColumns
        {
            public int ID { get; set; }
            public string Subject { get; set; }
            public List<CustomColumn> SkuPriceList { get; set; }
        }

        private List<ExcelMappingColumn> GetExcelMappingColumn()
        {
            List<ExcelMappingColumn> excelColumnList = new List<ExcelMappingColumn>();
            // The first argument of each entry is the sheet header text, and the second names the
            // CustomColumn or CustomColumns property it fills. ID is the local id column, which
            // the header marks as not to be edited.
            excelColumnList.Add(new ExcelMappingColumn("本地序号(不可修改)", "ID", null, true));
            excelColumnList.Add(new ExcelMappingColumn("标题", "Subject", null, false, false, false, true));
            excelColumnList.Add(new ExcelMappingColumn("规格属性", "ProductPropertys", null, false, false, false, true));
            excelColumnList.Add(new ExcelMappingColumn("规格属性-零售价", "SkuPrice", null, false, false, false, true));
            excelColumnList.Add(new ExcelMappingColumn("规格属性-日常促销价", "SkuDiscountPrice", null, false, false, false, true));
            excelColumnList.Add(new ExcelMappingColumn("规格属性-库存", "SkuStock", null, false, false, false, true));
            excelColumnList.Add(new ExcelMappingColumn("规格属性-商家编码", "SkuCode", null, false, false, false, true));
            excelColumnList.Add(new ExcelMappingColumn("规格属性-重量(Kg)", "PackagWeight", null, false, false, false, true));
            excelColumnList.Add(new ExcelMappingColumn("规格属性-包装尺寸(长)", "PackageLength", null, false, false, false, true));
            excelColumnList.Add(new ExcelMappingColumn("规格属性-包装尺寸(宽)", "PackageWidth", null, false, false, false, true));
            excelColumnList.Add(new ExcelMappingColumn("规格属性-包装尺寸(高)", "PackageHeight", null, false, false, false, true));
            excelColumnList.Add(new ExcelMappingColumn("规格属性-EanCode", "EanCode", null, false, false, false, true));
            return excelColumnList;
        }

        protected override void Import(string packetFile, OnlineShop currentShop, GTATask task)
        {
            // Without a task, the method wraps itself with the same file and shop as arguments,
            // queues it on TaskEngine and returns. The actual import happens when the queued task
            // calls Import again with a task.
            if (task == null)
            {
                task = new GTATask($"{currentShop.ToString()} - 导入产品", new Action<string, OnlineShop, GTATask>(this.Import), true, true);
                task.AddMethodParas(packetFile);
                task.AddMethodParas(currentShop);
                TaskEngine.AddTask(task);
                return;
            }
            task.Message = "正在读取Excel数据";
            // A null result ends the import silently. This return, like the one above, comes
            // before the try, so the finally block does not run.
            var getExcelTable = ImportExeclMapping.ShowDialog(GetExcelMappingColumn(), "ImportExcelData", packetFile, System.Windows.Visibility.Collapsed, "");
            if (getExcelTable == null)
            {
                return;
            }
            var importExcelBll = new ImportExcelBLL();
            // Both reads take the same table, so skus[i] and products[i] describe the same sheet
            // row.
            var skus = importExcelBll.GetTableSource<CustomColumn>(getExcelTable.Item1, getExcelTable.Item2);
            var products = importExcelBll.GetTableSource<CustomColumns>(getExcelTable.Item1, getExcelTable.Item2);
            IList<AriseProduct> modifyProductList = new List<AriseProduct>();
            try
            {
                // The mapped table's name must be among the names CurrentShopTransform gives for
                // this shop. Otherwise nothing is changed and the task message says only local
                // data can be modified.
                if (AppUtility.CurrentShopTransform(currentShop).Contains(getExcelTable.Item2.TableName.ToString()))
                {
                    // id holds the index of the latest product row; the negative start marks that
                    // none has been seen yet.
                    var id = -5;
                    // Rows with a nonzero ID start a product, and rows with ID 0 add SKUs to it.
                    // For example, IDs 12, 0, 0, 15 give product 12 three SKU rows and product 15
                    // one. An ID 0 row before any product row throws, and the catch shows that as
                    // a message box.
                    for (int i = 0; i < skus.Length; i++)
                    {
                        if (products[i].ID != 0)
                        {
                            id = i;
                            products[i].SkuPriceList = new List<CustomColumn>()
                                {
                                     skus[i]
                                };
                            continue;
                        }
                        if (id < 0)
                        {
                            task.Message = "请检查列对应是否有误，重新对应后导入！!";
                            throw new Exception(task.Message);
                        }
                        if (products[id].SkuPriceList == null)
                        {
                            products[id].SkuPriceList = new List<CustomColumn>();
                        }
                        products[id].SkuPriceList.Add(skus[i]);
                    }
                    // Once grouping is done, the SKU-only rows are dropped, leaving one entry per
                    // product row.
                    products = products.Where(o => o.ID != 0).ToArray();
                    var index = 0;
                    var productBll = ProductBLL.CreateInstance(currentShop);
                    foreach (var product in products)
                    {
                        index++;
                        task.Message = $"正在修改第{index}个产品,总共{products.Count()}个产品";
                        if (product.ID == 0)
                            continue;
                        // A product missing locally is reported in a message box and skipped; the
                        // rest of the sheet still imports.
                        var newProduct = productBll.QureyLocalProductById(product.ID);
                        if (newProduct == null)
                        {
                            MessageBoxHelper.ShowMessage($"本地ID {product.ID} 的产品不存在");
                            task.Message = "修改完成";
                            continue;
                        }
                        // The title is overwritten even when no SKU row matches.
                        newProduct.Subject = product.Subject;
                        if (newProduct.ProductSkuInfos.IsEmptyAndGreaterThanZero()
                            && product.SkuPriceList.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var item in newProduct.ProductSkuInfos)
                            {
                                foreach (var excelItem in product.SkuPriceList)
                                {
                                    // A sheet SKU matches when its attribute cell equals the local
                                    // attributes written as Name:Value pairs joined by newlines,
                                    // such as Color:Red, a newline, then Size:M. The first
                                    // matching row wins, and local SKUs with no matching row keep
                                    // their values.
                                    if (excelItem.ProductPropertys.Equals(string.Join("\n", item.ProductPropertys.Select(y => $"{y.AttrName}:{y.AttrValue}"))))
                                    {
                                        // Most numeric cells fall back to 0 when conversion fails,
                                        // while SkuCode and EanCode are copied as text.
                                        item.SkuPrice = excelItem.SkuPrice.ToDouble(0d);
                                        item.SkuDiscountPrice = excelItem.SkuDiscountPrice.ToDouble();
                                        item.SkuStock = excelItem.SkuStock.ToInt32(0);
                                        item.SkuCode = excelItem.SkuCode;
                                        item.PackagWeight = excelItem.PackagWeight.ToDouble(0d);
                                        item.PackageLength = excelItem.PackageLength.ToDouble(0d);
                                        item.PackageWidth = excelItem.PackageWidth.ToDouble(0d);
                                        item.PackageHeight = excelItem.PackageHeight.ToDouble(0d);
                                        item.EanCode = excelItem.EanCode;
                                        break;
                                    }
                                }
                            }
                            // PointsSku is set when the SKUs carry more than one distinct set of
                            // weight and package dimensions, compared as their concatenated text.
                            // It is never set back to false here.
                            if (newProduct.ProductSkuInfos.DistinctBy(u => u.PackagWeight.ToString() + u.PackageWidth.ToString() + u.PackageLength.ToString() + u.PackageHeight.ToString()).Count() > 1)
                            {
                                newProduct.PointsSku = true;
                            }
                        }
                        // Each product is handed to EnsureLocalLatest as soon as it is edited, not
                        // in one batch at the end.
                        productBll.EnsureLocalLatest(newProduct, true);
                        modifyProductList.Add(newProduct);
                        task.Message = "修改完成";
                    }
                }
                else
                {
                    task.Message = "导入修改失敗，该导入只能修改本地数据";
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
            finally
            {
                // Runs after every outcome inside the try, including a thrown error, so
                // SelectRepeatProducts follows each import attempt that got past the dialog.
                var productBll = ProductBLL.CreateInstance(currentShop);
                productBll.SelectRepeatProducts();
            }
        }
    }
}
