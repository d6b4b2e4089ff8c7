/*
 * Changes products already stored locally from an Excel sheet. Import first queues itself as a
 * GTATask. The queued run lets the user map the sheet's columns to the seven fields of
 * GetExcelMappingColumn and turns the rows into CustomColumns objects. For each row of this shop,
 * it overwrites the title, SKU, price, stock and weight of the local product with that id, then
 * saves it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Shopee.DataPacket
{
    /// <summary>
    /// Updates products already stored locally from the product sheet the Excel export writes
    /// (local id and shop columns); it exports nothing itself.
    /// </summary>
    internal class UpdateProductExcelDataPacket : ProductDataPacket
    {
        protected override bool CanImprot(string packetFile)
        {
            // The extension is lowered first, so ".XLS" passes as well as ".xls".
            string extension = Path.GetExtension(packetFile).ToLower();
            return (extension == ".xlsx" || extension == ".xls") && File.Exists(packetFile);
        }

        protected override void Export(string savePath, ShopeeProductSimply[] productList, OnlineShop currentShop, GTATask task)
        {
            throw new NotImplementedException();
        }

        private class CustomColumns
        {
            /// <summary>
            /// These property names match the field names given in GetExcelMappingColumn.
            /// </summary>
            public int ID { get; set; }
            public string CurrentShop { get; set; }
            public string Subject { get; set; }
            public string Sku { get; set; }
            public string Price { get; set; }
            public string Stock { get; set; }
            public string Weight { get; set; }
        }

        private List<ExcelMappingColumn> GetExcelMappingColumn()
        {
            return new List<ExcelMappingColumn>
            {
                new ExcelMappingColumn("本地序号(不可修改)", "ID", null, true),
                new ExcelMappingColumn("当前店铺(不可修改)", "CurrentShop", null, true),
                new ExcelMappingColumn("标题", "Subject", null, false, false, false, true),
                new ExcelMappingColumn("主商品货号", "Sku", null, false, false, false, true),
                new ExcelMappingColumn("价格", "Price", null, false, false, false, true),
                new ExcelMappingColumn("数量", "Stock", null, false, false, false, true),
                new ExcelMappingColumn("重量", "Weight", null, false, false, false, true),
            };
        }

        protected override void Import(string packetFile, OnlineShop currentShop, GTATask task)
        {
            if (task == null)
            {
                task = new GTATask($"{currentShop} - 导入产品", new Action<string, OnlineShop, GTATask>(this.Import), true, true);
                task.AddMethodParas(packetFile);
                task.AddMethodParas(currentShop);
                TaskEngine.AddTask(task);
                return;
            }
            task.Message = "正在读取Excel数据";
            var excelTable = ImportExeclMapping.ShowDialog(GetExcelMappingColumn(), "ImportExcelData", packetFile, System.Windows.Visibility.Collapsed, "");
            // A null result ends the import before any product is touched.
            if (excelTable == null)
                return;
            // Rows whose ID is 0 are dropped here, so they are neither counted nor reported.
            var rows = new ImportExcelBLL().GetTableSource<CustomColumns>(excelTable.Item1, excelTable.Item2).Where(o => o.ID != 0).ToArray();
            var productBll = ProductBLL.CreateInstance(currentShop);
            string shopMark = productBll.CurrentShopTransform();
            int index = 0;
            try
            {
                foreach (var row in rows)
                {
                    // index counts every row, skipped ones included, so the progress text matches
                    // the row's place in rows.
                    index++;
                    task.Message = $"正在修改第{index}个产品,总共{rows.Length}个产品";
                    // The shop column holds the exporting shop's mark, so a sheet from another
                    // shop changes nothing here.
                    if (row.CurrentShop != shopMark)
                    {
                        task.Message = "导入修改失敗，该导入只能修改本地数据";
                        continue;
                    }
                    // A missing id shows one message box for that row, and the remaining rows go
                    // on.
                    var product = productBll.QureyLocalProductById(row.ID);
                    if (product == null)
                    {
                        MessageBoxHelper.ShowMessage($"本地ID {row.ID} 的产品不存在");
                        continue;
                    }
                    // Each field is overwritten whatever the cell holds: a blank title or SKU is
                    // written as it is, and price, stock and weight go through conversions given 0
                    // as their default.
                    product.Subject = row.Subject;
                    product.Sku = row.Sku;
                    product.Price = row.Price.ToDouble(0d);
                    product.Stock = row.Stock.ToInt32(0);
                    product.Weight = row.Weight.ToDouble(0d);
                    // Rows are saved one by one, so rows before a failure stay changed.
                    productBll.EnsureLocalLatest(product, true);
                }
                // This replaces any mismatch message set inside the loop, so only this text
                // remains.
                task.Message = "修改完成";
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining rows and only shows its message; the task
                // itself does not fail.
                MessageBoxHelper.ShowMessage(ex.Message);
            }
            finally
            {
                // This runs whether the loop finished or stopped on an exception.
                productBll.SelectRepeatProducts();
            }
        }
    }
}
