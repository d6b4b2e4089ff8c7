/*
 * Imports a sheet of product titles and per-SKU supply price, code, weight and package size onto
 * the current shop's local products. Import shows a column-mapping dialog built from
 * GetExcelMappingColumn and reads the mapped table into both private row classes. It groups SKU
 * rows under product rows by position, then updates each matching local product. CanImprot
 * separately checks a file's extension and contents.
 */
using System.Collections.Generic;
using JSON.GTA.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Ali.BLL;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.DataPacket
{
    public class UpdateProductExcelDataPacket
    {
        /// <summary>
        /// Returns true only for a .xlsx path whose text is non-empty. Any other path leaves str
        /// empty, so the StreamReader constructor throws. The catch turns that, like any read
        /// error, into false.
        /// </summary>
        protected bool CanImprot(string packetFile)
        {
            string str = "";
            if (System.IO.Path.GetExtension(packetFile) == ".xlsx")
            {
                str = packetFile;
            }
            try
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(str))
                {
                    if (!string.IsNullOrEmpty(reader.ReadToEnd()))
                    {
                        return true;
                    }
                    else
                        return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each entry pairs a sheet header with the name of a property on the private row classes.
        /// Only the ID entry uses a different flag set from the rest.
        /// </summary>
        private List<ExcelMappingColumn> GetExcelMappingColumn()
        {

            List<ExcelMappingColumn> ColumnList = new List<ExcelMappingColumn>();
            CustomColumn cc = new CustomColumn();
            CustomColumns ccs = new CustomColumns();

            ColumnList.Add(new ExcelMappingColumn("本地序号(不可修改)", "ID", null, true, false, false, false));
            ColumnList.Add(new ExcelMappingColumn("标题", "Subject", null, false, false, false, true));
            ColumnList.Add(new ExcelMappingColumn("规格属性ID", "ProductPropertys", null, false, false, false, true));
            ColumnList.Add(new ExcelMappingColumn("规格属性-供货价", "SkuPrice", null, false, false, false, true));
            ColumnList.Add(new ExcelMappingColumn("规格属性-商家编码", "SkuCode", null, false, false, false, true));
            ColumnList.Add(new ExcelMappingColumn("规格属性-重量(Kg)", "PackagWeight", null, false, false, false, true));
            ColumnList.Add(new ExcelMappingColumn("规格属性-体积(长)", "PackageLength", null, false, false, false, true));
            ColumnList.Add(new ExcelMappingColumn("规格属性-体积(宽)", "PackageWidth", null, false, false, false, true));
            ColumnList.Add(new ExcelMappingColumn("规格属性-体积(高)", "PackageHeight", null, false, false, false, true));

            return ColumnList;
        }

        /// <summary>
        /// Updates the shop's local products from a sheet exported by the product page: a row with
        /// a local ID starts a product (its title), it and the rows after it without one are its
        /// SKUs, matched by their property ids (supply price, code, weight, package size).
        /// </summary>
        public void Import(string packetFile, OnlineShop currentShop)
        {
            var table = ControlLibrary.ImportExeclMapping.ShowDialog(GetExcelMappingColumn(), "ImportExcelData", packetFile, System.Windows.Visibility.Collapsed, "");
            if (table == null)
            {
                return;
            }
            var importExcelBll = new ImportExcelBLL();
            // Both calls read the same table, so skus[i] and rows[i] are the SKU cells and the
            // product cells of sheet row i.
            var skus = importExcelBll.GetTableSource<CustomColumn>(table.Item1, table.Item2);
            var rows = importExcelBll.GetTableSource<CustomColumns>(table.Item1, table.Item2);
            var products = new List<CustomColumns>();
            // Example: IDs 5, 0, 0, 7, 0 give product 5 the SKUs of rows 0–2 and product 7 those
            // of rows 3–4. A product row also supplies its own SKU.
            for (int i = 0; i < rows.Length; i++)
            {
                if (rows[i].ID != 0)
                {
                    rows[i].SkuPriceList = new List<CustomColumn>();
                    products.Add(rows[i]);
                }
                // A first row with ID 0 has no product to attach to, so the whole import stops
                // with an exception.
                if (products.Count == 0)
                {
                    throw new System.Exception("请检查列对应是否有误，重新对应后导入！");
                }
                products[products.Count - 1].SkuPriceList.Add(skus[i]);
            }
            var productBll = ProductBLL.CreateInstance(currentShop);
            foreach (var row in products)
            {
                // A missing local ID gets its own message and is skipped, and the other products
                // still update.
                var product = productBll.QureyLocalProductById(row.ID);
                if (product == null)
                {
                    ControlLibrary.MessageBoxHelper.ShowMessage($"本地ID {row.ID} 的产品不存在");
                    continue;
                }
                product.Subject = row.Subject;
                // Only SKUs already on the product change, and sheet rows whose property id
                // matches no SKU are ignored. A null SKU list means only the title changes.
                foreach (var sku in product.SkuPriceList ?? new System.Collections.ObjectModel.ReadOnlyCollection<ChoiceProductSkuPrice>(new ChoiceProductSkuPrice[0]))
                {
                    // Find returns the first matching row, so later rows with the same property id
                    // are ignored.
                    var excel = row.SkuPriceList.Find(c => c.ProductPropertys == sku.PricePropertsyID);
                    if (excel == null)
                    {
                        continue;
                    }
                    sku.SupplyPrice = excel.SkuPrice.ToDouble(0d);
                    sku.SkuCode = excel.SkuCode;
                    sku.PackagWeight = excel.PackagWeight.ToDouble(0d);
                    sku.PackageLength = excel.PackageLength.ToDouble(0d);
                    sku.PackageWidth = excel.PackageWidth.ToDouble(0d);
                    sku.PackageHeight = excel.PackageHeight.ToDouble(0d);
                }
                productBll.EnsureLocalLatest(product, true);
            }
        }

        /// <summary>
        /// Holds one sheet row's SKU cells as raw strings, which are parsed only when copied onto a
        /// SKU.
        /// </summary>
        private class CustomColumn
        {
            public int ID { get; set; }
            public string ProductPropertys { get; set; }
            public string SkuPrice { get; set; }
            public string SkuCode { get; set; }
            public string PackagWeight { get; set; }
            public string PackageLength { get; set; }
            public string PackageWidth { get; set; }
            public string PackageHeight { get; set; }
        }

        /// <summary>
        /// The product-level view of a row; Import builds SkuPriceList rather than reading it from
        /// the sheet.
        /// </summary>
        private class CustomColumns
        {
            public int ID { get; set; }
            public string Subject { get; set; }
            public List<CustomColumn> SkuPriceList { get; set; }
        }
    }
}
