/*
 * Moves product data between ShopeeProduct objects and a spreadsheet with a fixed 21-column
 * layout. On export, GenerateHead writes the header row from GetExcelHead and InsertValue fills
 * one row per product. Variation data is flattened into JSON text by GenreatePriceValue. Image
 * entries with file URIs are copied into a target folder under new GUID names by MovePic or
 * GenreateProductImages. On import, GenerateDataFromExcel reads the first sheet into a DataTable
 * named by the same headers, and Analysis turns the variation text back into Variations and
 * VariationAttr, so the header order, the cell indexes in InsertValue and the variation key names
 * must all stay in step.
 */
namespace JSON.GTA.Shopee
{
    using JSON.GTA.Shopee.Entity;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Forms;
    using JSON.GTA.Utilities;

    /// <summary>
    /// The class has no fields; each method works only on its arguments, apart from copying files
    /// into the target folders it is given.
    /// </summary>
    class DataPacketHelper
    {
        /// <summary>
        /// Returns a comma-joined list with one entry per usable image. An existing local file is
        /// copied into targetPath and listed by its new name; a non-file URI is listed unchanged. A
        /// null or empty array gives "". For example, a local a.jpg and a web image give
        /// "&lt;guid&gt;.jpg,&lt;web uri&gt;".
        /// </summary>
        public string GenreateProductImages(ShopeeProImage[] productImages, string targetPath)
        {
            if (productImages == null || productImages.Length <= 0)
                return string.Empty;
            string imagePath;

            List<string> filenames = new List<string>();
            foreach (var item in productImages)
            {
                if (item != null)
                {
                    imagePath = item.ImageUri;
                    // new Uri sits outside the try block, so an exception from parsing ImageUri
                    // reaches the caller instead of skipping the entry.
                    Uri image = new Uri(imagePath);
                    if (image.IsFile)
                    {
                        try
                        {
                            // A fresh GUID name keeps copies from colliding with each other or
                            // with files already in targetPath, and keeps the original extension.
                            // If the copy fails, the empty catch drops only that entry.
                            string filename = Guid.NewGuid().ToString() + Path.GetExtension(image.LocalPath);
                            // The folder and file name are joined with a backslash, so targetPath
                            // should not already end with one.
                            string destinationFile = targetPath + "\\" + filename;
                            if (File.Exists(image.LocalPath))
                            {
                                File.Copy(image.LocalPath, destinationFile);
                                filenames.Add(filename);
                            }
                        }
                        catch { }
                    }
                    else
                        filenames.Add(imagePath);
                }
            }
            return string.Join(",", filenames);
        }

        /// <summary>
        /// Single-image form of the copy. It returns the new file name for an existing local file
        /// and the URI text unchanged for a non-file URI. It returns "" for blank input, a missing
        /// file or any exception, including a URI that cannot be parsed, since here new Uri is
        /// inside the try.
        /// </summary>
        public string MovePic(string imageUri, string targetPath)
        {
            if (!string.IsNullOrWhiteSpace(imageUri))
            {
                try
                {
                    Uri image = new Uri(imageUri);
                    if (image.IsFile)
                    {
                        if (File.Exists(image.LocalPath))
                        {
                            string filename = Guid.NewGuid().ToString() + Path.GetExtension(image.LocalPath);
                            string destinationFile = targetPath + "\\" + filename;

                            File.Copy(image.LocalPath, destinationFile);
                            return filename;
                        }
                    }
                    else
                        return imageUri;
                }
                catch
                {

                }
            }
            return string.Empty;
        }


        /// <summary>
        /// Splits on ASCII and full-width commas and semicolons and trims each part. A part that
        /// StringUtility.CompletionUri turns into an absolute URI is kept as the trimmed text.
        /// Otherwise the part is resolved against path and kept as a full path only if that file
        /// exists. For "a.jpg, ,b.jpg" with only a.jpg present, the result is just path\a.jpg.
        /// </summary>
        public string[] GeneratePhotoInfo(string content, string path)
        {
            List<string> allPhotoInfo = new List<string>();
            var splitChars = new char[] { ',', ';', '，', '；' };
            if (!string.IsNullOrEmpty(content))
            {
                string[] photoUriInfos = content.Split(splitChars);
                Uri photoUri;
                foreach (string photoInfo in photoUriInfos)
                {
                    if (string.IsNullOrWhiteSpace(photoInfo))
                        continue;
                    string p = photoInfo.Trim();
                    if (!Uri.TryCreate(StringUtility.CompletionUri(p), UriKind.Absolute, out photoUri))
                    {
                        //  uri解析结果为空，则根据相对路径创建uri
                        string fullName = Path.Combine(path, p);
                        if (File.Exists(fullName))
                            allPhotoInfo.Add(fullName);
                    }
                    else
                        allPhotoInfo.Add(p);
                }
            }
            // The cap of nine applies after filtering, so blank or missing entries do not use up
            // slots.
            return allPhotoInfo.Take(9).ToArray();
        }

        /// <summary>
        /// Single-value form of GeneratePhotoInfo, used by Analysis for variation images. It
        /// returns the trimmed text if it forms an absolute URI, or the full path if a relative
        /// file exists. Otherwise it returns the original untrimmed content, including null or "".
        /// </summary>
        public string Generate(string content, string path)
        {
            if (!string.IsNullOrEmpty(content))
            {
                Uri photoUri;
                string p = content.Trim();
                if (!Uri.TryCreate(StringUtility.CompletionUri(p), UriKind.Absolute, out photoUri))
                {
                    //  uri解析结果为空，则根据相对路径创建uri
                    string fullName = Path.Combine(path, p);
                    if (File.Exists(fullName))
                        return fullName;
                }
                else
                {
                    return p;
                }
            }
            return content;
        }


        /// <summary>
        /// Writes cells 0–20 in the order given by GetExcelHead. mainImageString and skuString are
        /// written as given. The size chart goes through MovePic here, so writing a row can copy a
        /// file into path.
        /// </summary>
        public void InsertValue(ShopeeProduct product, IRow row, string mainImageString, string skuString, string path)
        {
            // A product without an id gets 0 in the id cell.
            row.CreateCell(0).SetCellValue((double)(product.ProductId.HasValue ? product.ProductId.Value : 0));
            row.CreateCell(1).SetCellValue(product.Subject);
            row.CreateCell(2).SetCellValue(product.Detail);

            row.CreateCell(3).SetCellValue(product.IsPreorder);
            row.CreateCell(4).SetCellValue(mainImageString);
            row.CreateCell(5).SetCellValue(product.ShipToDays);
            // Only the enum name "NEW" is written as 全新 (brand new); every other condition, or a
            // value with no enum name, is written as 二手 (second-hand).
            row.CreateCell(6).SetCellValue((Enum.GetName(typeof(ProductConditionType), product.Condition) == "NEW") ? "全新" : "二手");
            row.CreateCell(7).SetCellValue(product.Sku);
            // The category is stored as "Name(Id)", for example "Shoes(123)".
            row.CreateCell(8).SetCellValue(string.Format("{0}({1})", product.CategoryName, product.CategoryId));

            // Attributes, wholesales, logistics and description info are stored as
            // Json.NET-serialized text in their cells.
            row.CreateCell(9).SetCellValue(JsonConvert.SerializeObject(product.Attributes));
            row.CreateCell(10).SetCellValue(product.Price);

            row.CreateCell(11).SetCellValue(product.Stock);
            row.CreateCell(12).SetCellValue(JsonConvert.SerializeObject(product.Wholesales));

            row.CreateCell(13).SetCellValue(product.Weight);
            // Package size is written as "L*W*H", for example "30*20*10".
            row.CreateCell(14).SetCellValue(string.Format("{0}*{1}*{2}", product.PackageLength, product.PackageWidth, product.PackageHeight));
            row.CreateCell(15).SetCellValue(JsonConvert.SerializeObject(product.Logistics));

            row.CreateCell(16).SetCellValue(skuString);
            // The cell gets the copied file name, the non-file URI, or "" when there is no usable
            // size chart.
            row.CreateCell(17).SetCellValue(MovePic(product.SizeChart, path));


            row.CreateCell(18).SetCellValue(product.BrandId);
            row.CreateCell(19).SetCellValue(product.BrandName);
            row.CreateCell(20).SetCellValue(JsonConvert.SerializeObject(product.DescriptionInfo));

        }

        /// <summary>
        /// Returns "" unless the product has variations and VariationAttr passes
        /// IsEmptyAndGreaterThanZero. Otherwise it writes a JSON array with one object per
        /// variation, using the keys 规格1(name), 规格1图片, an optional 规格2 pair, 价格, 商品数量 and 商品规格号.
        /// Names, values and SKUs are escaped with JavaScriptStringEncode. Analysis parses this
        /// same key format back.
        /// </summary>
        public string GenreatePriceValue(ShopeeProduct product, string path)
        {
            string priceValue = string.Empty;
            if (product.Variations.Count() > 0 && product.VariationAttr.IsEmptyAndGreaterThanZero())
            {
                StringBuilder priceValueInfo = new StringBuilder();
                priceValueInfo.Append("[");
                // With one attribute, objects follow the Variations order.
                if (product.VariationAttr?.Count() == 1)
                {
                    foreach (ShopeeVariation item in product.Variations)
                    {
                        priceValueInfo.Append("{");

                        priceValueInfo.Append("\"" + $"规格1({HttpUtility.JavaScriptStringEncode(product.VariationAttr.First().Name)})" + "\":");
                        priceValueInfo.Append("\"" + HttpUtility.JavaScriptStringEncode(item.VariationValue1) + "\",");

                        // Each VariationValue1 must appear among the first attribute's values.
                        // Otherwise FirstOrDefault yields null and reading CustomImage throws.
                        var picUri = product.VariationAttr.First().Values.FirstOrDefault(o => o.Value == item.VariationValue1).CustomImage?.ImageUri;
                        // A local image is copied again for every variation that uses it, so
                        // repeated values produce several copies under different names.
                        var targetUri = MovePic(picUri, path);

                        priceValueInfo.Append("\"规格1图片\":" + $"\"{HttpUtility.JavaScriptStringEncode(targetUri)}\",");
                        if (item.HasValue2)
                        {
                            priceValueInfo.Append("\"规格2(" + HttpUtility.JavaScriptStringEncode(product.VariationAttr[1].Name) + ")\":");
                            priceValueInfo.Append("\"" + HttpUtility.JavaScriptStringEncode(item.VariationValue2) + "\",");

                            var picUri2 = product.VariationAttr[1].Values.FirstOrDefault(o => o.Value == item.VariationValue2).CustomImage?.ImageUri;
                            var targetUri2 = MovePic(picUri2, path);

                            priceValueInfo.Append("\"规格2图片\":" + $"\"{HttpUtility.JavaScriptStringEncode(targetUri2)}\",");
                        }

                        priceValueInfo.Append("\"价格\":");
                        // Invariant culture keeps the decimal point as '.', for example "12.5" and
                        // never "12,5", so the price parses back the same way in Analysis.
                        priceValueInfo.Append($"\"{item.Price.ToString(CultureInfo.InvariantCulture)}\",");
                        priceValueInfo.Append("\"商品数量\":");
                        priceValueInfo.Append($"\"{item.Stock}\",");
                        priceValueInfo.Append("\"商品规格号\":");
                        priceValueInfo.Append("\"" + HttpUtility.JavaScriptStringEncode(item.Sku) + "\"");
                        priceValueInfo.Append("},");
                    }
                }
                else if (product.VariationAttr?.Count() == 2)
                {
                    // With two attributes, the loop walks every pair of first × second values, so
                    // the output follows attribute value order, not Variations order. For example,
                    // sizes S and M with the colour Red give the pairs (S,Red) and (M,Red), and a
                    // pair with no variation writes nothing.
                    foreach (var value in product.VariationAttr[0].Values)
                    {
                        foreach (var value2 in product.VariationAttr[1].Values)
                        {
                            // The variation's trimmed values may match the pair in either order,
                            // and only the first match is used.
                            var item = product.Variations.FirstOrDefault(o => (o.VariationValue1.Trim() == value.Value && o.VariationValue2.Trim() == value2.Value) || (o.VariationValue1.Trim() == value2.Value && o.VariationValue2.Trim() == value.Value));
                            if (item == null)
                                continue;
                            priceValueInfo.Append("{");

                            priceValueInfo.Append("\"" + $"规格1({HttpUtility.JavaScriptStringEncode(product.VariationAttr.First().Name)})" + "\":");
                            priceValueInfo.Append("\"" + HttpUtility.JavaScriptStringEncode(value.Value) + "\",");

                            // Values and images come from the matched attribute values, so the
                            // stored order of the variation's values does not matter here.
                            var picUri = value.CustomImage?.ImageUri;
                            var targetUri = MovePic(picUri, path);

                            priceValueInfo.Append("\"规格1图片\":" + $"\"{HttpUtility.JavaScriptStringEncode(targetUri)}\",");
                            if (item.HasValue2)
                            {
                                priceValueInfo.Append("\"规格2(" + HttpUtility.JavaScriptStringEncode(product.VariationAttr[1].Name) + ")\":");
                                priceValueInfo.Append("\"" + HttpUtility.JavaScriptStringEncode(value2.Value) + "\",");

                                var picUri2 = value2.CustomImage?.ImageUri;
                                var targetUri2 = MovePic(picUri2, path);

                                priceValueInfo.Append("\"规格2图片\":" + $"\"{HttpUtility.JavaScriptStringEncode(targetUri2)}\",");
                            }

                            priceValueInfo.Append("\"价格\":");
                            priceValueInfo.Append($"\"{item.Price.ToString(CultureInfo.InvariantCulture)}\",");
                            priceValueInfo.Append("\"商品数量\":");
                            priceValueInfo.Append($"\"{item.Stock}\",");
                            priceValueInfo.Append("\"商品规格号\":");
                            priceValueInfo.Append("\"" + HttpUtility.JavaScriptStringEncode(item.Sku) + "\"");
                            priceValueInfo.Append("},");
                        }
                    }
                }
                priceValueInfo.Append("]");
                // Every object ends with "},", so the text ends "},]"; dropping the last two
                // characters and re-adding "]" gives "}]". With no objects written, "[]" is kept.
                var priceText = priceValueInfo.ToString();
                priceValue = priceText.EndsWith(",]") ? (priceText.Substring(0, priceText.Length - 2) + "]") : priceText;
            }
            return priceValue;
        }

        /// <summary>
        /// Writes the header names into row 0, with the column index equal to each name's position
        /// in the list.
        /// </summary>
        public void GenerateHead(ISheet sheet)
        {
            List<string> columnHeader = GetExcelHead();

            IRow headerRow = sheet.CreateRow(0);

            int idx = 0;
            foreach (var header in columnHeader)
            {
                headerRow.CreateCell(idx).SetCellValue(header);
                idx++;
            }
        }

        /// <summary>
        /// The 21 names set both the export column indexes used by InsertValue and the DataTable
        /// column names on import. A new list is built on every call, so callers can change it
        /// safely.
        /// </summary>
        public List<string> GetExcelHead()
        {
            List<string> columnHeader = new List<string>()
            {
                "产品ID",
                "产品名称",
                "产品描述" ,

                "是否预购" ,
                "产品图片" ,
                "出货天数" ,
                "商品保存状况", "主商品货号","产品分类",  "商品属性",
                "价格" ,

                "数量",
                "批发价格" ,
                "重量" ,
                "包裹尺寸(长*宽*高)" ,
                "物流及运费",
                "规格属性" ,
                "尺寸图片",
                "品牌ID",
                "品牌名" ,
                "产品描述新" ,
            };
            return columnHeader;
        }

        /// <summary>
        /// Reads only the first sheet. Row 0 must exist and its cells must be text, or reading
        /// StringCellValue throws. Header presence is checked by name, but data cells are later
        /// matched to columns by position, so the file's columns must be in the standard order.
        /// </summary>
        public DataTable GenerateDataFromExcel(HSSFWorkbook workbook)
        {
            DataTable newTable = new DataTable("importTable");
            var sheet = workbook.GetSheetAt(0);
            List<string> realHeader = new List<string>();
            List<string> standHeader = GetExcelHead();
            foreach (var cell in sheet.GetRow(0).Cells)
            {
                realHeader.Add(cell.StringCellValue.Trim());
            }

            foreach (var h in standHeader)
            {
                // Only the brand id, brand name and new description columns may be missing. Any
                // other missing header throws with a message naming that column.
                if (!realHeader.Contains(h.Trim()) && !h.Equals("品牌ID") && !h.Equals("品牌名") && !h.Equals("产品描述新"))
                    throw new Exception(string.Format("没找到“{0}”列", h));
            }

            foreach (var h in standHeader)
            {
                DataColumn dc = new DataColumn(h, typeof(string));
                newTable.Columns.Add(dc);
            }

            // Runs to the last row index, so rows after a blank row are read too.
            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                // j indexes standHeader and is also advanced for empty cells, so it stays equal to
                // cellI.
                int j = 0;
                IRow row = sheet.GetRow(i);
                if(row!=null)
                { 
                    // LastCellNum is one past the last cell index, or -1 for a row with no cells.
                    // Cells beyond the 21 standard columns are ignored, and rows with no cells are
                    // skipped.
                    int maxNum = row.LastCellNum;
                    if (maxNum > standHeader.Count)
                        maxNum = standHeader.Count;
                    if (maxNum > 0)
                    {
                        DataRow dr = newTable.NewRow();
                        for (int cellI = 0; cellI < maxNum; cellI++)
                        {
                            ICell cell = row.GetCell(cellI);
                            if (cell == null)
                            {
                                j++;
                                continue;
                            }
                            else
                            {
                                try
                                {
                                    // Typed values are stored in string columns, so the table
                                    // converts them to text; for example, the numeric value 100
                                    // becomes "100" and a boolean becomes "True".
                                    switch (cell.CellType)
                                    {
                                        case CellType.Boolean:
                                            dr[standHeader[j]] = cell.BooleanCellValue;
                                            break;
                                        case CellType.Error:
                                            dr[standHeader[j]] = cell.ErrorCellValue;
                                            break;
                                        case CellType.Numeric:
                                            dr[standHeader[j]] = cell.NumericCellValue;
                                            break;
                                        case CellType.String:
                                            dr[standHeader[j]] = cell.StringCellValue;
                                            break;
                                        // A formula is read as a number. If its result is text,
                                        // that read throws, and the catch retries StringCellValue
                                        // before falling back to "".
                                        case CellType.Formula:
                                            dr[standHeader[j]] = cell.NumericCellValue;
                                            break;
                                        default:
                                            dr[standHeader[j]] = cell.StringCellValue;
                                            break;
                                    }
                                }
                                catch
                                {
                                    try
                                    {
                                        dr[standHeader[j]] = cell.StringCellValue;
                                    }
                                    catch
                                    {
                                        dr[standHeader[j]] = "";
                                    }
                                }

                                j++;
                            }
                        }
                        // A row is added even when all of its cells were empty, giving a row of
                        // nulls.
                        newTable.Rows.Add(dr);
                    }
                }
            }
            return newTable;
        }


        /// <summary>
        /// Reverses GenreatePriceValue. Blank json leaves the product unchanged. Otherwise each
        /// array object becomes a ShopeeVariation, distinct values are collected for each
        /// attribute, and product.Variations and VariationAttr are both replaced.
        /// </summary>
        internal void Analysis(ShopeeProduct product, string json, string path)
        {
            if (!string.IsNullOrWhiteSpace(json))
            {
                string key1 = string.Empty;
                string key2 = string.Empty;
                List<VariationValue> values1 = new List<VariationValue>();
                List<VariationValue> values2 = new List<VariationValue>();
                bool hasValue1 = false;
                bool hasValue2 = false;
                // The greedy [^"]+ runs to the last ')' before a quote, so a name such as A(B) is
                // captured whole from 规格1(A(B)). Only the first match sets the attribute name.
                var match = Regex.Matches(json, "规格1\\(([^\\\"]+)\\)");
                if (match.Count > 0)
                {
                    // Wrapping the capture in quotes and deserializing it as a JSON string undoes
                    // the JavaScriptStringEncode escapes. The key then matches the property name
                    // looked up below.
                    key1 = JsonConvert.DeserializeObject<string>("\"" + match[0].Groups[1].Value + "\"");
                    hasValue1 = true;
                }

                var match2 = Regex.Matches(json, "规格2\\(([^\\\"]+)\\)");
                if (match2.Count > 0)
                {
                    key2 = JsonConvert.DeserializeObject<string>("\"" + match2[0].Groups[1].Value + "\"");
                    hasValue2 = true;
                }

                var variations = new List<ShopeeVariation>();
                // Invalid JSON throws to the caller. Errors inside the loop, such as a missing
                // key, are swallowed and stop the loop, and the variations read before the error
                // are kept.
                JArray js = JArray.Parse(json);
                try
                {
                    foreach (var item in js)
                    {
                        var variation = new ShopeeVariation();
                        variation.Price = item["价格"].Value<Double>();
                        variation.Sku = item["商品规格号"].Value<string>();
                        variation.Stock = item["商品数量"].Value<Int32>();
                        if (hasValue1)
                        {
                            var value = new VariationValue();
                            value.Value = variation.VariationValue1 = item["规格1(" + key1 + ")"].Value<string>();
                            // The image text is URL-decoded and resolved through Generate. Value 1
                            // always gets a ShopeeProImage, even an empty one, while value 2 gets
                            // one only when its image text is not blank.
                            value.CustomImage = new ShopeeProImage(Generate(HttpUtility.UrlDecode(item.Value<string>("规格1图片")), path));
                            variation.HasValue1 = true;
                            // Values are deduplicated by text. The first occurrence keeps its
                            // image, and later images for the same value are ignored.
                            if (values1.FirstOrDefault(o => o.Value == value.Value) == null)
                                values1.Add(value);
                        }


                        if (hasValue2)
                        {
                            var value = new VariationValue();
                            value.Value = variation.VariationValue2 = item["规格2(" + key2 + ")"].Value<string>();
                            if (!string.IsNullOrWhiteSpace(item.Value<string>("规格2图片")))
                                value.CustomImage = new ShopeeProImage(Generate(HttpUtility.UrlDecode(item.Value<string>("规格2图片")), path));
                            variation.HasValue2 = true;

                            if (values2.FirstOrDefault(o => o.Value == value.Value) == null)
                                values2.Add(value);
                        }
                        variations.Add(variation);
                    }
                }
                catch (Exception)
                {

                }
                product.Variations = new System.Collections.ObjectModel.ReadOnlyCollection<ShopeeVariation>(variations);
                var attr = new List<ShopeeVariationAttr>();
                if (hasValue1)
                {
                    attr.Add(new ShopeeVariationAttr { Name = key1, Values = new System.Collections.ObjectModel.ReadOnlyCollection<VariationValue>(values1) });
                }
                if (hasValue2)
                {
                    attr.Add(new ShopeeVariationAttr { Name = key2, Values = new System.Collections.ObjectModel.ReadOnlyCollection<VariationValue>(values2) });
                }
                // Attribute 1 is added before attribute 2, which gives the indexes 0 and 1 that
                // GenreatePriceValue reads.
                product.VariationAttr = new System.Collections.ObjectModel.ReadOnlyCollection<ShopeeVariationAttr>(attr);
            }
        }
    }
}
