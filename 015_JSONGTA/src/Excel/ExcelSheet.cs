/*
 * Writes an array of records into one NPOI sheet described by ExcelColumn definitions: a header
 * row of titles, then data rows, with a child collection of each record spread over extra rows.
 * Image columns load their pictures before any row is written, and the picture map passed by
 * reference is handed to every LoadImages and SetCellValue call. Row height comes from the tallest
 * column, and column widths are set after all rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NPOI.SS.UserModel;

namespace JSON.GTA.Excel
{
    public class ExcelSheet<TData>
    {
        private string _sheetName;

        /// <summary>
        /// The constructor always overwrites this, so 19 is never the height of a constructed
        /// sheet.
        /// </summary>
        private int _rowHeight = 19;

        public ExcelSheet(string sheetName, params ExcelColumn<TData>[] columns)
        {
            if (string.IsNullOrWhiteSpace(sheetName))
            {
                throw new ArgumentNullException("sheetName");
            }

            if (columns == null || columns.Length == 0)
            {
                throw new ArgumentNullException("columns");
            }

            SheetName = sheetName;
            Columns = columns;
            // The cast applies to the maximum before the multiply: a tallest Property.Height of 20
            // gives 300. Null columns and null heights are ignored by Max; if every height is
            // null, .Value throws.
            RowHeight = (short)Columns.Max(c => c?.Property?.Height).Value * 15;
        }

        public string SheetName
        {
            get
            {
                return _sheetName;
            }

            set
            {
                if (_sheetName != value)
                {
                    _sheetName = value;
                }
            }
        }

        public int RowHeight
        {
            get
            {
                return _rowHeight;
            }

            set
            {
                if (_rowHeight != value)
                {
                    _rowHeight = value;
                }
            }
        }

        public ExcelColumn<TData>[] Columns { get; private set; }

        public void Export(IWorkbook workbook, TData[] datas, ref Dictionary<string, int> pictureMap)
        {
            if (workbook == null)
            {
                throw new ArgumentNullException("workbook");
            }

            // An empty array throws the same as null.
            if (datas == null || datas.Length == 0)
            {
                throw new ArgumentNullException("datas");
            }

            // A blank SheetName falls back to "Sheet"; the constructor rejects a blank name, but
            // the setter accepts one later.
            var sheet = workbook.CreateSheet(string.IsNullOrWhiteSpace(SheetName) ? "Sheet" : SheetName);

            //header
            CreateHeaderRow(workbook, sheet);

            #region body
            //data
            var styles = CreateCellStyle(workbook);
            IRow row;
            ICell cell;
            // Runs before the row loop, so pictureMap is filled before any cell of an image column
            // is written.
            foreach (var column in Columns)
            {
                if (column.Property.Type == ExcelColumnType.Image)
                {
                    column.LoadImages(workbook, datas, ref pictureMap);
                }
            }

            // A RowHeight of 0 falls back to 1500.
            var height = RowHeight == 0 ? (short)1500 : (short)RowHeight;
            // Row 0 is the header, so data starts at row 1.
            var ir = 1;
            // childType lives outside the item loop. Once one child type is seen, every later item must
            // use that same type.
            var childType = ChildType.None;
            foreach (var data in datas)
            {
                row = sheet.CreateRow(ir);
                row.Height = height;

                // The collection is taken from the first child column reached; later child columns
                // read their values from the same child objects.
                IEnumerable childrens = null;
                for (var ic = 0; ic < Columns.Length; ic++)
                {
                    try
                    {
                        if (Columns[ic].Property.ChildObj == ChildType.None)
                        {
                            cell = row.CreateCell(ic);
                            if (styles[ic] != null)
                            {
                                cell.CellStyle = styles[ic];
                            }

                            // Each column has its own try, so a value that fails to write leaves
                            // just that cell as created and the row goes on.
                            Columns[ic].SetCellValue(cell, data, ref pictureMap);
                        }
                        else
                        {
                            if (childType == ChildType.None)
                            {
                                childType = Columns[ic].Property.ChildObj;
                            }
                            else if (childType != Columns[ic].Property.ChildObj)
                            {
                                // This is caught by the catch below, so a column of a second child
                                // type is simply left out.
                                throw new Exception("目前不支持同时导出多个子对象数据！");
                            }

                            if (childrens == null)
                            {
                                childrens = Columns[ic].GetValue(data) as IEnumerable;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // Example: a record with three children fills rows ir, ir+1 and ir+2, the first
                // child sharing the record's row, and ir advances by 3. An empty collection, or
                // none, advances by 1. Non-child cells appear only on the record's first row.
                if (childrens != null)
                {
                    int cell_count = 0;
                    foreach (var children in childrens)
                    {
                        if (cell_count > 0)
                        {
                            row = sheet.CreateRow(ir + cell_count);
                            row.Height = height;
                        }

                        for (var ic = 0; ic < Columns.Length; ic++)
                        {
                            if (Columns[ic].Property.ChildObj != ChildType.None)
                            {
                                cell = row.CreateCell(ic);
                                if (styles[ic] != null)
                                {
                                    cell.CellStyle = styles[ic];
                                }

                                Columns[ic].SetCellValue(cell, children, ref pictureMap);
                            }
                        }

                        cell_count++;
                    }

                    ir += cell_count;
                    if (cell_count == 0)
                    {
                        ir++;
                    }
                }
                else
                {
                    ir++;
                }
            }
            #endregion

            for (var ic = 0; ic < Columns.Length; ic++)
            {
                // NPOI widths are in 1/256 of a character, so a Width of 100 becomes 3200, about
                // 12.5 characters.
                sheet.SetColumnWidth(ic, Columns[ic].Property.Width * 32);
            }
        }

        private ICellStyle[] CreateCellStyle(IWorkbook workbook)
        {
            var styles = new ICellStyle[Columns.Length];
            for (var ic = 0; ic < Columns.Length; ic++)
            {
                styles[ic] = Columns[ic].CreateCellStyle(workbook);
            }

            return styles;
        }

        /// <summary>
        /// Row 0 holds each column's Title in column order, all sharing one bold, centred style.
        /// </summary>
        private void CreateHeaderRow(IWorkbook workbook, ISheet sheet)
        {
            var row = sheet.CreateRow(0);
            var style = CreateHeaderCellStyle(workbook);
            for (var ic = 0; ic < Columns.Length; ic++)
            {
                var cell = row.CreateCell(ic, CellType.String);
                cell.SetCellValue(Columns[ic].Property.Title);
                cell.CellStyle = style;
            }
        }

        private ICellStyle CreateHeaderCellStyle(IWorkbook workbook)
        {
            var cellStyle = workbook.CreateCellStyle();
            var font = workbook.CreateFont();
            // short.MaxValue is passed as the bold weight of the header font.
            font.Boldweight = short.MaxValue;
            cellStyle.SetFont(font);
            cellStyle.VerticalAlignment = VerticalAlignment.Center;
            cellStyle.Alignment = HorizontalAlignment.Center;
            return cellStyle;
        }
    }
}
