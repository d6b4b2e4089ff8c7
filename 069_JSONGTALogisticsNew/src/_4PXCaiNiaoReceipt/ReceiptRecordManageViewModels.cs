/*
 * Loads every 4PX receipt record through ThreadProxy and exports one record's parcels to an Excel
 * file. Loads raises IsWaiting with a wait message, hands load to ThreadProxy as the work and
 * CallbackMethod as the completion, and the callback clears the wait state and then either shows
 * the error or stores the records. After storing the records, it gathers the distinct shops of all
 * their parcels into CurrentShops. Each property setter raises PropertyChanged only when the new
 * value differs.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.DAL;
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

namespace JSON.GTA.LogisticsNew._4PXCaiNiaoReceipt
{
    public class ReceiptRecordManageViewModels : INotifyPropertyChanged
    {
        public ReceiptRecordManageViewModels()
        {
            // Loading starts as soon as the instance is built, so the wait state is already set
            // when the constructor returns.
            this.Loads();
        }

        /// <summary>
        /// The PropertyChanged accessors add and remove handlers on this field, and
        /// OnPropertyChanged invokes it.
        /// </summary>
        [NonSerialized] private PropertyChangedEventHandler _propertyChanged;

        public void Loads()
        {
            this.IsWaiting = true;
            this.WaitMessage = "正在加载数据.....";
            // IsWaiting and WaitMessage are set before the call, so the wait display stays on
            // until CallbackMethod clears them.
            ThreadProxy.Execute<List<FourPXReceiptRecord>>((Func<List<FourPXReceiptRecord>>)this.load, new Action<ThreadProxyCallbackResult>(this.CallbackMethod), null);
        }

        private List<FourPXReceiptRecord> _receiptRecords;

        public List<FourPXReceiptRecord> ReceiptRecords
        {
            get { return _receiptRecords; }
            set
            {
                if (this._receiptRecords != value)
                {
                    this._receiptRecords = value;
                    this.OnPropertyChanged("ReceiptRecords");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }


        /// <summary>
        /// Process.Start with a file name opens it with the program associated with its type. Any
        /// exception, such as no associated program, is caught and shown as a message.
        /// </summary>
        public static void Open(string fileName)
        {
            if (MessageBoxHelper.ConfirmYesNo("是否打开当前文档？", (Window)null))
            {
                try
                {
                    Process.Start(fileName);
                }
                catch
                {
                    MessageBoxHelper.ShowMessage(string.Format("无法打开文件：{0}，请检查是否安装相关软件", fileName));
                }
            }
        }

        /// <summary>
        /// The wait state is cleared before the error check, so the wait display ends on failure
        /// too. On error, ReceiptRecords and CurrentShops keep their previous values.
        /// </summary>
        private void CallbackMethod(ThreadProxyCallbackResult result)
        {
            IsWaiting = false;
            this.WaitMessage = "";
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }

            ReceiptRecords = (List<FourPXReceiptRecord>)result.Result;
            List<OnlineShop> list = new List<OnlineShop>();
            foreach (var LstValue in ReceiptRecords)
            {
                foreach (var sitem in LstValue.PackageRecords)
                {
                    // Shops are de-duplicated by ShopId, keeping the first instance met; a parcel
                    // without a CurrentShop adds none.
                    if (sitem.CurrentShop != null && list.FirstOrDefault(o => o.ShopId == sitem.CurrentShop.ShopId) == null)
                    {
                        list.Add(sitem.CurrentShop);
                    }
                }

            }
            // ToArray yields a new array, so the reference comparison in the CurrentShops setter
            // sees a change and notifies even when the same shops are found.
            CurrentShops = list.ToArray();

        }
        public List<FourPXReceiptRecord> load()
        {
            var da = new FourPXBig();
            // The result of GetList is copied into a List so it can be cast back in
            // CallbackMethod.
            return da.GetList().ToList();
        }

        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="pathName"></param>
        /// <param name="aliReceiptRecor"></param>
        public void CreateExcel(string pathName, FourPXReceiptRecord aliReceiptRecor)
        {
            // The column order here is the order passed to ExportColumn.CreateItems.
            // FunPackageRecords maps each of these ids to a getter.
            List<ExportColumn> listColumn = new List<ExportColumn>(
                ExportColumn.CreateItems(new ReceiptExcelColumn[]
                {
                    ReceiptExcelColumn.PackageID,
                    ReceiptExcelColumn.OrderWaybill,
                    ReceiptExcelColumn.OrderLPId,
                    ReceiptExcelColumn.ShopName
                }));
            ExportSheet st = new ExportSheet(ExportDataSource.FourPXPackageRecord, listColumn.ToArray());
            // FileMode.Create overwrites an existing file at pathName.
            using (var exportStream = new FileStream(pathName, FileMode.Create))
            {
                var workbook = ExcelUtility.CreateWorkbook(Path.GetExtension(pathName));
                Dictionary<string, int> dicSheetIndexs = new Dictionary<string, int>();
                // FunPackageRecords is passed as the factory that turns each ExportColumn into a
                // value getter for a FourPXPackageRecord.
                st.Export(workbook, aliReceiptRecor.PackageRecords.ToArray(), ref dicSheetIndexs, FunPackageRecords, false);
                // The sheet of either format (.xls or .xlsx, as the extension made the workbook).
                ISheet hssfSheet = workbook.GetSheetAt(workbook.ActiveSheetIndex);
                IRow srcRow = hssfSheet.GetRow(0);
                // The row insert starts at row 0 with a count of 3, using the current row 0 as the
                // template row. The lines below then write into rows 0 and 1.
                ExportSheet.MyInsertRow(hssfSheet, 0, 3, srcRow);
                // Cell 1 of row 0 gets the label, and cell 1 of row 1 gets the record's
                // BagCollectNo beneath it.
                hssfSheet.GetRow(0).CreateCell(1).SetCellValue("交接单号");
                hssfSheet.GetRow(1).CreateCell(1).SetCellValue(aliReceiptRecor.BagCollectNo);
                // The workbook is written into the stream while the using block still holds it
                // open; the stream is disposed when the block ends.
                workbook.Write(exportStream);
                workbook.Close();
            }
        }

        /// <summary>
        /// 赋值.
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        private ExcelColumn<FourPXPackageRecord> FunPackageRecords(ExportColumn column)
        {
            if (column == null)
                throw new ArgumentNullException("column");

            // The column's Id is cast to ReceiptExcelColumn. The cases cover the four ids that
            // CreateExcel requests.
            switch ((ReceiptExcelColumn)column.Id)
            {
                case ReceiptExcelColumn.OrderWaybill:
                    return new ExcelColumn<FourPXPackageRecord>(column, (o) => { return o.OrderNumber; });
                case ReceiptExcelColumn.OrderLPId:
                    return new ExcelColumn<FourPXPackageRecord>(column, (o) => { return o.LPLNumber; });
                case ReceiptExcelColumn.PackageID:
                    return new ExcelColumn<FourPXPackageRecord>(column, (o) => { return o.PackagerID; });
                case ReceiptExcelColumn.ShopName:
                    // A parcel without a CurrentShop gives a null value instead of throwing.
                    return new ExcelColumn<FourPXPackageRecord>(column, (o) => o.CurrentShop?.ToString());
                default:
                    // Any id not handled above gets no column factory.
                    return null;
            }
        }

        #region 属性
        private OnlineShop[] _currentShops;
        /// <summary>
        /// Holds the distinct shops gathered by CallbackMethod from all parcels of all records.
        /// </summary>
        public OnlineShop[] CurrentShops
        {
            get { return _currentShops; }
            set
            {
                if (_currentShops != value)
                {
                    _currentShops = value;
                    OnPropertyChanged("CurrentShops");
                }
            }
        }

        /// <summary>
        /// 等待窗口显示
        /// </summary>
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

        /// <summary>
        /// 等待窗口说明文案
        /// </summary>
        private string _waitMessage;
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                // The string comparison is by content, so assigning equal text raises no
                // notification.
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        private OnlineShop _currentShop;
        /// <summary>
        /// In this class, CurrentShop is only stored and announced; nothing here reads it.
        /// </summary>
        public OnlineShop CurrentShop
        {
            get { return _currentShop; }
            set
            {
                if (_currentShop != value)
                {
                    _currentShop = value;
                    OnPropertyChanged("CurrentShop");
                }
            }
        }


        private string _searchValue;
        /// <summary>
        /// In this class, SearchValue is only stored and announced; nothing here filters by it.
        /// </summary>
        public string SearchValue
        {
            get { return _searchValue; }
            set
            {
                if (_searchValue != value)
                {
                    _searchValue = value;
                    OnPropertyChanged("SearchValue");
                }
            }
        }
        #endregion


        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null check skips the call when no handler is attached.
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
