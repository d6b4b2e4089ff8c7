/*
 * Builds the view model behind printing summary picking lists for a set of orders. The constructor
 * picks print settings, then counts the orders by product mix in the first delegate given to
 * ThreadProxy.Execute, publishing the counts as strings while IsWaiting is set. Print splits the
 * orders into groups according to InvoiceMergeType and flattens each group's product lines. For
 * each group, print builds a PDF from pages produced by PdfHelper.CreateSumInvoice. That file is
 * either saved at a user-chosen path or written to a cache file and sent to a printer, and the
 * settings are stored afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.BLL;
using JSON.GTA.LogisticsNew.BLL;

using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using System.IO;
using System.Windows;
using PdfPrintingNet;

namespace JSON.GTA.LogisticsNew.Views
{
    public class PrintInvoiceViewModel : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Delegate.Combine returns the added handler when the field is still null, and
                // removing the last handler sets the field back to null.
                _propertyChanged = (PropertyChangedEventHandler)
                    System.Delegate.Combine(_propertyChanged, value);
            }
            remove
            {
                _propertyChanged = (PropertyChangedEventHandler)
                    System.Delegate.Remove(_propertyChanged, value);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The field is null when no handler is attached, so raising is skipped.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool _isChoice;

        /// <summary>
        /// 是否是选中订单打印
        /// </summary>
        public bool IsChoice
        {
            get { return _isChoice; }
            set
            {
                // Assigning an equal value raises no PropertyChanged event.
                if (_isChoice != value)
                {
                    _isChoice = value;
                    this.OnPropertyChanged("IsChoice");
                }
            }
        }

        /// <summary>
        /// 系统设置业务逻辑
        /// </summary>
        public SettingBLL settingBLL { get; set; }

        /// <summary>
        /// 获取数据与持久化的Key
        /// </summary>
        public SettingKeys settingKeys = SettingKeys.发货拣货单;

        /// <summary>
        /// One PdfPrint instance serves every printer job. Its PrinterName is reassigned from the
        /// settings before each job.
        /// </summary>
        PdfPrintingNet.PdfPrint pdfprint = new PdfPrintingNet.PdfPrint("", "");

        /// <summary>
        /// 发货拣货单视图模型
        /// </summary>
        /// <param name="prints"></param>
        public PrintInvoiceViewModel(List<PrintOrderInfo> prints, bool isChoice)
        {
            IsChoice = isChoice;
            OrderInfos = prints;
            settingBLL = SettingBLL.CreateInstance();
            // Start from default settings. For selected-order printing, MergeProductType defaults
            // to 按规格.
            PrintSetting = new PrintInvoiceSettingModel() { };
            if (isChoice)
            {
                PrintSetting.MergeProductType = SumMergeProductTypeEnum.按规格;
            }
            var printSetting = settingBLL.GetSettingToJsonData<PrintInvoiceSettingModel>(settingKeys);
            // A stored setting replaces the defaults only when isChoice is true. Otherwise the
            // stored setting is read but ignored, and the defaults are used.
            if (printSetting != null && isChoice)
            {
                PrintSetting = printSetting;
            }

            IsWaiting = true;
            WaitMessage = "正在统计数据...";

            // The first delegate computes the counts. The second delegate clears IsWaiting once
            // the counting delegate has run.
            JSON.GTA.Utilities.ThreadProxy.Execute(() =>
            {
                int total = prints.Count;
                // The && short-circuits, so FirstOrDefault is only reached when exactly one line
                // exists and is never null. For example, one line of quantity 1 counts as
                // singular, one line of quantity 3 counts as most, and two lines count as
                // manyproducts whatever their quantities. An order with no lines counts in none of
                // the three, so the three counts can sum to less than total.
                int singular = prints.Where(s => s.ProductInfos.Count == 1 && s.ProductInfos.FirstOrDefault().Quantity == 1).Count();
                int most = prints.Where(s => s.ProductInfos.Count == 1 && s.ProductInfos.FirstOrDefault().Quantity > 1).Count();
                int manyproducts = prints.Where(s => s.ProductInfos.Count > 1).Count();

                this.Total = string.Format("{0}", total);
                this.Singular = string.Format("{0}", singular);
                this.Most = string.Format("{0}", most);
                this.ManyProducts = string.Format("{0}", manyproducts);
            },
            result =>
            {
                IsWaiting = false;
            }, null);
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
                    this.OnPropertyChanged("IsWaiting");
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
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }


        /// <summary>
        /// 打印设置
        /// </summary>
        public PrintInvoiceSettingModel PrintSetting { get; set; }

        /// <summary>
        /// 打印数据
        /// </summary>
        public List<PrintOrderInfo> OrderInfos { get; set; }

        private string _context;
        /// <summary>
        /// 提示
        /// </summary>
        public string Context
        {
            get
            {
                return _context;
            }
            set
            {
                if (_context != value)
                {
                    _context = value;
                    this.OnPropertyChanged("Context");
                }
            }
        }

        private string _manyproducts;
        /// <summary>
        /// 多品
        /// </summary>
        public string ManyProducts
        {
            get
            {
                return _manyproducts;
            }
            set
            {
                if (_manyproducts != value)
                {
                    _manyproducts = value;
                    this.OnPropertyChanged("ManyProducts");
                }
            }
        }

        private string _most;
        /// <summary>
        /// 单品多数
        /// </summary>
        public string Most
        {
            get
            {
                return _most;
            }
            set
            {
                if (_most != value)
                {
                    _most = value;
                    this.OnPropertyChanged("Most");
                }
            }
        }

        private string _total;
        /// <summary>
        /// 总数
        /// </summary>
        public string Total
        {
            get
            {
                return _total;
            }
            set
            {
                if (_total != value)
                {
                    _total = value;
                    this.OnPropertyChanged("Total");
                }
            }
        }

        private string _singular;
        /// <summary>
        /// 单品单数
        /// </summary>
        public string Singular
        {
            get
            {
                return _singular;
            }
            set
            {
                if (_singular != value)
                {
                    _singular = value;
                    this.OnPropertyChanged("Singular");
                }
            }
        }

        /// <summary>
        /// 执行打印
        /// </summary>
        public void Print()
        {
            // These queries use the same classification as the constructor's counts. They are
            // lazy, so they are evaluated when getProduct enumerates them.
            var No1 = OrderInfos.Where(s => s.ProductInfos.Count == 1 && s.ProductInfos.FirstOrDefault().Quantity == 1);
            var No2 = OrderInfos.Where(s => s.ProductInfos.Count == 1 && s.ProductInfos.FirstOrDefault().Quantity > 1);
            var No3 = OrderInfos.Where(s => s.ProductInfos.Count > 1);


            List<Tuple<string, List<PrintOrderProductInfo>>> productInfos = new List<Tuple<string, List<PrintOrderProductInfo>>>();
            // NotSplit yields a single group holding every order. SingleAndMulti yields only the
            // single-item single-quantity group and the multi-product group, so orders with one
            // line of quantity above one appear in neither. Any other value leaves productInfos
            // empty, so nothing is printed, but the settings are still saved.
            if (PrintSetting.InvoiceMergeType == InvoiceMergeTypeEnum.NotSplit)
            {
                getProduct(OrderInfos, "不拆分", productInfos);
            }
            else if (PrintSetting.InvoiceMergeType == InvoiceMergeTypeEnum.SingleAndMulti)
            {
                getProduct(No1, "单品单数", productInfos);
                getProduct(No3, "多品", productInfos);
            }
            else if (PrintSetting.InvoiceMergeType == InvoiceMergeTypeEnum.SingleAndSingleMulti)
            {
                getProduct(No1, "单品单数", productInfos);
                getProduct(No3, "多品", productInfos);
                getProduct(No2, "单品多数", productInfos);
            }

            foreach (var item in productInfos)
            {
                if (PrintSetting.SelectPrintType == PrintTypeEnum.生成PDF文件)
                {
                    // One save dialog opens per non-empty group. Cancelling it skips only that
                    // group.
                    var sfd = new Microsoft.Win32.SaveFileDialog()
                    {

                        Filter = "PDF文件|*.pdf",
                        FilterIndex = 0,

                        FileName = DateTime.Now.ToString("'" + item.Item1 + "汇总拣货单文件'yyyyMMdd_HHmmss"),
                    };
                    if (sfd.ShowDialog() == true)
                    {
                        var url = sfd.FileName;
                        print(url, item);
                    }
                }
                else
                {
                    pdfprint.PrinterName = PrintSetting.SelectPrintName;

                    // Printer jobs go through a PDF in a _cache/PrintData folder under the
                    // executable path, and the folder is created when missing. A fresh Guid names
                    // each file so groups never overwrite each other, and the files are not
                    // removed here.
                    var folder = System.IO.Path.Combine(AppUtility.ExecPath, "_cache", "PrintData");
                    if (!System.IO.Directory.Exists(folder))
                    {
                        System.IO.Directory.CreateDirectory(folder);
                    }

                    var fileName = System.IO.Path.Combine(folder, string.Format("{0}", Guid.NewGuid()) + ".pdf");
                    print(fileName, item);
                    // print has already disposed its document and stream by this point, so the
                    // file handed to the printer is complete.
                    pdfprint.Print(fileName, "");
                }
            }

            // Saving happens after the loop regardless of how many groups were printed or
            // cancelled.
            settingBLL.SaveSetting(this.settingKeys, PrintSetting.ToJsonData());
        }

        /// <summary>
        /// 汇总订单的商品明细
        /// </summary>
        /// <param name="orders"></param>
        static void getProduct(IEnumerable<PrintOrderInfo> orders, string printType, List<Tuple<string, List<PrintOrderProductInfo>>> productInfos)
        {
            // Product lines are appended as they are, without combining equal products. For
            // example, orders with 1 and 3 lines give a group of 4 entries.
            List<PrintOrderProductInfo> list = new List<PrintOrderProductInfo>();
            foreach (var order in orders)
            {
                list.AddRange(order.ProductInfos);
            }

            // An empty group is not added, so it produces no dialog, file or print job.
            if (list.Any())
                productInfos.Add(new Tuple<string, List<PrintOrderProductInfo>>(printType, list));
        }

        /// <summary>
        /// 执行PDF文件的生成与打印
        /// </summary>
        /// <param name="fileName">文件保存的完整路径</param>
        void print(string fileName, Tuple<string, List<PrintOrderProductInfo>> products)
        {
            // FileMode.Create overwrites any existing file at the path. PdfCopy writes through the
            // document into the stream, and the document must be opened before any page is added.
            PdfHelper helper = new PdfHelper();
            using (Document document = new Document())
            {
                using (FileStream file = new FileStream(fileName, FileMode.Create))
                {
                    using (PdfCopy copy = new PdfCopy(document, file))
                    {
                        document.Open();

                        // The summary for this group is generated from the group's lines, the
                        // merge setting and IsChoice, then read back so its pages can be copied.
                        using (PdfReader reader = new PdfReader(helper.CreateSumInvoice(products, this.PrintSetting.MergeProductType, IsChoice)))
                        {
                            // iTextSharp page numbers start at 1, so the loop runs from 1 to
                            // NumberOfPages inclusive.
                            for (int page = 1; page <= reader.NumberOfPages; page++) copy.AddPage(copy.GetImportedPage(reader, page));
                        }
                    }
                }
            }
        }
    }
}
