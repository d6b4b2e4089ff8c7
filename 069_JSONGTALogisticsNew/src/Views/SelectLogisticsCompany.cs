/*
 * Lets the user pick one logistics company from a searchable list and confirm it; unless the
 * window was opened with isChange, confirming also opens AddLogisticsChannel for that company. The
 * nested ViewModel fills Companys in this order: companies that have accounts, then a fixed set of
 * common carriers, then either a "查看更多" entry (Init) or every remaining company (ToViewMore).
 * Clicking a name stores it in SelectCompany. A double click, the OK button or moving CurrentLevel
 * to Edit confirms it by setting DialogResult. The CollectionViewSource filter matches the search
 * text and clears every item's IsSelect on each refresh, so the selection mark must be set again
 * after a refresh.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using Garnevex.Logistics.Sdk.Enums;
using LogisticsCompany = JSON.GTA.LogisticsNew.Model.LogisticsCompany;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// SelectLogisticsCompany.xaml 的交互逻辑
    /// </summary>
    public partial class SelectLogisticsCompany : BaseWindow
    {
        ViewModel viewModel;
        /// <summary>
        /// When true, confirming only sets DialogResult; when false, every confirm path also opens
        /// AddLogisticsChannel for SelectCompany.
        /// </summary>
        private bool isChange;
        public SelectLogisticsCompany(bool isChange = false)
        {
            InitializeComponent();
            this.isChange = isChange;
            this.DataContext = viewModel = new ViewModel();
            // Subscribed so that switching the level list to Edit acts like the OK button.
            viewModel.SelectLevelChange += ViewModel_SelectLevelChange;
        }

        /// <summary>
        /// Runs whenever CurrentLevel changes, and only the Edit level does anything. With a
        /// selection it confirms as Ok_Click does; without one it sets navList back to Select and
        /// shows a warning.
        /// </summary>
        private void ViewModel_SelectLevelChange(object sender, EventArgs e)
        {
            if (this.viewModel.CurrentLevel == LevelType.Edit)
            {
                if (SelectCompany != null)
                {
                    this.DialogResult = true;
                    if (!isChange)
                    {
                        new AddLogisticsChannel(SelectCompany).ShowDialog();
                    }
                }
                else
                {
                    navList.SelectedItem = LevelType.Select;
                    MessageBoxHelper.ShowMessage("请选择要添加的物流公司！");
                }
            }
        }

        /// <summary>
        /// Null until a name is clicked; set by companyName_MouseLeftButtonUp and read by every
        /// confirm path.
        /// </summary>
        public LogisticsCompany SelectCompany { get; set; }

        /// <summary>
        /// Two presses count as a double click when both coordinates differ by less than 4 pixels
        /// and they come less than 5,000,000 ticks (0.5 s at 100 ns per tick) apart; a double click
        /// then confirms as Ok_Click does. For example, presses at (100,50) and (102,52) 0.3 s
        /// apart confirm, but a second press at (110,50) does not.
        /// </summary>
        private void txtCompanyName_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Point curMouseDownPoint = e.GetPosition(this);

            long curMouseDownTime = System.DateTime.Now.Ticks;

            if ((Math.Abs(curMouseDownPoint.X - _oncePoint.X) < 4) && (Math.Abs(curMouseDownPoint.Y - _oncePoint.Y) < 4) && ((curMouseDownTime - _oncetime) < 5000000))

            {
                this.DialogResult = true;
                if (!isChange)
                {
                    new AddLogisticsChannel(SelectCompany).ShowDialog();
                }
            }

            // Every press is recorded, so a third quick press is compared with the second one, not
            // the first.
            _oncetime = curMouseDownTime;
            _oncePoint = curMouseDownPoint;
        }

        /// <summary>
        /// Previous press time in ticks and its position; both start at zero, so the first press is
        /// far outside the time window and never confirms.
        /// </summary>
        long _oncetime;
        Point _oncePoint;
        /// <summary>
        /// The view refresh runs the filter, which resets IsSelect on every item, so it has to run
        /// before the clicked item is marked. The clicked TextBlock's Tag carries the company.
        /// </summary>
        private void companyName_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (FindResource("LogisticsCompanyCollection") as CollectionViewSource)?.View?.Refresh();
            var item = (sender as TextBlock).Tag as LogisticsCompany;
            item.IsSelect = true;
            SelectCompany = item;
            txtSelectCompany.Text = "当前选择物流公司：" + item.Title;
        }
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Without a selection the window stays open and a message is shown.
            if (SelectCompany != null)
            {
                this.DialogResult = true;
                if (!isChange)
                {
                    new AddLogisticsChannel(SelectCompany).ShowDialog();
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要添加的物流公司！");
            }
        }
        /// <summary>
        /// Text the filter matches against; blank or whitespace shows every company.
        /// </summary>
        private string SearchValue { get; set; }
        /// <summary>
        /// Called for each company whenever the view refreshes. It first clears IsSelect, then
        /// accepts every item when the search is blank, or else only items whose Title contains the
        /// search text after both are upper-cased. For example, the search "sto" matches a Title
        /// containing "STO".
        /// </summary>
        private void CbxLogisticsListCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            LogisticsCompany baseItem = (LogisticsCompany)e.Item;
            baseItem.IsSelect = false;
            if (string.IsNullOrWhiteSpace(SearchValue))
            {
                e.Accepted = true;
                return;
            }
            if (baseItem.Title.ToUpper().Contains(SearchValue.ToUpper()))
            {
                e.Accepted = true;
                return;
            }
            e.Accepted = false;
        }

        /// <summary>
        /// The refresh reruns the filter, which also clears every selection mark, while
        /// SelectCompany keeps its value.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchValue = txtSearchName.Text;
            (FindResource("LogisticsCompanyCollection") as CollectionViewSource)?.View?.Refresh();
        }

        private void ToViewMore_Click(object sender, RoutedEventArgs e)
        {
            viewModel.ToViewMore();
        }
        /// <summary>
        /// Holds the company list, the busy flag and the current level for the window, and raises
        /// PropertyChanged for each of them.
        /// </summary>
        class ViewModel : System.ComponentModel.INotifyPropertyChanged
        {
            /// <summary>
            /// Handlers are kept in this NonSerialized field, and the explicit add/remove accessors
            /// route subscriptions to it.
            /// </summary>
            [field: NonSerialized]
            private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }

            public ViewModel()
            {
                this.Init();
            }

            /// <summary>
            /// Builds Companys as Init does, but removes each company it places from the full list
            /// and then appends whatever is left. Placed companies are therefore not repeated, and
            /// no "查看更多" entry is added.
            /// </summary>
            public void ToViewMore()
            {
                this.IsWaiting = true;
                ThreadProxy.Execute(() =>
                {
                    // Common carriers in display order. SEL must stay first, because the
                    // reordering below inserts it at its own index.
                    var baseCom = new[]
                    {
                        LogisticsCompanyEnum.SEL, LogisticsCompanyEnum.STO, LogisticsCompanyEnum.YTO, LogisticsCompanyEnum.HHTT, LogisticsCompanyEnum.HTKY, LogisticsCompanyEnum.YUNDA, LogisticsCompanyEnum.EMS, LogisticsCompanyEnum.JDWL, LogisticsCompanyEnum.ZJS, LogisticsCompanyEnum.DIRECT
                    };
                    var list = LogisticsBLL.CreateInstance().GetAllLogisticsCompany();
                    Companys = new List<LogisticsCompany>();
                    // With accounts, each company whose CompanyEnum matches an account's
                    // LogisticsCompanyId comes first and is marked IsAuthorize; it is added only
                    // once even if several accounts use it.
                    if (LinqExtension.IsEmptyAndGreaterThanZero(LogisticsBLL.CreateInstance().Accounts))
                    {
                        foreach (var account in LogisticsBLL.CreateInstance().Accounts)
                        {
                            var company = list.FirstOrDefault(s => (int)s.CompanyEnum == account.LogisticsCompanyId);
                            if (company != null && !Companys.Contains((s) => s.CompanyEnum == company.CompanyEnum))
                            {
                                company.IsAuthorize = true;
                                Companys.Add(company);
                                list.Remove(company);
                            }
                        }
                        // Next, each common carrier not already present is appended, and SEL alone
                        // is moved to index i, which is 0. For example, accounts for STO and YTO
                        // give [STO, YTO]; appending SEL gives [STO, YTO, SEL], which becomes
                        // [SEL, STO, YTO], and HHTT, HTKY and the others follow.
                        for (int i = 0; i < baseCom.Length; i++)
                        {
                            if (Companys.IndexOf((s) => s.CompanyEnum == baseCom[i]) == -1)
                            {
                                var com = list.FirstOrDefault(s => s.CompanyEnum == baseCom[i]);
                                // A common carrier missing from the full list (no carrier file) is
                                // skipped, as in the branch without accounts.
                                if (com == null) continue;
                                Companys.Add(com);
                                list.Remove(com);
                                if (baseCom[i] == LogisticsCompanyEnum.SEL)
                                {
                                    var indx = Companys.IndexOf((s) => s.CompanyEnum == baseCom[i]);
                                    var sCom = Companys[indx];
                                    Companys.Remove(sCom);
                                    Companys.Insert(i, sCom);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without accounts, the common carriers are listed in baseCom order,
                        // skipping any that are absent from the full list.
                        foreach (var item in baseCom)
                        {
                            var com = list.FirstOrDefault(s => s.CompanyEnum == item);
                            if (com != null)
                            {
                                Companys.Add(com);
                                list.Remove(com);
                            }
                        }
                    }
                    // Companies that are neither authorized nor common go last.
                    Companys.AddRange(list);
                }, (result) =>
                {
                    // Completion callback: it clears the busy flag and shows any error message.
                    this.IsWaiting = false;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                });
            }

            /// <summary>
            /// Called from the constructor. It builds the short list shown when the window opens:
            /// authorized companies and common carriers arranged as in ToViewMore, but left in the
            /// full list, plus a final entry.
            /// </summary>
            public void Init()
            {
                this.IsWaiting = true;
                ThreadProxy.Execute(() =>
                {
                    var baseCom = new[]
                    {
                        LogisticsCompanyEnum.SEL, LogisticsCompanyEnum.STO, LogisticsCompanyEnum.YTO, LogisticsCompanyEnum.HHTT, LogisticsCompanyEnum.HTKY, LogisticsCompanyEnum.YUNDA, LogisticsCompanyEnum.EMS, LogisticsCompanyEnum.JDWL, LogisticsCompanyEnum.ZJS, LogisticsCompanyEnum.DIRECT
                    };
                    var list = LogisticsBLL.CreateInstance().GetAllLogisticsCompany();
                    Companys = new List<LogisticsCompany>();
                    if (LinqExtension.IsEmptyAndGreaterThanZero(LogisticsBLL.CreateInstance().Accounts))
                    {
                        foreach (var account in LogisticsBLL.CreateInstance().Accounts)
                        {
                            var company = list.FirstOrDefault(s => (int)s.CompanyEnum == account.LogisticsCompanyId);
                            if (company != null && !Companys.Contains((s) => s.CompanyEnum == company.CompanyEnum))
                            {
                                company.IsAuthorize = true;
                                Companys.Add(company);
                            }
                        }
                        for (int i = 0; i < baseCom.Length; i++)
                        {
                            if (Companys.IndexOf((s) => s.CompanyEnum == baseCom[i]) == -1)
                            {
                                var com = list.FirstOrDefault(s => s.CompanyEnum == baseCom[i]);
                                if (com == null) continue;
                                Companys.Add(com);
                                if (baseCom[i] == LogisticsCompanyEnum.SEL)
                                {
                                    var indx = Companys.IndexOf((s) => s.CompanyEnum == baseCom[i]);
                                    var sCom = Companys[indx];
                                    Companys.Remove(sCom);
                                    Companys.Insert(i, sCom);
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in baseCom)
                        {
                            var com = list.FirstOrDefault(s => s.CompanyEnum == item);
                            if (com != null)
                            {
                                Companys.Add(com);
                            }
                        }
                    }
                    // Placeholder entry rather than a real carrier; its CompanyEnum of
                    // InvalidCompany sets it apart from real ones.
                    Companys.Add(new LogisticsCompany { CompanyEnum = LogisticsCompanyEnum.InvalidCompany, Title = "查看更多" });
                }, (result) =>
                {
                    this.IsWaiting = false;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                });
            }

            /// <summary>
            /// Returns a new two-element array on every read.
            /// </summary>
            public LevelType[] Levels { get { return new[] { LevelType.Select, LevelType.Edit }; } }

            LevelType _currentLevel;
            /// <summary>
            /// Assigning a different value raises PropertyChanged and then SelectLevelChange, which
            /// the window handles; assigning the same value does nothing.
            /// </summary>
            public LevelType CurrentLevel
            {
                get { return _currentLevel; }
                set
                {
                    if (_currentLevel != value)
                    {
                        _currentLevel = value;
                        this.OnPropertyChanged("CurrentLevel");
                        this.OnSelectLevelChange();
                    }
                }
            }

            public event EventHandler SelectLevelChange;
            public void OnSelectLevelChange()
            {
                if (this.SelectLevelChange != null)
                {
                    // Passes null as the EventArgs; the window's handler does not read it.
                    this.SelectLevelChange(this, null);
                }
            }

            bool _isWaiting;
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


            List<LogisticsCompany> _companys;
            /// <summary>
            /// Notification is raised only when a different list instance is assigned; adding items
            /// to the current list raises none.
            /// </summary>
            public List<LogisticsCompany> Companys
            {
                get { return _companys; }
                set
                {
                    if (this._companys != value)
                    {
                        this._companys = value;
                        this.OnPropertyChanged("Companys");
                    }
                }
            }
        }

    }
}
