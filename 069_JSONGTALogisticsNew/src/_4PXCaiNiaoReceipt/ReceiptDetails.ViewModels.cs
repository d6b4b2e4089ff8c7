/*
 * Backs the receipt details window by holding one bag-level receipt record and a waiting flag with
 * its message, raising change notifications for each. CreateExcel writes that record's package
 * list into a new workbook through ExportSheet, using FunPackageRecords to supply the per-column
 * value for each package. It then inserts rows at the top of the active sheet for the bag number
 * and writes the workbook to the chosen file. Open asks the user before launching a file with the
 * shell.
 */
namespace JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt
{
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity.FourPXBig;
    using JSON.GTA.Excel;
    using JSON.GTA.Utilities;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;

    public class ReceiptDetailsViewModels : INotifyPropertyChanged
    {
        /// <summary>
        /// NonSerialized is placed on the delegate field that backs the event, so subscribed
        /// handlers are not carried along if the object is serialized.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// 当属性更改时发生.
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
        /// Raises the <see cref="INotifyPropertyChanged.PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the delegate is null, so the event is raised only when at least
            // one handler is attached.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }



        private FourPXReceiptRecord _ReceiptRecord;

        public FourPXReceiptRecord ReceiptRecord
        {
            get { return this._ReceiptRecord; }
            set
            {
                // Each setter raises PropertyChanged only when the value actually differs, so
                // assigning the same record again causes no binding refresh.
                if (this._ReceiptRecord != value)
                {
                    this._ReceiptRecord = value;
                    this.OnPropertyChanged("ReceiptRecord");
                }
            }
        }
        private bool _isWaiting;

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        private string _waitMessage;

        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }
        /// <summary>
        /// Nothing can be subscribed yet while the constructor runs, so no handler sees this first
        /// assignment.
        /// </summary>
        public ReceiptDetailsViewModels(FourPXReceiptRecord aliReceiptRecord)
        {
            this.ReceiptRecord = aliReceiptRecord;
        }


        public void CreateExcel(string pathName, FourPXReceiptRecord aliReceiptRecor)
        {
            // Builds one export column for each value of ReceiptExcelColumn, so every enum member
            // becomes a candidate column for FunPackageRecords to map.
            List<ExportColumn> columns = new List<ExportColumn>(ExportColumn.CreateItems(((ReceiptExcelColumn[])Enum.GetValues(typeof(ReceiptExcelColumn))).Cast<ReceiptExcelColumn>().ToArray()));
            var exportSheet = new ExportSheet(ExportDataSource.ReceiptRecords, columns.ToArray());
            // FileMode.Create overwrites any existing file at the path that was picked in the save
            // dialog.
            using (FileStream stream = new FileStream(pathName, FileMode.Create))
            {

                // Only the extension, such as ".xls" or ".xlsx", is passed in, so the workbook
                // format comes from the file name.
                var workbook = ExcelUtility.CreateWorkbook(Path.GetExtension(pathName));
                var counter = new Dictionary<string, int>();

                //同一个订单生成单个excel
                exportSheet.Export(workbook, aliReceiptRecor.PackageRecords.ToArray(), ref counter, FunPackageRecords, false);

                //插入行，记录大包单号
                ISheet sheet = workbook.GetSheetAt(workbook.ActiveSheetIndex);
                // The first row written by Export is read before the insert and handed to
                // MyInsertRow along with the insert position and count.
                IRow row = sheet.GetRow(0);
                ExportSheet.MyInsertRow(sheet, 0, 3, row);
                // GetRow(0) and GetRow(1) are used directly, so rows 0 and 1 must exist once
                // MyInsertRow returns; the label and the bag number both go into column index 1.
                sheet.GetRow(0).CreateCell(1).SetCellValue("大包单号");
                sheet.GetRow(1).CreateCell(1).SetCellValue(aliReceiptRecor.BagCollectNo);

                // Write has to happen while the stream is still open inside the using block, and
                // before the workbook is closed.
                workbook.Write(stream);
                workbook.Close();
                MessageBoxHelper.ShowMessage("导出成功.");
            }
        }

        /// <summary>
        /// 淘宝小包导出Excel委托
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        private ExcelColumn<FourPXPackageRecord> FunPackageRecords(ExportColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            // The column's numeric Id is cast back to ReceiptExcelColumn, and each case pairs that
            // column with a selector that reads one package field. For example, ShopName yields
            // CurrentShop.ToString().
            switch ((ReceiptExcelColumn)column.Id)
            {
                case ReceiptExcelColumn.OrderWaybill:
                    return new ExcelColumn<FourPXPackageRecord>(column, o =>
                    {
                        return o.OrderNumber;
                    });
                case ReceiptExcelColumn.OrderLPId:
                    return new ExcelColumn<FourPXPackageRecord>(column, o =>
                    {
                        return o.LPLNumber;
                    });
                case ReceiptExcelColumn.PackageID:
                    return new ExcelColumn<FourPXPackageRecord>(column, o =>
                    {
                        return o.PackagerID;
                    });
                case ReceiptExcelColumn.ShopName:
                    return new ExcelColumn<FourPXPackageRecord>(column, o =>
                    {
                        return o.CurrentShop.ToString();
                    });
                default:
                    // Ids without a case get a null selector instead of a column.
                    return null;
            }
        }


        public void Cancel()
        {
        }

        /// <summary>
        /// 打开文件.
        /// </summary>
        /// <param name="fileName">文件名称.</param>
        public static void Open(string fileName)
        {
            // Process.Start runs only after a Yes. Any exception it throws is caught and reported
            // together with the file name.
            if (MessageBoxHelper.ConfirmYesNo("是否打开当前文档？"))
            {
                try
                {
                    System.Diagnostics.Process.Start(fileName);
                }
                catch
                {
                    MessageBoxHelper.ShowMessage(string.Format("无法打开文件：{0}，请检查是否安装相关软件", fileName));
                }
            }
        }
    }
}
