/*
 * Creates NPOI workbooks by file extension and saves or restores the column layout of export
 * sheets as a small XML template. SaveTemplate writes one Sheet element per sheet with positional
 * attributes, and SetTemplate reads the same attributes back by position, matches columns by
 * title, selects them and copies their formatting. SetTemplate also reads a NewSheet layout, which
 * fills each sheet's ExcelManageDatas and then sorts it. Both readers pick the target sheet from
 * the second sheet attribute: "OrderPackage" is index 1, "OrderProduct" index 2, anything else
 * index 0.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.IO;
using System.Xml;

namespace JSON.GTA.Excel
{
    public static class ExcelUtility
    {
        public static IWorkbook CreateWorkbook(string extension)
        {
            IWorkbook workbook;
            // Matching is case-insensitive, so ".XLSX" works too; null and any other extension
            // throw ArgumentOutOfRangeException.
            switch (extension?.ToLower())
            {
                case ".xlsx":
                    workbook = new XSSFWorkbook();
                    break;
                case ".xls":
                    workbook = new HSSFWorkbook();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("extension");
            }

            return workbook;
        }

        /// <summary>
        /// Saves the sheets' selected columns as a template that SetTemplate reads back: each sheet its name, data source
        /// and row height, each column its id, title, tooltip, format, width, alignments and wrapping, in that order.
        /// </summary>
        public static void SaveTemplate(ExportSheet[] sheets, string filePath)
        {
            var doc = new XmlDocument();
            var root = doc.AppendChild(doc.CreateElement("Template"));
            foreach (var sheet in sheets)
            {
                var node = (XmlElement)root.AppendChild(doc.CreateElement("Sheet"));
                var columns = sheet.SelectedColumns;
                node.SetAttribute("Name", sheet.SheetName ?? string.Empty);
                node.SetAttribute("DataSource", sheet.DataSouece.ToString());
                // The sheet height is taken from the first selected column only, or 0 when none is
                // selected.
                node.SetAttribute("Height", (columns.Length > 0 ? columns[0].Height : 0).ToString());
                foreach (var column in columns)
                {
                    var item = (XmlElement)node.AppendChild(doc.CreateElement("Column"));
                    item.SetAttribute("Id", column.Id.ToString());
                    item.SetAttribute("Title", column.Title ?? string.Empty);
                    item.SetAttribute("Tooltip", column.Tooltip ?? string.Empty);
                    item.SetAttribute("Format", column.Format ?? string.Empty);
                    item.SetAttribute("Width", column.Width.ToString());
                    item.SetAttribute("Alignment", column.Alignment.ToString());
                    item.SetAttribute("VerticalAlignment", column.VerticalAlignment.ToString());
                    item.SetAttribute("WrapText", column.WrapText.ToString());
                }
            }
            // The target folder is created if missing; doc.Save replaces an existing file.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            doc.Save(filePath);
        }

        /// <summary>
        /// 设置表格列为存在过的模板
        /// </summary>
        /// <param name="sheets"></param>
        public static void SetTemplate(ExportSheet[] sheets, string filePath)
        {
            // A missing file leaves every sheet unchanged.
            if (File.Exists(filePath))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver the loader does not fetch external DTDs or entities referenced
                // by the file.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(filePath);
                // Files with Sheet elements use this layout; only when there are none is NewSheet
                // read.
                var Modulelist = xmlDoc.GetElementsByTagName("Sheet");
                if (Modulelist.Count > 0)
                {
                    foreach (XmlNode node in Modulelist)
                    {
                        var nodeattribute = node.Attributes;
                        int i = 0;
                        // Attributes are read by position: in the order SaveTemplate writes them,
                        // index 1 is DataSource and index 2 is Height.
                        var sheetName = nodeattribute[1].Value;
                        switch (sheetName)
                        {
                            case "OrderPackage": i = 1; break;
                            case "OrderProduct": i = 2; break;
                            default: break;
                        }
                        var childnodelist = node.ChildNodes;
                        for (int j = 0; j < childnodelist.Count; j++)
                        {
                            var childattributes = childnodelist[j].Attributes;
                            // Any bad entry is skipped on its own. This covers a title with no
                            // matching column (column is null), a non-numeric width, or an unknown
                            // alignment name, and the remaining columns still apply.
                            try
                            {
                                // Child nodes such as comments have no attributes and are skipped.
                                if (childattributes != null)
                                {
                                    // Columns are matched on the Title attribute at index 1; the
                                    // Id at index 0 is not read.
                                    var column = sheets[i].Columns.FirstOrDefaultForThread(s => s.Title == childattributes[1].Value);

                                    column.Title = childattributes[1].Value;
                                    column.Tooltip = childattributes[2].Value;
                                    column.Format = childattributes[3].Value;
                                    column.Width = int.Parse(childattributes[4].Value);
                                    // Every matched column gets the sheet-level height.
                                    column.Height = int.Parse(nodeattribute[2].Value);
                                    column.Alignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), childattributes[5].Value);
                                    column.VerticalAlignment = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), childattributes[6].Value);
                                    column.WrapText = bool.Parse(childattributes[7].Value);
                                    // Columns named in the file are selected; columns not in the
                                    // file keep their earlier selection here, unlike the NewSheet
                                    // layout, which clears every column first.
                                    column.IsSelected = true;
                                    var currentIndex = sheets[i].Columns.IndexOf(column);
                                    var targetIndex = j;
                                    // Example: a column at index 5 read as the third entry (j = 2)
                                    // moves to index 3; a column at index 1 read at j = 2 moves to
                                    // index 2.
                                    if (currentIndex > targetIndex)
                                    {
                                        targetIndex = targetIndex + 1;
                                    }

                                    sheets[i].Columns.Move(currentIndex, targetIndex);
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
                else
                {
                    Modulelist = xmlDoc.GetElementsByTagName("NewSheet");
                    foreach (XmlNode node in Modulelist)
                    {
                        var nodeattribute = node.Attributes;
                        int i = 0;

                        var sheetName = nodeattribute[1].Value.ToString();
                        switch (sheetName)
                        {
                            case "OrderPackage": i = 1; break;
                            case "OrderProduct": i = 2; break;
                            default: break;
                        }

                        // Every column is deselected first, so only those named in the file end up
                        // selected.
                        foreach (var item in sheets[i].Columns)
                        {
                            item.IsSelected = false;
                        }

                        var childnodelist = node.ChildNodes;
                        foreach (var item in childnodelist)
                        {
                            // 这不做判断，那些不存在的导不出来
                            var childattributes = ((XmlNode)item).Attributes;
                            // Each column whose title matches gets the settings, and each match
                            // adds one ExcelManageData entry pointing at that column.
                            foreach (var column in sheets[i].Columns)
                            {
                                if (column.Title == childattributes[1].Value)
                                {
                                    column.Title = childattributes[1].Value;
                                    column.Tooltip = childattributes[2].Value;
                                    column.Format = childattributes[3].Value;
                                    // No try surrounds these parses, so a bad width, height,
                                    // alignment or flag throws out of SetTemplate.
                                    column.Width = int.Parse(childattributes[4].Value);
                                    column.Height = int.Parse(nodeattribute[2].Value);
                                    column.Alignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), childattributes[5].Value);
                                    column.VerticalAlignment = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), childattributes[6].Value);
                                    column.WrapText = bool.Parse(childattributes[7].Value);
                                    column.IsSelected = true;
                                    // The collection is replaced with a new one whenever it fails
                                    // IsEmptyAndGreaterThanZero; otherwise the entry is appended
                                    // to the existing one.
                                    if (!sheets[i].ExcelManageDatas.IsEmptyAndGreaterThanZero())
                                    {
                                        sheets[i].ExcelManageDatas = new System.Collections.ObjectModel.ObservableCollection<ExcelManageData>();
                                    }

                                    sheets[i].ExcelManageDatas.Add(new ExcelManageData() { Sheet = column });
                                }
                            }
                        }
                        ////排序
                        sheets[i].SortDatas();
                    }
                }
            }
        }
    }
}
