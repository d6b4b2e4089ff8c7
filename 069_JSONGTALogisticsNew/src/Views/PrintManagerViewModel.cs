/*
 * Runs a batch label-printing window over a list of orders. The constructor shows a waiting state
 * and runs Print through ThreadProxy.Execute. When printing finishes, the callback clears the
 * waiting state and raises SelectedCategoryChanged. Print asks logisticsBLL to produce each
 * order's label. In printer mode it sends the result to the chosen printer; in PDF mode it simply
 * marks the order as printed. It can then add the mark with SeqId 102 to every printed order and
 * merge their files into one PDF. Three Category objects (fail, success, wait) carry counts.
 * ReCount computes these counts and Filter applies the same status and search-text rules to the
 * items a view shows. The mark methods rebuild each order's mark collection and then hand the
 * orders to the OrderMarks delegate.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.ControlLibrary;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using Microsoft.Win32;
using JSON.GTA.ComponentModel;
using System.Collections.ObjectModel;

namespace JSON.GTA.LogisticsNew.Views
{
    public class PrintManagerViewModel : INotifyPropertyChanged
    {
        readonly LogisticsBLL logisticsBLL;
        bool _isWaiting;
        string _waitMessage;
        /// <summary>
        /// Called by AddMark, RemoveMark and RemoveAllMark with the orders they touched, so it must
        /// be set before any of them runs.
        /// </summary>
        public LogisticsDelegate.SaveOrderMarks OrderMarks;
        public PrintManagerViewModel(PrintSettingModel printSetting, List<PrintManagerModel> models, LogisticsDelegate.SaveOrderMarks orderMarks)
        {
            this.PrintSetting = printSetting;
            this.OrderMarks = orderMarks;
            logisticsBLL = LogisticsBLL.CreateInstance();
            this.Datas = new ObservableCollection<PrintManagerModel>(models);
            this.Categories = Category.CreateCategories();
            // First throws if no category has WaitPrint. CreateCategories always includes one, so
            // the initial selection exists.
            this.SelectedCategory = this.Categories.First(item => item.Status == PrintStatusEnum.WaitPrint);
            // Counts are computed once from the incoming statuses before printing starts, and
            // again at the end of Print.
            ReCount();
            IsWaiting = true;
            WaitMessage = "正在打印中...";
            ThreadProxy.Execute(() =>
            {
                // Print gets a separate List copy, so it enumerates a plain list rather than the
                // observable collection.
                Print(this.Datas.ToList());
            }, (result) =>
            {
                IsWaiting = false;
                WaitMessage = "打印完成";
                // Listeners receive null instead of a ChangedEventArgs here, so handlers must
                // accept a null argument.
                this.OnSelectedCategoryChanged(null);
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            });
        }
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
        public PrintSettingModel PrintSetting { get; set; }
        ObservableCollection<PrintManagerModel> _datas;
        public ObservableCollection<PrintManagerModel> Datas
        {
            get { return _datas; }
            set
            {
                if (_datas != value)
                {
                    _datas = value;
                    OnPropertyChanged("Datas");
                }
            }
        }
        Category _selectedCagegory;
        public Category SelectedCategory
        {
            get { return _selectedCagegory; }
            set
            {
                if (_selectedCagegory != value)
                {
                    var oldValue = _selectedCagegory;
                    _selectedCagegory = value;
                    OnPropertyChanged("SelectedCategory");
                    // Raised after PropertyChanged and only when the reference really changes. It
                    // carries the new value first and the old value second.
                    OnSelectedCategoryChanged(new JSON.GTA.ComponentModel.ChangedEventArgs<Category>(value, oldValue));
                }
            }
        }
        protected virtual void OnSelectedCategoryChanged(JSON.GTA.ComponentModel.ChangedEventArgs<Category> e)
        {
            if (this.SelectedCategoryChanged != null)
                this.SelectedCategoryChanged(this, e);
        }
        public event EventHandler<JSON.GTA.ComponentModel.ChangedEventArgs<Category>> SelectedCategoryChanged;

        /// <summary>
        /// Shaped as an object predicate for a collection view. A null item is rejected, and any
        /// other item is treated as a PrintManagerModel that must pass both the selected category
        /// and the search text.
        /// </summary>
        public bool Filter(object item)
        {
            if (item != null)
            {
                PrintManagerModel model = item as PrintManagerModel;

                return SelectedCategory.Filter(model)
                    && searceVlaueFilter(model);
            }
            return false;
        }
        public Category[] Categories { get; private set; }
        string _searceValue;
        /// <summary>
        /// Setting this only notifies bindings. Counts and filtered views change only once ReCount
        /// or the view's refresh is called.
        /// </summary>
        public string SearceValue
        {
            get { return _searceValue; }
            set
            {
                if (_searceValue != value)
                {
                    _searceValue = value;
                    OnPropertyChanged("SearceValue");
                }
            }
        }
        /// <summary>
        /// Builds counts in an array indexed by the status's integer value, so every status that is
        /// counted must convert to 0, 1 or 2. Printing is counted under WaitPrint. Example: with an
        /// empty search, statuses WaitPrint, Printing and PrintFail give WaitPrint 2, PrintFail 1
        /// and PrintSuccess 0.
        /// </summary>
        public void ReCount()
        {
            var sum = new int[3];
            if (Datas != null)
            {
                foreach (var item in Datas)
                {
                    bool filterOrder = true;
                    filterOrder = searceVlaueFilter(item, filterOrder);
                    if (filterOrder)
                    {
                        if (item.PrintStatus == PrintStatusEnum.Printing)
                        {
                            sum[(int)PrintStatusEnum.WaitPrint]++;
                        }
                        else
                            sum[(int)item.PrintStatus]++;
                    }
                }
            }
            foreach (var item in Categories)
            {
                item.Count = sum[(int)item.Status];
            }
        }

        /// <summary>
        /// Splits the search text on commas and keeps the order if a term contains its PackageId or
        /// PrintNo, ignoring case. The term contains the id, not the other way round: "P100"
        /// matches PackageId "P1". An empty id matches every term, because IndexOf of an empty
        /// string returns 0. A blank search leaves filterOrder unchanged.
        /// </summary>
        private bool searceVlaueFilter(PrintManagerModel order, bool filterOrder = true)
        {
            if (!string.IsNullOrWhiteSpace(SearceValue))
            {
                filterOrder = SearceValue.Split(',').Contains(s => s.IndexOf(order.PackageId, StringComparison.CurrentCultureIgnoreCase) != -1 || s.IndexOf(order.PrintNo, StringComparison.CurrentCultureIgnoreCase) != -1);
            }

            return filterOrder;
        }

        /// <summary>
        /// Each mark is cloned and stamped with one shared time, and the same stamped instances are
        /// given to every order. items is enumerated twice, by the loop and by ToArray. A deferred
        /// query must therefore yield the same orders both times; the PrintSuccess query from Print
        /// does, because marking does not change PrintStatus. The method always returns true.
        /// </summary>
        internal bool AddMark(IEnumerable<PrintManagerModel> items, params MemberMark[] marks)
        {
            var stamped = new MemberMark[marks.Length];
            for (var i = 0; i < marks.Length; i++)
            {
                stamped[i] = marks[i].Clone(false);
                stamped[i].MarkDateTime = DateTime.Now;
            }
            foreach (var order in items)
            {
                addMark(stamped, order);
            }
            this.OrderMarks(items.ToArray());
            return true;
        }
        /// <summary>
        /// Merges by SeqId: a new mark replaces one with the same SeqId in place, otherwise it is
        /// appended. Example: existing [A(1), B(2)] plus new [B'(2), C(3)] gives [A, B', C].
        /// </summary>
        void addMark(MemberMark[] newMarks, PrintManagerModel model)
        {
            if (model.Marks != null)
            {
                var list = new List<MemberMark>(model.Marks);
                foreach (var mark in newMarks)
                {
                    var idx = list.IndexOf(existing => existing.SeqId == mark.SeqId);
                    if (idx == -1)
                    {
                        list.Add(mark);
                    }
                    else
                    {
                        list[idx] = mark;
                    }
                }
                // The order's existing collection is never edited; a new MarkCollection is
                // assigned in its place.
                model.Marks = new MarkCollection(list);
            }
            else
            {
                model.Marks = new MarkCollection(newMarks);
            }
        }

        /// <summary>
        /// Removes every mark whose SeqId equals the given mark's. The collection is replaced only
        /// when something was removed, but all orders are still passed to OrderMarks.
        /// </summary>
        internal bool RemoveMark(PrintManagerModel[] items, MemberMark mark)
        {
            foreach (var order in items)
            {
                if (order.Marks != null)
                {
                    var list = new List<MemberMark>(order.Marks);

                    if (list.RemoveAll(existing => existing.SeqId == mark.SeqId) > 0)
                    {
                        order.Marks = new MarkCollection(list);
                    }
                }
            }
            this.OrderMarks(items.ToArray());
            return true;
        }
        /// <summary>
        /// Chooses Exception marks when isException is true and Sign marks otherwise. Only marks of
        /// that type whose IsCancel is true are removed.
        /// </summary>
        internal bool RemoveAllMark(PrintManagerModel[] items, bool isException)
        {
            foreach (var order in items)
            {
                if (order.Marks != null)
                {
                    var type = MarkType.Sign;
                    if (isException)
                        type = MarkType.Exception;
                    var list = new List<MemberMark>(order.Marks);

                    if (list.RemoveAll(existing => existing.MType == type && existing.IsCancel) > 0)
                    {
                        order.Marks = new MarkCollection(list);
                    }
                }
            }
            this.OrderMarks(items.ToArray());
            return true;
        }
        /// <summary>
        /// A single printer object is shared by every Print call. Its PrinterName is assigned only
        /// in printer mode.
        /// </summary>
        PdfPrintingNet.PdfPrint pdfprint = new PdfPrintingNet.PdfPrint("", "");
        /// <summary>
        /// Must run after PrintSetting is set. It changes PrintStatus only for orders that end up
        /// with a non-blank PrintUrl; other orders keep their status.
        /// </summary>
        internal void Print(List<PrintManagerModel> datas)
        {
            if(PrintSetting.SelectPrintType== PrintTypeEnum.打印机打印)
                pdfprint.PrinterName = this.PrintSetting.SelectPrintName;
            var defaultMark = MarkBLL.Instance.Items.FirstOrDefault(m => m.SeqId == 102);
            // The index passed to PrintSingLabels advances only after an order gets a URL.
            // Example: with three orders where the second gets no URL, the calls receive 1, 2, 2.
            var i = 1;
            // Every label in the batch receives the same timestamp.
            var now = DateTime.Now;
            foreach (var model in datas)
            {
                logisticsBLL.PrintSingLabels(model, this.PrintSetting, i, now);
                if (!string.IsNullOrWhiteSpace(model.PrintUrl))
                {
                    i++;
                    // In PDF-file mode, having a URL is enough to count as success; nothing is
                    // sent to a printer.
                    if (PrintSetting.SelectPrintType == PrintTypeEnum.打印机打印)
                    {
                        if (pdfprint.Print(model.PrintUrl, "") == PdfPrintingNet.PdfPrint.Status.ok)
                        {
                            model.PrintStatus = PrintStatusEnum.PrintSuccess;
                        }
                        else
                        {
                            model.PrintStatus = PrintStatusEnum.PrintFail;
                        }
                    }
                    else
                        model.PrintStatus = PrintStatusEnum.PrintSuccess;
                }
            }
            //打印成功的单子
            var successdatas = datas.Where(s => s.PrintStatus == PrintStatusEnum.PrintSuccess);
            // Where never returns null, so the Any call decides whether anything printed.
            if (successdatas != null && successdatas.Any())
            {
                if (this.PrintSetting.IsAutoMark)
                {
                    AddMark(successdatas, defaultMark);
                }

                //如果格式选择PDF文件，且需要合并的
                if (this.PrintSetting.SelectPrintType == PrintTypeEnum.生成PDF文件 && PrintSetting.IsMerge)
                {
                    // Merging applies only to PDF-file output with IsMerge set. The same succeeded
                    // orders are used in the order they were printed.
                    SaveMerged(successdatas);
                }
            }
            // Counts are refreshed after statuses change, including after the merge dialog has
            // closed.
            ReCount();
        }

        /// <summary>
        /// Asks where the merged file goes, merges the printed orders' labels into it and offers to open it. Its
        /// dialogs are WPF types, so they stay out of Print: printing and its automatic mark run where WPF does not load.
        /// </summary>
        private static void SaveMerged(IEnumerable<PrintManagerModel> successdatas)
        {
            // Print runs on a worker thread; the dialogs are shown on the UI thread.
            if (!System.Windows.Application.Current.IsUIThread())
            {
                // Invoke is synchronous, so the worker waits here until the dialogs and the merge
                // have finished.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action<IEnumerable<PrintManagerModel>>(SaveMerged), successdatas);
                return;
            }
            // The default name is the quoted literal text followed by the current time formatted
            // as yyyyMMdd_HHmmss.
            var dialog = new SaveFileDialog
            {
                Filter = "PDF文件|*.pdf",
                FilterIndex = 0,
                FileName = DateTime.Now.ToString("'物流面单文件'yyyyMMdd_HHmmss")
            };
            if (dialog.ShowDialog() == true)
            {
                var saveFilename = dialog.FileName; //保存文件名称
                // The open prompt appears only when the merge reported success and the target file
                // exists.
                if (MergePDFs(successdatas, saveFilename))
                {
                    if (!string.IsNullOrWhiteSpace(saveFilename) && System.IO.File.Exists(saveFilename))
                    {
                        if (MessageBoxHelper.ConfirmYesNo("是否打开当前文档？(建议使用PDF阅读器打印文档)"))
                        {
                            ProcessHelper.OpenFile(saveFilename);
                        }
                    }
                }
            }
        }

        #region 合并PDF文件
        /// <summary>
        /// 合并PDF
        /// </summary>
        /// <param name="fileNames">欲合并的PDF文件路径</param>
        /// <param name="targetPdf">输出的PDF文件全路径</param>
        public static bool MergePDFs(IEnumerable<PrintManagerModel> fileNames, string targetPdf)
        {
            bool result = true;
            using (FileStream stream = new FileStream(targetPdf, FileMode.Create))
            {
                Document document = new Document();
                PdfCopy pdf = new PdfCopy(document, stream);
                PdfReader reader = null;
                try
                {
                    document.Open();
                    foreach (var fileName in fileNames)
                    {
                        reader = new PdfReader(fileName.PrintUrl);
                        // iTextSharp numbers pages from 1, so the loop runs from 1 through
                        // NumberOfPages inclusive.
                        for (int page = 1; page <= reader.NumberOfPages; page++) pdf.AddPage(pdf.GetImportedPage(reader, page));
                        reader.Close();
                    }
                }
                catch (Exception)
                {
                    result = false;
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
                finally
                {
                    if (document != null)
                    {
                        // The document is closed in every case, which finishes writing the output
                        // before the stream is disposed.
                        document.Close();
                    }
                }
            }
            return result;
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a listener that unsubscribes between the
            // null check and the call cannot cause a null invocation.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region "Category type
        /// <summary>
        /// One status bucket in the window: the status it matches, a display title, and the number
        /// of orders currently counted for it.
        /// </summary>
        public class Category : INotifyPropertyChanged
        {
            string _title;
            int _count;
            string _titleCount;
            /// <summary>
            /// PrintFail, PrintSuccess and WaitPrint get their display name as Title; any other
            /// status leaves Title null.
            /// </summary>
            public Category(PrintStatusEnum name)
            {
                this.Status = name;
                switch (name)
                {
                    case PrintStatusEnum.PrintFail:
                        this.Title = name.GetDisplayName();
                        break;
                    case PrintStatusEnum.PrintSuccess:
                        this.Title = name.GetDisplayName();
                        break;
                    case PrintStatusEnum.WaitPrint:
                        this.Title = name.GetDisplayName();
                        break;
                    default:
                        break;
                }
            }

            public PrintStatusEnum Status { get; private set; }
            public string Title
            {
                get { return _title; }
                // Title and Count both also notify TitleCount, because that text is computed from
                // them.
                set { if (_title != value) { _title = value; OnPropertyChanged("Title"); OnPropertyChanged("TitleCount"); } }
            }
            public int Count
            {
                get { return _count; }
                set { if (_count != value) { _count = value; OnPropertyChanged("Count"); OnPropertyChanged("TitleCount"); } }
            }
            public string TitleCount
            {
                // Example: Title "X" with Count 5 gives "X(5)".
                get { return string.Format("{0}({1})", Title, Count); }
                set { if (_titleCount != value) { _titleCount = value; OnPropertyChanged("TitleCount"); } }
            }
            public bool Filter(PrintManagerModel order)
            {
                // Orders still marked Printing are shown under WaitPrint, matching how ReCount
                // counts them.
                if (order.PrintStatus == PrintStatusEnum.Printing && this.Status == PrintStatusEnum.WaitPrint)
                {
                    return true;
                }
                return order.PrintStatus == this.Status;
            }

            public event PropertyChangedEventHandler PropertyChanged;
            protected void OnPropertyChanged(string propertyName)
            {
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            public static Category[] CreateCategories()
            {
                // Every call returns new instances, always including a WaitPrint category that the
                // view model's constructor selects.
                return new Category[]{                   
                    new Category(PrintStatusEnum.PrintFail),
                    new Category(PrintStatusEnum.PrintSuccess),
                    new Category(PrintStatusEnum.WaitPrint),
                };
            }

        }
        #endregion
    }
}
