/*
 * Moves Lazada product data between product objects and an HSSF Excel sheet, in both directions.
 * On export, local images named in product images, SKU prices and HTML descriptions are copied
 * into an image directory under new GUID names, and long text can go to a txt file that is
 * referred to by a "关联文件:" marker. InsertValue then fills one row in the column order given by
 * GetExcelHead. On import, GenerateDataFromExcel reads the first sheet into a string DataTable,
 * and the Analysis methods, GeneratePhotoInfo and Generate turn stored bare file names back into
 * full paths under a given directory.
 */
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using HtmlAgilityPack;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;


namespace JSON.GTA.Lazada
{
    /// <summary>
    /// 数据封装辅助类 
    /// </summary>
    class DataPacketHelper
    {
        /// <summary>
        /// 将产品图片中的本地文件复制到目标目录，返回以逗号分隔的图片列表
        /// </summary>
        /// <param name="productImages"></param>
        ///<param name="targetPath"></param>
        /// <returns></returns>
        public string GenreateProductImages(LazadaProImage[] productImages, string targetPath)
        {
            // A null or empty array gives an empty string, not null.
            if (productImages == null || productImages.Length == 0)
            {
                return string.Empty;
            }

            List<String> saveList = new List<string>();

            // Null elements are skipped, so the result can hold fewer entries than the array.
            foreach (var productImage in productImages)
            {
                if (productImage == null)
                {
                    continue;
                }

                // A relative, malformed or null ImageUri is skipped.
                Uri uri;
                if (!Uri.TryCreate(productImage.ImageUri, UriKind.Absolute, out uri))
                {
                    continue;
                }
                // Only file URIs are copied; any other absolute URI, such as a web address, is
                // kept exactly as written.
                if (uri.IsFile)
                {
                    // targetPath must already exist, since it is not created here. If the copy
                    // throws, the catch swallows it and that image is left out of the list.
                    try
                    {
                        string extension = System.IO.Path.GetExtension(uri.LocalPath);
                        string fileName = Guid.NewGuid().ToString() + extension;
                        string tempPath = targetPath + "\\" + fileName;
                        if (System.IO.File.Exists(uri.LocalPath))
                        {
                            System.IO.File.Copy(uri.LocalPath, tempPath);
                            // Only the new GUID file name is recorded, not the full path, so a
                            // reader must combine it with the image directory again, as Generate
                            // does.
                            saveList.Add(fileName);
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    saveList.Add(productImage.ImageUri);
                }
            }

            // For example, one copied local file and one web image give "<guid>.jpg,<web uri>".
            return string.Join(",", saveList);
        }

        /// <summary>
        /// 将图片从临时目录转移到项目图片目录
        /// </summary>
        /// <param name="imageUri">图片的URI对象</param>
        /// <param name="targetPath">转移的目标目录</param>
        /// <returns></returns>
        public string MovePic(string imageUri, string targetPath)
        {
            // Returns the new file name for a local file that exists, the input unchanged for a
            // non-file URI, and an empty string in every other case.
            if (!string.IsNullOrWhiteSpace(imageUri))
            {
                try
                {
                    // new Uri throws for a relative or malformed string; the catch turns that into
                    // the empty-string result.
                    Uri uri = new Uri(imageUri);
                    if (uri.IsFile)
                    {
                        if (System.IO.File.Exists(uri.LocalPath))
                        {
                            string extension = System.IO.Path.GetExtension(uri.LocalPath);
                            string fileName = Guid.NewGuid().ToString() + extension;
                            // As in GenreateProductImages, targetPath is not created here, so a
                            // missing directory makes the copy fail and the result empty.
                            string tempPath = targetPath + "\\" + fileName;
                            System.IO.File.Copy(uri.LocalPath, tempPath);
                            return fileName;
                        }
                    }
                    else
                    {
                        return imageUri;
                    }
                }
                catch
                {
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Turns a list of image entries from an imported cell into at most nine image references,
        /// each either a URI or an existing local file path.
        /// </summary>
        public string[] GeneratePhotoInfo(string content, string path)
        {
            List<string> paths = new List<string>();
            if (!string.IsNullOrEmpty(content))
            {
                Uri uri;
                string imageEntry;

                // Both ASCII and full-width commas and semicolons separate entries, so text typed
                // with either keyboard layout splits the same way.
                string[] imgUrls = content.Split(new char[] { ',', ';', '，', '；' });
                foreach (string imgItem in imgUrls)
                {
                    if (!string.IsNullOrWhiteSpace(imgItem))
                    {
                        imageEntry = imgItem.Trim();
                        // The absolute-URI test runs on the CompletionUri form, but when it passes
                        // the trimmed original entry is what gets stored.
                        if (!Uri.TryCreate(imageEntry.CompletionUri(), UriKind.Absolute, out uri))
                        {
                            // A relative entry is read as a file name under path and kept only if
                            // that file exists; anything else is dropped without error.
                            string fileName = System.IO.Path.Combine(path, imageEntry);
                            if (System.IO.File.Exists(fileName))
                            {
                                paths.Add(fileName);
                            }
                        }
                        else
                        {
                            paths.Add(imageEntry);
                        }
                    }
                }

            }

            // Only the first nine surviving entries are kept. For example, twelve valid entries
            // give nine, and entries dropped earlier do not count toward the nine.
            return paths.Take(9).ToArray();
        }
        /// <summary>
        /// 描述信息为HTML，将其中本地图片转存到图片目录
        /// </summary>
        /// <param name="content">描述的HTML内容</param>
        /// <returns></returns>
        internal string GenreateDescription(string content, string directoryImg)
        {
            // Blank or null content is returned as given, and in that case no directory is
            // created.
            if (!string.IsNullOrWhiteSpace(content))
            {
                if (!System.IO.Directory.Exists(directoryImg))
                {
                    System.IO.Directory.CreateDirectory(directoryImg);
                }

                // Group 1 captures the opening quote and \1 requires the same closing quote, so
                // group 2 is the src value without its quotes. Singleline lets a tag span line
                // breaks.
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"<img.*?src=(['""])(.*?)\1.*?>",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase
                    | System.Text.RegularExpressions.RegexOptions.Multiline
                    | System.Text.RegularExpressions.RegexOptions.Singleline);
                // The matches are taken once from the original HTML; the Replace calls below do
                // not change what is iterated.
                var matches = reg.Matches(content);
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    String strOldImgFileName = match.Groups[2].Value;
                    if (!string.IsNullOrEmpty(strOldImgFileName))
                    {
                        // When MovePic returns an empty string, for example because the file is
                        // missing, the src text is replaced with nothing.
                        string newFile = MovePic(strOldImgFileName, directoryImg);
                        // string.Replace changes every occurrence of the old src text anywhere in
                        // the HTML, not only inside this tag.
                        content = content.Replace(strOldImgFileName, newFile);
                    }
                }
            }
            return content;
        }


        /// <summary>
        /// The import counterpart of GenreateDescription: each src in the HTML is resolved through
        /// Generate, so a stored bare file name that exists under directoryImg becomes its full
        /// path.
        /// </summary>
        internal string AnalysisDescription(string content, string directoryImg)
        {
            if (!string.IsNullOrWhiteSpace(content))
            {
                if (!System.IO.Directory.Exists(directoryImg))
                {
                    System.IO.Directory.CreateDirectory(directoryImg);
                }

                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"<img.*?src=(['""])(.*?)\1.*?>",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase
                    | System.Text.RegularExpressions.RegexOptions.Multiline
                    | System.Text.RegularExpressions.RegexOptions.Singleline);
                var matches = reg.Matches(content);
                // The HashSet makes each distinct src get resolved and replaced only once, even
                // when several tags share it.
                HashSet<string> handledNames = new HashSet<string>();
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    String strOldImgFileName = match.Groups[2].Value;
                    if (!string.IsNullOrEmpty(strOldImgFileName) && handledNames.Add(strOldImgFileName))
                    {
                        // Generate returns the src unchanged when it is neither absolute nor an
                        // existing file, so such tags stay as they were.
                        string newFile = Generate(strOldImgFileName, directoryImg);
                        content = content.Replace(strOldImgFileName, newFile);
                    }
                }
            }
            return content;
        }
        /// <summary>
        /// 将产品Sku价格信息中的图片转存到图片目录，并序列化为JSON
        /// </summary>
        /// <param name="product">产品明细</param>
        /// <returns></returns>
        internal string GenreatePriceValue(LazadaProduct product, string directoryImg)
        {
            // The SKU list of the product is changed in place, so after this call
            // product.SkuPrices holds the moved names instead of the original paths.
            if (product.SkuPrices.IsEmptyAndGreaterThanZero())
            {
                foreach (var skuPrice in product.SkuPrices)
                {
                    if (skuPrice.ImageUrls.IsEmptyAndGreaterThanZero())
                    {
                        for (int i = 0; i < skuPrice.ImageUrls.Length; i++)
                        {
                            if (!string.IsNullOrWhiteSpace(skuPrice.ImageUrls[i].ImageUri))
                            {
                                // Each non-blank image becomes MovePic's result: a new file name,
                                // the original non-file URI, or an empty string if the copy
                                // failed.
                                skuPrice.ImageUrls[i] = new LazadaProImage(MovePic(skuPrice.ImageUrls[i].ImageUri, directoryImg));
                            }
                        }
                        // The colour thumbnail is handled only inside this branch, so a SKU with
                        // no image URLs keeps its thumbnail path unmoved.
                        if (!string.IsNullOrWhiteSpace(skuPrice.ColorThumbnail?.ImageUri))
                        {
                            skuPrice.ColorThumbnail = new LazadaProImage(MovePic(skuPrice.ColorThumbnail.ImageUri, directoryImg));
                        }

                    }
                }
            }
            // The whole list is serialized, including SKUs that have no images.
            return JsonConvert.SerializeObject(product.SkuPrices);
        }
        /// <summary>
        /// 文本太长放TXT
        /// </summary>
        /// <param name="content">要写入的文本</param>
        /// <param name="path">存放的路径</param>
        /// <param name="id">第几条数据</param>
        /// <returns></returns>
        public string GenerateTxt(string content, string path, int id)
        {
            // Any failure, such as an unwritable path, gives an empty string instead of a marker.
            try
            {
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                // The GUID keeps names unique, and the id tells which data row the file belongs
                // to. For example, id 3 gives "<guid>-3.txt".
                string fileName = Guid.NewGuid().ToString() + "-" + id.ToString() + ".txt";
                string tempPath = path + "\\" + fileName;
                // The empty file created here is then overwritten by the StreamWriter, which opens
                // it with append set to false.
                System.IO.FileStream fs1 = new System.IO.FileStream(tempPath, System.IO.FileMode.Create);
                fs1.Close();
                // Encoding.UTF8 writes a byte-order mark, and WriteLine adds a trailing line break
                // after the content.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(tempPath, false, System.Text.Encoding.UTF8);
                //开始写入
                sw.WriteLine(content);
                //关闭流
                sw.Close();


                // The "关联文件:" prefix is what AnalysisPriceValue looks for to load the text back
                // from this file.
                return "关联文件:" + fileName;
            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// 解析Sku价格信息(可来自关联文件)，并将其中图片位置还原为完整路径
        /// </summary>
        /// <param name="content">相应的Sku价格信息</param>
        /// <returns></returns>
        internal ReadOnlyCollection<LazadaSkuPrice> AnalysisPriceValue(string content, string filePath, string path)
        {
            // Reverses GenreatePriceValue: reads SKU JSON, either inline or from the file named by
            // a GenerateTxt marker. filePath is the folder of those txt files, and path is the
            // image folder used to resolve image names.
            ReadOnlyCollection<LazadaSkuPrice> productSkus;

            if (!string.IsNullOrEmpty(content))
            {
                content = content.Trim();
                // The marker is the four characters "关联文件" followed by a colon at index 4, so
                // Substring(5) skips both. For example, "关联文件:abc-3.txt" gives "abc-3.txt".
                if (content.Length > 4 && content.Substring(0, 4) == "关联文件")
                {
                    string fileName = content.Substring(5);
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(System.IO.Path.Combine(filePath, fileName), System.Text.Encoding.UTF8))
                    {
                        content = sr.ReadToEnd();
                    }
                }

            }
            // The collection is read-only, but its elements can still be changed; the loop below
            // relies on that to replace image entries.
            productSkus = JsonConvert.DeserializeObject<ReadOnlyCollection<LazadaSkuPrice>>(content);
            if (productSkus.IsEmptyAndGreaterThanZero())
            {
                foreach (var productSku in productSkus)
                {
                    if (productSku.ImageUrls.IsEmptyAndGreaterThanZero())
                    {
                        for (int i = 0; i < productSku.ImageUrls.Length; i++)
                        {
                            // Each non-blank image name is resolved through Generate, so bare
                            // names that exist under path become full paths and URIs stay as they
                            // are.
                            if (!string.IsNullOrWhiteSpace(productSku.ImageUrls[i].ImageUri))
                            {
                                productSku.ImageUrls[i] = new LazadaProImage(Generate(productSku.ImageUrls[i].ImageUri, path));
                            }
                        }
                        // As on export, the thumbnail is resolved only when the SKU also has image
                        // URLs.
                        if (!string.IsNullOrWhiteSpace(productSku.ColorThumbnail?.ImageUri))
                        {
                            productSku.ColorThumbnail = new LazadaProImage(Generate(productSku.ColorThumbnail.ImageUri, path));
                        }

                    }
                }
            }
            return productSkus;
        }



        /// <summary>
        /// Resolves one stored image reference. An absolute URI gives its trimmed text, a relative
        /// name that exists under path gives the combined full path, and anything else gives the
        /// input unchanged, untrimmed.
        /// </summary>
        public string Generate(string content, string path)
        {
            if (!string.IsNullOrEmpty(content))
            {
                Uri uri;
                string strPath = content.Trim();
                if (!Uri.TryCreate(strPath.CompletionUri(), UriKind.Absolute, out uri))
                {
                    string fileName = System.IO.Path.Combine(path, strPath);
                    if (System.IO.File.Exists(fileName))
                    {
                        return fileName;
                    }
                }
                else
                {
                    return strPath;
                }
            }

            // Null, empty and unresolved values all come back exactly as passed.
            return content;
        }

        /// <summary>
        /// 填充表格数据
        /// </summary>
        /// <param name="product">产品明细</param>
        /// <param name="row">当前表格行对象</param>
        /// <param name="skuString">产品Sku</param>
        /// <param name="description">产品描述</param>
        /// <param name="shortDescription">简要描述</param>
        public void InsertValue(LazadaProduct product, IRow row, string skuString, string description, string shortDescription)
        {
            // Fills one data row. Cell i must match heading i of GetExcelHead, because
            // GenerateDataFromExcel maps imported cells by position.
            string siteTypes = string.Empty;
            if (product.Ventures != null)
            {
                // OfType keeps only LazadaSiteTypes values, and their string forms are joined with
                // commas.
                siteTypes = string.Join(",", product.Ventures.OfType<LazadaSiteTypes>());
            }




            // A missing ProductId is written as 0, not as an empty cell.
            row.CreateCell(0).SetCellValue(product.ProductId == null ? 0 : product.ProductId.Value); //产品ID
            row.CreateCell(1).SetCellValue(product.Subject); //商品名

            row.CreateCell(2).SetCellValue(product.CategoryId); //产品类目ID

            row.CreateCell(3).SetCellValue(product.Brand); //品牌
            row.CreateCell(4).SetCellValue(product.Model); //型号

            row.CreateCell(5).SetCellValue(product.PackageWeight);  //包裹重量(KG)
            // The three package dimensions go into one text cell as "length*width*height". For
            // example, 10, 20 and 5 give "10*20*5".
            row.CreateCell(6).SetCellValue(string.Format("{0}*{1}*{2}", product.PackageLength, product.PackageWidth, product.PackageHeight));  //包裹长*宽*高(CM)
            row.CreateCell(7).SetCellValue(product.VideoUrl); //视频链接
            row.CreateCell(8).SetCellValue(siteTypes); //Lazada站点
            row.CreateCell(9).SetCellValue(product.PackageContent); //包装清单

            // description and skuString are written exactly as given, so they must already hold
            // the prepared HTML or JSON, or a GenerateTxt marker.
            row.CreateCell(10).SetCellValue(description); // 描述


            row.CreateCell(11).SetCellValue(shortDescription); //简要描述


            // The attributes are stored as their JSON serialization in a single cell.
            row.CreateCell(12).SetCellValue(JsonConvert.SerializeObject(product.LazadaAttributes)); //规格

            row.CreateCell(13).SetCellValue(skuString); //价格与库存
            row.CreateCell(14).SetCellValue(product.AutoAllocateStock); //自动分配库存
            // Column 15 is created only when there are images, so rows without images have no cell
            // at that index.
            if (product.Images.IsEmptyAndGreaterThanZero())
            {
                row.CreateCell(15).SetCellValue(string.Join(",", product.Images.Select(o => o.ImageUri)));
            }
        }
        /// <summary>
        /// 生成 execl 头部
        /// </summary>
        /// <param name="sheet">Execl SHEET对象</param>
        public void GenerateHead(ISheet sheet)
        {
            // The headings always go into row 0, in list order; data rows therefore start at row
            // 1, which is where GenerateDataFromExcel begins reading.
            List<string> columnNames = this.GetExcelHead();
            IRow rowHeader = sheet.CreateRow(0);
            int headerIndex = 0;
            foreach (string cn in columnNames)
            {
                rowHeader.CreateCell(headerIndex).SetCellValue(cn);
                headerIndex++;
            }
        }


        /// <summary>
        ///  导出到Excel的表头
        /// </summary>
        /// <returns>返回表头列表</returns>
        public List<string> GetExcelHead()
        {
            // The 16 headings, in order, are the single source for both the export column layout
            // and the import DataTable column names.
            List<string> columns = new List<string>
            {
                "产品ID",
                "商品名称",
                "产品类目",
                "品牌",
                "型号",
                "包裹重量(KG)",
                "包裹尺寸(CM)",
                "视频链接",
                "同步发布到其他站点",                
                "包装清单",                
                "详情描述",
                "简要描述",
                "商品属性",
                "价格与库存",
                "是否多店铺共享库存",
                "主图"
            };
            return columns;
        }

        /// <summary>
        /// 获取导出到模板对象
        /// </summary>
        /// <param name="workbook">Excel对象</param>
        /// <returns>DataTable对象</returns>
        public DataTable GenerateDataFromExcel(HSSFWorkbook workbook)
        {
            // Builds a DataTable with one string column per GetExcelHead heading and one row for
            // each non-empty sheet row after the header.
            DataTable dtImportTable = new DataTable("importTable");
            // 第一个sheet
            ISheet exportListSheet = workbook.GetSheetAt(0);
            //表头
            List<string> columnNames = new List<string>();
            //预制字段列表
            List<string> columnDataNames = this.GetExcelHead();
            //取得第一行的表头内容
            foreach (var cell in exportListSheet.GetRow(0).Cells)
            {
                // Header cells are read as strings, so the heading row must hold text cells.
                columnNames.Add(cell.StringCellValue.Trim());
            }

            foreach (var columnDataName in columnDataNames)
            {
                // Every expected heading must be present in the sheet. The four exempted names are
                // not in GetExcelHead's list, so in practice all 16 headings are required.
                // Presence is checked but not position, and values are later mapped by index.
                if (!columnNames.Contains(columnDataName.Trim())
                    && !columnDataName.Equals("库存")
                    && !columnDataName.Equals("服务模板")
                    && !columnDataName.Equals("产品手机描述")
                    && !columnDataName.Equals("区域调价"))
                {
                    throw new Exception(string.Format("没找到“{0}”列", columnDataName));
                }
            }
            //构造DataTable
            foreach (string columnName in columnDataNames)
            {
                DataColumn c = new DataColumn(columnName, typeof(string));
                dtImportTable.Columns.Add(c);
            }

            //取得Excel的内容
            int startRowIndex = 1;
            // LastRowNum is inclusive, hence <=. Rows missing from the sheet come back null and
            // are skipped.
            for (int rowIndex = startRowIndex; rowIndex <= exportListSheet.LastRowNum; rowIndex++)
            {
                int columnDataNamesIndex = 0;
                IRow row = exportListSheet.GetRow(rowIndex);
                if (row != null)
                {
                    // Cells past the 16th column are ignored. A row with no cells has a
                    // LastCellNum of -1, and the cellLast > 0 check then skips it.
                    int cellLast = row.LastCellNum;
                    if (cellLast > columnDataNames.Count)
                        cellLast = columnDataNames.Count;
                    if (cellLast > 0)
                    {
                        DataRow dataRow = dtImportTable.NewRow();
                        for (int cellIndex = 0; cellIndex < cellLast; cellIndex++)
                        {
                            ICell cell = row.GetCell(cellIndex);
                            if (cell == null)
                            {
                                // The column index still advances for a missing cell, so later
                                // cells stay under their correct headings.
                                columnDataNamesIndex++;
                                continue;
                            }

                            try
                            {
                                switch (cell.CellType)
                                {
                                    case CellType.Boolean: // BOOLEAN:
                                        dataRow[columnDataNames[columnDataNamesIndex]] = (cell.BooleanCellValue);
                                        break;
                                    case CellType.Error: // ERROR:
                                        dataRow[columnDataNames[columnDataNamesIndex]] = (cell.ErrorCellValue);
                                        break;
                                    case CellType.Numeric: // NUMERIC:
                                        dataRow[columnDataNames[columnDataNamesIndex]] = (cell.NumericCellValue);
                                        break;
                                    case CellType.String: // STRING:
                                        dataRow[columnDataNames[columnDataNamesIndex]] = (cell.StringCellValue);
                                        break;
                                    // Formula cells are read by their numeric result. A formula
                                    // that yields text throws here and is handled by the fallback
                                    // below.
                                    case CellType.Formula: // FORMULA:
                                        dataRow[columnDataNames[columnDataNamesIndex]] = (cell.NumericCellValue);
                                        break;
                                    default: // UNKNOWN, BLANK:
                                        dataRow[columnDataNames[columnDataNamesIndex]] = (cell.StringCellValue);
                                        break;
                                }
                            }
                            catch
                            {
                                // Fallback order: try the string value, and if that also throws,
                                // store an empty string, so one bad cell never stops the import.
                                try
                                {
                                    dataRow[columnDataNames[columnDataNamesIndex]] = (cell.StringCellValue);
                                }
                                catch
                                {
                                    dataRow[columnDataNames[columnDataNamesIndex]] = "";
                                }
                            }

                            columnDataNamesIndex++;
                        }
                        // The row is added even when all of its cells were missing, which leaves
                        // it with only DBNull values.
                        dtImportTable.Rows.Add(dataRow);
                    }
                }
            }
            return dtImportTable;
        }

    }
}
