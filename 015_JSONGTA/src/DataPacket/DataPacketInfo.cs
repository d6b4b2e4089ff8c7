/*
 * Helpers for importing and exporting product data. An NPOI sheet's first row serves as a header:
 * GenerateHead writes it, and GenerateDataFromExcel checks it before reading the rows below into a
 * string DataTable keyed by the caller's column list. GenerateTxt can move a long description out
 * to a UTF-8 text file and returns a marker string in its place; GetProductDescription recognises
 * that marker, reads the file back from inside a given folder and then rewrites the img tags in
 * the HTML. Local images are copied into a target folder under GUID names, and a caller-owned
 * dictionary of MD5 hashes makes identical pictures share one copy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace JSON.GTA.DataPacket
{
    public class DataPacketInfo
    {
        /// <summary>
        /// Writes the strings into row 0 of the sheet, one cell per item from column 0, so item i
        /// lands in column i; an empty list leaves an empty header row.
        /// </summary>
        public void GenerateHead(ISheet sheet, List<string> sourceData)
        {
            var rowcn = sheet.CreateRow(0);
            var columnIndex = 0;
            foreach (var item in sourceData)
            {
                rowcn.CreateCell(columnIndex).SetCellValue(item);
                columnIndex++;
            }
        }

        /// <summary>
        /// 生成TXT文件
        /// </summary>
        /// <param name="content"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public string GenerateTxt(string content, string path, int id)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // A GUID keeps names unique even when the same id is exported twice; for example,
                // id 7 gives a name like "<guid>-7.txt".
                var fileName = Guid.NewGuid() + "-" + id + ".txt";
                var filePath = path + "\\" + fileName;
                var fileStream = new FileStream(filePath, FileMode.Create);
                fileStream.Close();
                var streamWriter = new StreamWriter(filePath, false, Encoding.UTF8);
                streamWriter.WriteLine(content);
                streamWriter.Close();
                // The returned text is the marker that GetProductDescription looks for: four
                // marker characters, a colon, then the file name. Any IO failure yields an empty
                // string instead.
                return "关联文件:" + fileName;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 读取描述内容
        /// </summary>
        /// <param name="content"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string GetProductDescription(string content, string filePath, string imgPath, string imgDesc)
        {
            var fileName = "";
            try
            {
                if (!string.IsNullOrEmpty(content))
                {
                    content = content.Trim();
                    // Only a value that starts with the marker written by GenerateTxt is treated
                    // as a file reference; anything else is used as the description itself.
                    if (content.Length > 4 && content.Substring(0, 4) == "关联文件")
                    {
                        // Skips the four marker characters and the colon, so "关联文件:abc-7.txt"
                        // gives "abc-7.txt".
                        fileName = content.Substring(5);

                        // The name is resolved only inside filePath. A missing file or a name that
                        // points outside that folder throws, and the catch below then returns an
                        // empty description.
                        using (var time = new StreamReader(ResolveInside(filePath, fileName), Encoding.UTF8))
                        {
                            content = time.ReadToEnd();
                        }
                    }
                }
                content = CopyDescriptionImage(content, imgPath, imgDesc);
                return content;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Turns name into a full path under baseDir, or under the current directory when baseDir
        /// is empty. The separator-terminated prefix keeps a sibling such as "C:\data2" from
        /// counting as inside "C:\data". A name with ".." segments that climbs out throws
        /// UnauthorizedAccessException.
        /// </summary>
        private static string ResolveInside(string baseDir, string name)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            var full = Path.GetFullPath(Path.Combine(root, name));
            var prefix = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            if (!full.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException();
            }
            return full;
        }

        //替换图片路径
        public string CopyDescriptionImage(string content, string targetPath, string imgDesc)
        {
            // targetPath is used only to make sure the folder exists. The rewritten paths point
            // into imgDesc.
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            var isSrc = new Regex(@"^https?://", RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // Group 2 captures the src value between matching single or double quotes, and the
            // whole match is the complete img tag.
            var isImage = new Regex(@"<img.*?src=(['""])(.*?)\1.*?>", RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Multiline);

            var files = isImage.Matches(content);

            foreach (Match item in files)
            {
                try
                {
                    var invalidPath = item.Groups[2].Value;
                    if (!isSrc.IsMatch(invalidPath))
                    {
                        // Swaps the directory part for imgDesc, so "C:\old\a.jpg" with imgDesc
                        // "D:\img" becomes "D:\img\a.jpg".
                        string validPath = invalidPath.Replace(Path.GetDirectoryName(invalidPath), imgDesc);
                        if (File.Exists(validPath))
                        {
                            // String.Replace rewrites every occurrence of the old path in the
                            // content, not only the one inside this tag.
                            content = content.Replace(invalidPath, validPath);
                        }
                        else
                        {
                            // When the relocated file does not exist, the whole img tag is removed
                            // from the description.
                            content = content.Replace(item.Value, "");
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return content;
        }


        /// <summary>
        /// Returns the path to use for one image source. An existing local file is copied into
        /// targetPath under a new GUID name. Non-file URIs are returned unchanged. A blank input, a
        /// missing file or any failure, such as a relative path the Uri constructor rejects, yields
        /// an empty string. pairs maps a content hash to the copied path and is updated in place.
        /// </summary>
        public string MovePic(string sourceFile, string targetPath, Dictionary<string, string> pairs)
        {
            if (!(string.IsNullOrWhiteSpace(sourceFile)))
            {
                try
                {
                    var source = new Uri(sourceFile);
                    if (source.IsFile)
                    {
                        if (File.Exists(source.LocalPath))
                        {
                            var md5 = JSON.GTA.Utilities.ImageUtility.GetMD5HashFromFile(source.LocalPath);
                            string value;
                            // A file whose MD5 was seen earlier is not copied again; the earlier
                            // copy's path is returned.
                            if (pairs.TryGetValue(md5, out value))
                            {
                                return value;
                            }
                            // Keeps the original extension, so "a.png" becomes "<guid>.png".
                            var pic = Guid.NewGuid() + Path.GetExtension(source.LocalPath);
                            var targetFile = targetPath + "\\" + pic;
                            File.Copy(source.LocalPath, targetFile);
                            pairs.Add(md5, targetFile);
                            return targetFile;
                        }
                    }
                    else
                    {
                        return sourceFile;
                    }
                }
                catch
                {

                }

            }
            return string.Empty;
        }

        /// <summary>
        /// 图片转换
        /// </summary>
        /// <param name="url"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public string ImagesConverts(string url, string path)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return url;
            }

            if (url.Contains("http"))
            {
                return url;
            }

            var uri = new Uri(url);
            if (uri.IsFile)
            {
                return Path.Combine(path, uri.Segments.Last());
            }
            return url;
        }

        /// <summary>
        /// Copies every local image referenced by the HTML through MovePic and points the src
        /// attributes at the copies. Blank content returns an empty string.
        /// </summary>
        public string CopyDescriptionImage(string content, string targetPath, Dictionary<string, string> pairs)
        {
            if (string.IsNullOrWhiteSpace(content))
            {
                return string.Empty;
            }
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            var isImage = new Regex(@"<img.*?src=(['""])(.*?)\1.*?>", RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Multiline);
            var files = isImage.Matches(content);

            foreach (Match item in files)
            {
                var invalidPath = item.Groups[2].Value;
                if (string.IsNullOrEmpty(invalidPath))
                {
                    continue;
                }
                // copy

                var validPath = MovePic(invalidPath, targetPath, pairs);
                // When MovePic returns an empty string, every occurrence of the source text is
                // removed from the content.
                content = content.Replace(invalidPath, validPath);
            }
            return content;
        }

        /// <summary>
        /// Reads the first sheet into a table whose string columns follow cellNameList. It throws
        /// when any listed name is missing from the trimmed header row. The first header cell must
        /// hold text.
        /// </summary>
        public DataTable GenerateDataFromExcel(HSSFWorkbook workbook, List<string> cellNameList)
        {
            DataTable table = new DataTable("importTable");
            ISheet sheet = workbook.GetSheetAt(0);
            //第一行作为表头
            var Header = new List<string>();
            foreach (var cell in sheet.GetRow(0).Cells)
            {
                Header.Add(cell.StringCellValue.Trim());
            }
            //表头检查
            foreach (var name in cellNameList)
            {
                if (!Header.Contains(name.Trim()))
                {
                    throw new Exception(string.Format("没找到“{0}”列", name));
                }
            }

            // Columns are created in list order. Data cells are later placed by position, so the
            // cell at index i goes to column cellNameList[i] regardless of which header sits above
            // it.
            foreach (string cellName in cellNameList)
            {
                DataColumn tempCol = new DataColumn(cellName, typeof(string));
                table.Columns.Add(tempCol);
            }

            #region 新的方法
            //多条数据，忽略第0行
            for (int rowindex = 1; rowindex <= sheet.LastRowNum; rowindex++)
            {
                int colindex = 0;
                IRow rowTemp = sheet.GetRow(rowindex);
                if (rowTemp != null)
                {
                    // LastCellNum is one past the last cell index; cells 0 to 2 give 3. An empty
                    // row gives a value below 1 and is skipped by the check below.
                    int cellCount = rowTemp.LastCellNum;

                    // Caps the read at the number of listed columns, so extra cells on the right
                    // are ignored.
                    if (cellCount > cellNameList.Count)
                        cellCount = cellNameList.Count;
                    if (cellCount > 0)
                    {
                        DataRow rowData = table.NewRow();
                        for (int cellindex = 0; cellindex < cellCount; cellindex++)
                        {
                            ICell cell;
                            cell = rowTemp.GetCell(cellindex);
                            if (cell == null)
                            {
                                // A missing cell leaves its column DBNull; colindex still advances
                                // so later cells keep their positions.
                                colindex++;
                                continue;
                            }

                            try
                            {
                                // Each value is stored into a string column, so booleans and
                                // numbers end up as their text form.
                                switch (cell.CellType)
                                {
                                    case CellType.Boolean:
                                        rowData[cellNameList[colindex]] = cell.BooleanCellValue;
                                        break;
                                    case CellType.Error:
                                        rowData[cellNameList[colindex]] = cell.ErrorCellValue;
                                        break;
                                    case CellType.Numeric:
                                        rowData[cellNameList[colindex]] = cell.NumericCellValue;
                                        break;
                                    case CellType.String:
                                        rowData[cellNameList[colindex]] = cell.StringCellValue;
                                        break;
                                    case CellType.Formula:
                                        rowData[cellNameList[colindex]] = cell.NumericCellValue;
                                        break;
                                    default:
                                        rowData[cellNameList[colindex]] = cell.StringCellValue;
                                        break;
                                }
                            }
                            catch
                            {
                                // When the typed read fails, the cell's text is tried next, and an
                                // empty string is the last resort.
                                try
                                {
                                    rowData[cellNameList[colindex]] = cell.StringCellValue;
                                }
                                catch
                                {
                                    rowData[cellNameList[colindex]] = "";
                                }
                            }
                            colindex++;
                        }
                        table.Rows.Add(rowData);
                    }
                }
            }
            #endregion
            return table;
        }
    }
}
