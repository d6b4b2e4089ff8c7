/*
 * Describes Excel export columns and sheets and writes typed values and images into NPOI
 * workbooks. ExportColumn holds a column's type, layout, platform flags and UI selection state,
 * and it doubles as an attribute on enum members that CreateItems turns into numbered columns.
 * ExportSheet owns a set of columns, groups them for display and tracks template rows in
 * ExcelManageDatas. On Export it maps the chosen columns through a caller delegate to ExcelColumn
 * instances. ExcelColumn reads values through delegates, fills cells, builds styles and loads
 * downloaded images into the workbook; images must be in the shared picture map before image cells
 * are written, because only mapped URLs are drawn.
 */
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace JSON.GTA.Excel
{
    /// <summary>
    /// Excel列信息
    /// </summary>
    public class ExportColumn : Attribute, INotifyPropertyChanged
    {
        /// <summary>
        /// 属性更改操作
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 是否启用
        /// </summary>
        private string _isShow;

        /// <summary>
        /// 是否被选中（导出用）
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// 是否可用
        /// </summary>
        private bool _isEnable = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExportColumn()
        {
        }

        /// <summary>
        /// Fills layout defaults per cell type. Strings are 200 wide, left-aligned and wrapped;
        /// numbers and integers are 120 wide and right-aligned; dates are 160 wide and centered
        /// with a date-time format; images are centered. Boolean and any other type keep zero width
        /// and the default alignment, and every type is vertically centered.
        /// </summary>
        public ExportColumn(ExcelColumnType type)
        {
            switch (type)
            {
                case ExcelColumnType.String:
                    this.Width = 200;
                    this.Alignment = HorizontalAlignment.Left;
                    this.WrapText = true;
                    break;

                case ExcelColumnType.Numeric:
                    this.Width = 120;
                    this.Alignment = HorizontalAlignment.Right;
                    break;

                case ExcelColumnType.Int:
                    // Each # is a digit placeholder, so values show rounded to a whole number with
                    // no decimals or thousands separator.
                    this.Format = "########################";
                    this.Width = 120;
                    this.Alignment = HorizontalAlignment.Right;
                    break;

                case ExcelColumnType.DataTime:
                    this.Format = "yyyy-MM-dd HH:mm:ss";
                    this.Width = 160;
                    this.Alignment = HorizontalAlignment.Center;
                    break;

                case ExcelColumnType.Image:
                    this.Alignment = HorizontalAlignment.Center;
                    break;
            }
            this.VerticalAlignment = VerticalAlignment.Center;
            this.Type = type;
        }

        /// <summary>
        /// 指定属性委托
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are kept in _propertyChanged, which is marked NonSerialized so that binary
            // serialization of a column does not try to serialize its subscribers.
            add
            {
                this._propertyChanged += value;
            }

            remove
            {
                this._propertyChanged -= value;
            }
        }

        /// <summary>
        /// Builds columns from enum members that carry an ExportColumn attribute, which is possible
        /// because ExportColumn derives from Attribute. Members without the attribute are skipped.
        /// Each found attribute is copied with Id set to the member's integer value. Example:
        /// passing members valued 3 and 7, where only 7 is annotated, returns one column with Id 7.
        /// A TEnum that is not an enum throws ArgumentOutOfRangeException carrying the type's full
        /// name.
        /// </summary>
        public static ExportColumn[] CreateItems<TEnum>(params TEnum[] items)
            where TEnum : struct
        {
            Type type = typeof(TEnum);
            if (type.IsEnum)
            {
                List<ExportColumn> results = new List<ExportColumn>();
                ExportColumn data;
                foreach (TEnum item in items)
                {
                    if (ReflectionHepler.TryGetCustomAttribute<ExportColumn>(type, item.ToString(), out data))
                    {
                        // Id can only be set through the private copy constructor, so the
                        // attribute data is copied into a new instance.
                        results.Add(new ExportColumn(Convert.ToInt32(item), data));
                    }
                }
                return results.ToArray();
            }
            throw new ArgumentOutOfRangeException(type.FullName);
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// 类型
        /// </summary>
        public ExcelColumnType Type { get; private set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 提示
        /// </summary>
        public string Tooltip { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 显示格式
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// 水平对齐
        /// </summary>
        public HorizontalAlignment Alignment { get; set; }

        /// <summary>
        /// 垂直对齐
        /// </summary>
        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// 是否换行
        /// </summary>
        public bool WrapText { get; set; }

        /// <summary>
        /// 是否子对象
        /// </summary>
        public ChildType ChildObj { get; set; }

        /// <summary>
        /// 是否阿里国际站
        /// </summary>
        public bool IsAli { get; set; }

        /// <summary>
        /// 是否1688
        /// </summary>
        public bool IsDH { get; set; }

        /// <summary>
        /// 是否wish
        /// </summary>
        public bool IsWish { get; set; }

        /// <summary>
        /// 是否ebay
        /// </summary>
        public bool IsEbay { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public string IsShow
        {
            get
            {
                return _isShow;
            }
            set
            {
                // Raises a notification only on a real change, as IsEnable and IsSelected also do,
                // so assigning the same value again does not refresh bindings.
                if (_isShow != value)
                {
                    _isShow = value;
                    OnPropertyChanged("IsShow");
                }
            }
        }

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return _isEnable;
            }
            set
            {
                if (_isEnable != value)
                {
                    _isEnable = value;
                    OnPropertyChanged("IsEnable");
                }
            }
        }

        /// <summary>
        /// 是否被选中（导出用）
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// 列属性通知
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the null-conditional call does nothing.
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Copy used by CreateItems. Every setting is copied except IsEnable, so copies start
        /// enabled. IsShow and IsSelected go through their setters, but nothing can be subscribed
        /// to a new object yet, so no events fire.
        /// </summary>
        private ExportColumn(int id, ExportColumn data)
        {
            this.Id = id;
            this.Type = data.Type;
            this.Title = data.Title;
            this.Tooltip = data.Tooltip;
            this.Width = data.Width;
            this.Height = data.Height;
            this.Format = data.Format;
            this.Alignment = data.Alignment;
            this.VerticalAlignment = data.VerticalAlignment;
            this.WrapText = data.WrapText;
            this.ChildObj = data.ChildObj;
            this.IsAli = data.IsAli;
            this.IsDH = data.IsDH;
            this.IsWish = data.IsWish;
            this.IsEbay = data.IsEbay;
            this.IsShow = data.IsShow;
            this.IsSelected = data.IsSelected;
        }
    }

    /// <summary>
    /// 导出Sheet
    /// </summary>
    public class ExportSheet : INotifyPropertyChanged
    {
        /// <summary>
        /// 所有字段
        /// </summary>
        public ObservableCollection<ExportColumn> Columns { get; private set; }

        /// <summary>
        /// 是否有某个字段被选中（导出用）
        /// </summary>
        public bool IsSelected => System.Linq.Enumerable.FirstOrDefault(Columns, c => c.IsSelected) != null;

        /// <summary>
        /// 所有选中字段
        /// </summary>
        public ExportColumn[] SelectedColumns =>
                System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(this.Columns, c => c.IsSelected));

        /// <summary>
        /// 数据源类型
        /// </summary>
        public ExportDataSource DataSouece { get; private set; }

        /// <summary>
        /// 页签名称
        /// </summary>
        public string SheetName { get; set; }

        /// <summary>
        /// Handler list for PropertyChanged. Only the ExcelManageDatas and DisplayDatas setters
        /// raise notifications; SheetName changes silently, and IsSelected and SelectedColumns are
        /// recomputed on each read.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Rows used when Export is called with isNew: each row's Sheet supplies a column, and
        /// Number holds its position after SortDatas.
        /// </summary>
        private ObservableCollection<ExcelManageData> _excelManageDatas = new ObservableCollection<ExcelManageData>();
        public ObservableCollection<ExcelManageData> ExcelManageDatas
        {
            get { return _excelManageDatas; }
            set
            {
                if (_excelManageDatas != value)
                {
                    _excelManageDatas = value;
                    this.OnPropertyChanged("ExcelManageDatas");
                }
            }
        }
        /// <summary>
        /// Columns grouped for display and keyed by a display name. The constructor builds it once,
        /// and it stays null if building failed.
        /// </summary>
        public Dictionary<string, ExportColumn[]> DisplayDatas
        {
            get { return _displayDatas; }
            set
            {
                if (_displayDatas != value)
                {
                    _displayDatas = value;
                    this.OnPropertyChanged("DisplayDatas");
                }
            }
        }
        private Dictionary<string, ExportColumn[]> _displayDatas;


        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dataSouece">数据源类型</param>
        /// <param name="columns">格列组</param>
        public ExportSheet(ExportDataSource dataSouece, params ExportColumn[] columns)
        {
            // An empty column list is rejected with the same ArgumentNullException as null.
            if (columns == null || columns.Length == 0) throw new ArgumentNullException(nameof(columns));
            this.DataSouece = dataSouece;
            this.SheetName = DisplayHelper.GetDisplayName(dataSouece);
            this.Columns = new ObservableCollection<ExportColumn>(columns);
            try
            {
                var downData = new Dictionary<string, ExportColumn[]>();
                // Groups columns by ChildObj. The group with key zero is named after the data
                // source, and each other group after its child type. Example: two columns with key
                // zero and one with another child type give two entries: the source name with two
                // columns and the child name with one.
                foreach (var item in System.Linq.Enumerable.GroupBy(this.Columns, o => o.ChildObj))
                {
                    // If two groups get the same display name, Add throws. The catch then discards
                    // the partly built dictionary, because DisplayDatas is assigned only after the
                    // loop, so it stays null.
                    if (item.Key != 0)  
                        downData.Add(DisplayHelper.GetDisplayName(item.Key), System.Linq.Enumerable.ToArray(item));
                    else
                        downData.Add(DisplayHelper.GetDisplayName(this.DataSouece), System.Linq.Enumerable.ToArray(item));
                }
                this.DisplayDatas = downData;
            }
            catch (Exception)
            {
            }

        }
        #endregion

        /// <summary>
        /// INotifyPropertyChanged实现
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
        /// <summary>
        /// INotifyPropertyChanged实现
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this._propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Numbers the ExcelManageDatas rows 1, 2, 3 and so on in collection order once the
        /// IsEmptyAndGreaterThanZero check passes. Call it after reordering so that Number matches
        /// position.
        /// </summary>
        public void SortDatas()
        {
            if (this.ExcelManageDatas.IsEmptyAndGreaterThanZero())
            {
                int i = 1;
                foreach (var item in this.ExcelManageDatas)
                {
                    item.Number = i;
                    i++;
                }
            }

        }
        /// <summary>
        /// 导出Sheet
        /// </summary>
        /// <typeparam name="TData">数据实体类型</typeparam>
        /// <param name="workbook">导出文件</param>
        /// <param name="datas">导出数据</param>
        /// <param name="pictureMap">图片缓存列表</param>
        /// <param name="getExcelColumn">获取Excel列适配函数</param>
        public void Export<TData>(IWorkbook workbook, TData[] datas, ref Dictionary<string, int> pictureMap, Func<ExportColumn, ExcelColumn<TData>> getExcelColumn, bool isNew = false)
        {
            // Every argument is required, and an empty data array throws ArgumentNullException
            // just as a null one does.
            if (workbook == null) throw new ArgumentNullException(nameof(workbook));
            if (datas == null || datas.Length == 0) throw new ArgumentNullException(nameof(datas));
            if (getExcelColumn == null) throw new ArgumentNullException(nameof(getExcelColumn));
            if (pictureMap == null) throw new ArgumentNullException(nameof(pictureMap));
            // isNew picks the column source. With isNew set it uses the Sheet of each
            // ExcelManageDatas row, in that list's order; otherwise it uses only the selected
            // Columns, in collection order. Either way the caller's delegate turns each
            // ExportColumn into a typed ExcelColumn, and ExcelSheet writes the sheet under
            // SheetName.
            if (isNew)
            {
                var excelColumns = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(this.ExcelManageDatas, c => getExcelColumn(c.Sheet)));
                var sheet = new ExcelSheet<TData>(this.SheetName, excelColumns);
                // pictureMap is passed by ref so that picture indexes added while this sheet is
                // written stay in the caller's map. LoadImages skips URLs already in it, so one
                // map reused across sheets adds each picture once.
                sheet.Export(workbook, datas, ref pictureMap);
            }
            else
            {
                var excelColumns = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(this.SelectedColumns, c => getExcelColumn(c)));
                var sheet = new ExcelSheet<TData>(this.SheetName, excelColumns);
                sheet.Export(workbook, datas, ref pictureMap);
            }
        }

        /// <summary>
        /// 按模板行的样式插入行
        /// </summary>
        /// <param name="sheet">页签</param>
        /// <param name="插入行">插入位置</param>
        /// <param name="插入行总数">插入行数</param>
        /// <param name="源格式行">模板行</param>
        public static void MyInsertRow(ISheet sheet, int 插入行, int 插入行总数, IRow 源格式行)
        {
            // 将插入行后原有记录下移
            sheet.ShiftRows(插入行, sheet.LastRowNum, 插入行总数, true, false);
            // Example: inserting 3 rows at index 5 moves the old row 5 onward to 8 onward, the
            // loop creates rows 6 and 7, and row 5 is created last; with a count of 1 the loop
            // does not run. New cells copy only the template cell's style and type, never its
            // value, and template columns without a cell stay empty.
            IRow toBeCopyedRow = null;
            // The loop fills rows insertAt+1 through insertAt+count-1. The row at insertAt is
            // handled separately below, made anew (a .xlsx sheet keeps no row there after the shift).
            for (int curRowNo = 插入行; curRowNo < 插入行 + 插入行总数 - 1; curRowNo++)
            {
                IRow curRow = null;
                ICell curCell = null;
                // 创建新行
                curRow = sheet.CreateRow(curRowNo + 1);
                //这里本来copy的是之前模板中的行，需要对行的每项样式和属性都进行copy覆盖，否则复制行的背景色等属性无法插入
                for (int colNo = 源格式行.FirstCellNum; colNo < 源格式行.LastCellNum; colNo++)
                {
                    // LastCellNum is one past the last cell index, so the strict comparison visits
                    // every cell, and an empty template row gives no columns.
                    curCell = 源格式行.GetCell(colNo);
                    if (curCell != null)
                    {
                        ICell newCell = curRow.CreateCell(colNo);
                        newCell.CellStyle = curCell.CellStyle;
                        newCell.SetCellType(curCell.CellType);
                    }
                }
            }
            // 插入行
            toBeCopyedRow = sheet.CreateRow(插入行);
            ICell tobeCopyedCell = null;
            // 复制设计行中的所有记录
            for (int colNo = 源格式行.FirstCellNum; colNo < 源格式行.LastCellNum; colNo++)
            {
                tobeCopyedCell = 源格式行.GetCell(colNo);
                if (tobeCopyedCell != null)
                {
                    ICell curCell = toBeCopyedRow.CreateCell(colNo);
                    curCell.CellStyle = tobeCopyedCell.CellStyle;
                    curCell.SetCellType(tobeCopyedCell.CellType);
                }
            }
        }
    }
    /// <summary>
    /// 导出数据模板类
    /// </summary>
    public class ExcelManageData : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this._propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Display position, set by ExportSheet.SortDatas.
        /// </summary>
        private int _number;
        public int Number
        {
            get { return _number; }
            set
            {
                if (this._number != value)
                {
                    this._number = value;
                    this.OnPropertyChanged("Number");
                }
            }
        }
        /// <summary>
        /// The column this row exports. The setter compares by reference, so assigning an
        /// equal-looking copy still raises a change.
        /// </summary>
        private ExportColumn _sheet;
        public ExportColumn Sheet
        {
            get { return _sheet; }
            set
            {
                if (_sheet != value)
                {
                    _sheet = value;
                    this.OnPropertyChanged("Sheet");
                }

            }
        }
    }

    /// <summary>
    /// Excel列的信息及功能
    /// </summary>
    /// <typeparam name="TData">数据实体类型</typeparam>
    public class ExcelColumn<TData>
    {
        /// <summary>
        /// _getValue reads a row's value; for child columns that value is the collection of child
        /// items, and _getChildValue reads each item's value. _getChildValue stays null when the
        /// two-argument constructor is used.
        /// </summary>
        private readonly Func<TData, object> _getValue;
        private readonly Func<object, object> _getChildValue;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="property">列定义</param>
        /// <param name="getValue">获取值委托</param>
        public ExcelColumn(ExportColumn property, Func<TData, object> getValue)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            if (getValue == null) throw new ArgumentNullException(nameof(getValue));
            this.Property = property;
            this._getValue = getValue;
        }

        /// <summary>
        /// 构造函数（子结构列）
        /// </summary>
        /// <param name="property">列定义</param>
        /// <param name="getValue">获取值委托</param>
        /// <param name="getChildValue">获取值委托</param>
        public ExcelColumn(ExportColumn property, Func<TData, object> getValue, Func<object, object> getChildValue)
            : this(property, getValue)
        {
            if (getChildValue == null) throw new ArgumentNullException(nameof(getChildValue));
            this._getChildValue = getChildValue;
        }

        /// <summary>
        /// 列定义
        /// </summary>
        public ExportColumn Property { get; private set; }

        /// <summary>
        /// 通过数据获取列值
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns>数据</returns>
        public object GetValue(TData data)
        {
            return this._getValue(data);
        }

        /// <summary>
        /// 设置Excel单元格值
        /// </summary>
        /// <param name="cell">Excel单元格</param>
        /// <param name="data">数据</param>
        /// <param name="pictureMap">插入之后的图片ID</param>
        internal void SetCellValue(ICell cell, TData data, ref Dictionary<string, int> pictureMap)
        {
            // Chosen when a TData row is passed: the value comes straight from the row through
            // _getValue.
            this.setCellValue(cell, this._getValue(data), ref pictureMap);
        }

        /// <summary>
        /// 设置Excel单元格值
        /// </summary>
        /// <param name="cell">Excel单元格</param>
        /// <param name="childData">子结构数据</param>
        /// <param name="pictureMap">插入之后的图片ID</param>
        internal void SetCellValue(ICell cell, object childData, ref Dictionary<string, int> pictureMap)
        {
            // Overload for child items. It reads the value with _getChildValue, so it needs the
            // three-argument constructor; otherwise the null delegate throws
            // NullReferenceException.
            this.setCellValue(cell, this._getChildValue(childData), ref pictureMap);
        }

        protected void setCellValue(ICell cell, object val, ref Dictionary<string, int> pictureMap)
        {
            switch (this.Property.Type)
            {
                ///字符串单元格数据类型
                case ExcelColumnType.String:
                    cell.SetCellType(CellType.String);
                    cell.SetCellValue((val as string) ?? val?.ToString());
                    return;
                ///数字单元格数据类型（根据栏位定义的format可设置数据长度以及数据格式）
                case ExcelColumnType.Int:
                case ExcelColumnType.Numeric:
                    cell.SetCellType(CellType.Numeric);
                    cell.SetCellValue(Convert.ToDouble(val));
                    return;
                ///日期单元格数据类型
                case ExcelColumnType.DataTime:
                    cell.SetCellType(CellType.Numeric);
                    var dataTime = val as DateTime?;
                    if (dataTime != null)
                    {
                        cell.SetCellValue((DateTime)dataTime);
                        return;
                    }
                    break;

                ///逻辑值单位格数据类型
                case ExcelColumnType.Boolean:
                    cell.SetCellType(CellType.Boolean);
                    var b = val as bool?;
                    if (b != null)
                    {
                        cell.SetCellValue((bool)b);
                        return;
                    }
                    break;

                ///图片单元格数据类型
                case ExcelColumnType.Image:
                    var url = val as string;
                    int index;
                    // Only URLs already in pictureMap are drawn, so LoadImages must run before
                    // cells are written. Unknown or blank URLs leave the cell empty.
                    if (!string.IsNullOrWhiteSpace(url) && pictureMap.TryGetValue(url, out index))
                    {
                        var drawing = cell.Sheet.CreateDrawingPatriarch();
                        // Zero offsets from this cell's top-left corner to the next column and row
                        // make the picture fill exactly this one cell, and MoveAndResize keeps it
                        // fitted when the row or column is resized.
                        var anchor = drawing.CreateAnchor(0, 0, 0, 0, cell.ColumnIndex, cell.RowIndex, cell.ColumnIndex + 1, cell.RowIndex + 1);
                        anchor.AnchorType = AnchorType.MoveAndResize;
                        drawing.CreatePicture(anchor, index);
                    }
                    break;
            }
        }

        /// <summary>
        /// 生成CellStyle
        /// </summary>
        /// <param name="workbook"></param>
        /// <returns></returns>
        internal virtual ICellStyle CreateCellStyle(IWorkbook workbook)
        {
            // Builds a new style on each call from the column's format, alignment and wrap
            // setting. The data format is set only when Format is non-empty; otherwise the
            // workbook default stays.
            ICellStyle style = workbook.CreateCellStyle();
            if (!string.IsNullOrEmpty(this.Property.Format))
            {
                IDataFormat format = workbook.CreateDataFormat();
                style.DataFormat = format.GetFormat(this.Property.Format);
            }
            style.Alignment = this.Property.Alignment;
            style.VerticalAlignment = this.Property.VerticalAlignment;
            style.WrapText = this.Property.WrapText;
            return style;
        }

        /// <summary>
        /// 生成图片缓存列表
        /// </summary>
        /// <param name="workbook"></param>
        /// <param name="datas"></param>
        /// <param name="pictureMap"></param>
        internal void LoadImages(IWorkbook workbook, TData[] datas, ref Dictionary<string, int> pictureMap)
        {
            // Collects distinct, non-blank image URLs from every row, or for child columns from
            // every child item of every row. It then downloads them in one batch and adds each
            // usable image to the workbook, recording its picture index under the URL in
            // pictureMap.
            var urls = new List<string>();
            if (this.Property.ChildObj != ChildType.None)
            {
                foreach (var data in datas)
                {
                    // Rows whose value is null or not enumerable contribute nothing.
                    var childDatas = this._getValue(data) as System.Collections.IEnumerable;
                    if (childDatas != null)
                    {
                        foreach (var item in childDatas)
                        {
                            var url = this._getChildValue(item) as string;
                            if (!string.IsNullOrWhiteSpace(url) && !urls.Contains(url))
                            {
                                urls.Add(url);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var data in datas)
                {
                    var url = this._getValue(data) as string;
                    if (!string.IsNullOrWhiteSpace(url) && !urls.Contains(url))
                    {
                        urls.Add(url);
                    }
                }
            }
            foreach (var info in ImageUtility.BatchDownload(urls))
            {
                // Skips failed downloads, missing files and URLs already mapped, so a map shared
                // across columns or sheets adds each picture once.
                if (info.Status == DownloadStatus.Success && !string.IsNullOrWhiteSpace(info.DownloadFile)
                    && File.Exists(info.DownloadFile) && !pictureMap.ContainsKey(info.UriString))
                {
                    var image = File.ReadAllBytes(info.DownloadFile);
                    PictureType type;
                    // The picture type comes from the file's contents, not its URL. Only JPG, GIF,
                    // PNG and BMP are accepted; the continue in default skips any other type and
                    // moves on to the next download.
                    switch (FileUtility.GetFileType(image))
                    {
                        case FileType.JPG:
                            type = PictureType.JPEG;
                            break;
                        case FileType.GIF:
                            type = PictureType.GIF;
                            break;
                        case FileType.PNG:
                            type = PictureType.PNG;
                            break;
                        case FileType.bmp:
                            type = PictureType.BMP;
                            break;
                        default:
                            continue;
                    }
                    var index = workbook.AddPicture(image, type);
                    pictureMap[info.UriString] = index;
                }
            }
        }
    }
}
