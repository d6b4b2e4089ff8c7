using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using JSON.GTA.Entity;
using NPOI.SS.UserModel;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// Reads an Excel sheet for an import and turns its rows into objects through the column mapping.
    /// </summary>
    public class ImportExcelBLL
    {
        /// <summary>
        /// The first sheet as text: the first row gives the column names, the table is named after the sheet.
        /// </summary>
        public static DataTable ReadSheet(string file)
        {
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var workbook = WorkbookFactory.Create(stream);
                var sheet = workbook.GetSheetAt(0);
                var table = new DataTable(sheet.SheetName);
                var header = sheet.GetRow(sheet.FirstRowNum);
                var formatter = new DataFormatter();
                for (int c = 0; header != null && c < header.LastCellNum; c++)
                {
                    var name = formatter.FormatCellValue(header.GetCell(c)).Trim();
                    table.Columns.Add(table.Columns.Contains(name) || name.Length == 0 ? name + "_" + c : name, typeof(string));
                }
                for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
                {
                    var row = sheet.GetRow(r);
                    if (row == null) continue;
                    var values = new object[table.Columns.Count];
                    for (int c = 0; c < values.Length; c++)
                    {
                        values[c] = formatter.FormatCellValue(row.GetCell(c));
                    }
                    if (values.All(v => string.IsNullOrWhiteSpace((string)v))) continue;
                    table.Rows.Add(values);
                }
                return table;
            }
        }

        /// <summary>
        /// One T a row: each mapped column's text goes to the property the mapping names, converted
        /// to its type (an empty cell leaves the property's default).
        /// </summary>
        public T[] GetTableSource<T>(IEnumerable<ExcelMappingColumn> columns, DataTable table) where T : new()
        {
            var mapped = columns.Where(c => !string.IsNullOrEmpty(c.ExcelName) && table.Columns.Contains(c.ExcelName))
                .Select(c => new { c.ExcelName, Property = typeof(T).GetProperty(c.PropertyName) })
                .Where(c => c.Property != null && c.Property.CanWrite)
                .ToArray();
            var result = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                var item = new T();
                foreach (var column in mapped)
                {
                    var text = row[column.ExcelName] as string;
                    if (string.IsNullOrWhiteSpace(text)) continue;
                    var type = Nullable.GetUnderlyingType(column.Property.PropertyType) ?? column.Property.PropertyType;
                    if (type == typeof(string))
                    {
                        column.Property.SetValue(item, text);
                    }
                    else if (typeof(IConvertible).IsAssignableFrom(type))
                    {
                        column.Property.SetValue(item, Convert.ChangeType(text.Trim(), type));
                    }
                }
                result.Add(item);
            }
            return result.ToArray();
        }
    }
}
