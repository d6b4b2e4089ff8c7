/*
 * Drives a cleanup window with two modes: deleting files from the folders listed in Config.xml
 * under the working directory, and deleting old order history for shops picked in a list view. At
 * startup each config item becomes a FileModel row, and each row's folder is then scanned on its
 * own background thread, one after another. FileHelper load events add each found file to the
 * current row through the shared LoadFileSender. Deletion runs on another thread, where FileHelper
 * delete events subtract sizes back out, and it saves the config when it finishes. IsLoad stays
 * true while scanning or deleting and blocks a second cache clear.
 */
using JSON.GTA.ClearSpace.Entity;
using JSON.GTA.ControlLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;

namespace JSON.GTA.ClearSpace
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : BaseWindow
    {
        private readonly ClearSpaceViewModel _viewModel;
        private readonly FileHelper _fileHelper;
        /// <summary>
        /// Working directory at startup; both the scan base path and the Config.xml location come
        /// from it.
        /// </summary>
        private string CurrentPath = string.Empty;
        /// <summary>
        /// Full path of Config.xml, kept so deleteFile saves back to the same file it was read
        /// from.
        /// </summary>
        private string XmlPath = string.Empty;

        /// <summary>
        /// Lets ShowMessage re-invoke itself on the dispatcher thread.
        /// </summary>
        private delegate void ShowMessageDelegate(string message);

        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = _viewModel = new ClearSpaceViewModel(this);
            _viewModel.SelectClearType = Entity.ClearType.CecheClear;
            CurrentPath = Environment.CurrentDirectory;
            _fileHelper = new FileHelper();
            _fileHelper.eventLoadFile += FileHelper_eventLoadFile;
            _fileHelper.eventDeleteFile += new EventHandler<FileConfig>(_fileHelper_eventDeleteFile);
            // IsLoad is cleared only after ReadFile has scanned every item, so Clear is ignored
            // during the startup scan.
            _viewModel.IsLoad = true;
            _viewModel.IsShowMessage = true;
            init();
        }

        private void init()
        {
            try
            {
                _viewModel.Path = CurrentPath;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("未读取到配置的程序路径");
                this.Close();
            }
            XmlDocument xml = new XmlDocument();
            XmlPath = CurrentPath + @"\Config.xml";
            xml.Load(XmlPath);
            XmlNode root = xml.SelectSingleNode("config");
            if (root == null)
            {
                System.Windows.Forms.MessageBox.Show("配置文件错误");
                this.Close();
            }
            var rootNodes = root.SelectNodes("item");
            foreach (XmlNode rootNode in rootNodes)
            {
                var xmlIsSelect = rootNode.Attributes["IsSelect"];
                // A missing IsSelect attribute becomes null, which the FileModel initializer turns
                // into false.
                bool? isSelect = xmlIsSelect == null ? null : (bool?)Convert.ToBool(xmlIsSelect.Value);
                string name = rootNode.Attributes["name"].Value;
                string path = rootNode.Attributes["path"].Value;
                int? selectItem = null;
                XmlNode optionsNode = rootNode.SelectSingleNode("options");
                List<KeyValuePair<string, int>> optionAl = new List<KeyValuePair<string, int>>();
                if (optionsNode != null)
                {
                    // If several options are marked IsSelect, the last one wins; with none,
                    // SelectItem ends as 0, which the load handler treats as no age filter.
                    foreach (XmlNode option in optionsNode)
                    {
                        var key = option.InnerText;
                        var value = Convert.ToInt(option.Attributes["value"].Value);
                        bool? isSelectItem = option.Attributes["IsSelect"] == null ? null : (bool?)Convert.ToBool(option.Attributes["IsSelect"].Value);
                        if (isSelectItem == true)
                        {
                            selectItem = value;
                        }
                        optionAl.Add(new KeyValuePair<string, int>(key, value));
                    }
                }
                XmlNode suffixs = rootNode.SelectSingleNode("Suffixs");
                string xmlSuffixs = suffixs?.InnerText;
                List<string> suffixList = new List<string>();
                if (xmlSuffixs != null)
                {
                    // Entries are kept exactly as split, so "a, b" yields "a" and " b" with its
                    // leading space.
                    foreach (var suffix in xmlSuffixs.Split(','))
                    {
                        suffixList.Add(suffix);
                    }
                }
                var item = new FileModel
                {
                    FilePath = path,
                    IsSelect = isSelect ?? false,
                    Name = name,
                    OptionAl = new List<KeyValuePair<string, int>>(optionAl),
                    SelectItem = selectItem ?? 0,
                    Suffixs = suffixList,
                    IsOption = optionAl.Count > 0
                };
                _viewModel.Datas.InsertOrReplaceForThread(item);
            }
            // Scanning starts only after every item is in Datas, because ReadFile walks Datas by
            // index.
            ReadFile();
        }
        /// <summary>
        /// Index of the item being scanned; it starts at -1 so the first ReadFile call moves it to
        /// 0.
        /// </summary>
        int modelIndex = -1;
        /// <summary>
        /// Each call advances to the next item and scans it on a new thread, and LoadFile calls
        /// back here when done, so items are scanned strictly in sequence. With 3 items, indexes 0,
        /// 1 and 2 get threads, and the fourth call, at index 3, clears the flags and sums the
        /// sizes.
        /// </summary>
        private void ReadFile()
        {
            modelIndex++;
            if (_viewModel.Datas.Count > modelIndex)
            {
                Thread thread = new Thread(LoadFile);
                thread.Start();
            }
            else
            {
                _viewModel.IsLoad = false;
                _viewModel.IsShowMessage = false;
                _viewModel.TotalSize = _viewModel.Datas.Sum(d => d.FileSize);
                _viewModel.SelectSize = _viewModel.Datas.Where(d => d.IsSelect).Sum(d => d.FileSize);
            }
        }

        private void LoadFile()
        {
            var data = _viewModel.Datas[modelIndex];
            // Set before the scan so the load events raised during it are credited to this item in
            // FileHelper_eventLoadFile.
            _fileHelper.LoadFileSender = data;
            // The leading separator is trimmed because Path.Combine would otherwise treat a path
            // such as \Cache as rooted and drop the base path.
            _fileHelper.ReadFile(Path.Combine(_viewModel.Path, data.FilePath.TrimStart(Path.DirectorySeparatorChar)), data.Suffixs.ToArray());
            ReadFile();
        }

        private void FileHelper_eventLoadFile(object sender, FileConfig e)
        {
            var data = sender as FileModel;
            if (data != null)
            {
                data.FileList.Add(e);
                // Every file is kept in FileList, but when an age option is set, files newer than
                // that many days are left out of size and count. With SelectItem 7, a file updated
                // 3 days ago gives 3 < 7 and is skipped; one updated 10 days ago is counted.
                if (data.SelectItem > 0 && DateTime.Now.Subtract(e.UpdateTime).TotalDays < data.SelectItem)
                {
                    return;
                }
                data.FileSize += e.Size;
                data.FileCount += 1;
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            var hyperlink = sender as Hyperlink;
            if (hyperlink != null && hyperlink.Tag != null && !string.IsNullOrWhiteSpace(hyperlink.Tag.ToString()))
            {
                // The Tag holds the item's relative folder, combined with the base path the same
                // way as in LoadFile.
                var path = Path.Combine(_viewModel.Path, hyperlink.Tag.ToString().TrimStart(Path.DirectorySeparatorChar));
                openDirectory(path);
            }
        }

        private void openDirectory(string path)
        {
            if (System.IO.Directory.Exists(path))
            {
                System.Diagnostics.Process.Start(path);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("文件夹已被删除，无法查看");
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.SelectClearType == ClearType.CecheClear)
            {
                // IsLoad is set before the thread starts, so a quick second click is rejected as
                // well.
                if (_viewModel.IsLoad)
                {
                    return;
                }
                _viewModel.IsLoad = true;
                Thread thread = new Thread(deleteFile);
                thread.Start();
            }
            else
            {
                if (listView.SelectedItems.Count > 0)
                {
                    ShopDB[] shopDBs = listView.SelectedItems.Cast<ShopDB>().ToArray();
                    // The format takes the month count as {0} and the shop count as {1}, so 3
                    // months and 2 shops reads as "2 shops, orders older than 3 months".
                    if (MessageBox.Show(string.Format("确定清理选中 {1} 个网店里 {0}个月之前的订单？", _viewModel.SelectedMonth, shopDBs.Length), "确定", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        _viewModel.DeleteHistory(shopDBs, _viewModel.SelectedMonth);
                    }
                }
                else
                {
                    MessageBox.Show("请选择需要清理的网店");
                }
            }
        }

        private static bool IsUIThread(Application application)
        {
            return application.Dispatcher.Thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId;
        }

        public void ShowMessage(string message)
        {
            if (IsUIThread(Application.Current))
            {
                System.Windows.Forms.MessageBox.Show(message);
            }
            else
            {
                // Invoke is synchronous, so the worker thread waits until the message box is
                // closed before it carries on.
                Application.Current.Dispatcher.Invoke(new ShowMessageDelegate(ShowMessage), message);
            }
        }

        private void deleteFile()
        {
            var selectModel = _viewModel.Datas.Where(d => d.IsSelect);
            foreach (var data in selectModel)
            {
                var files = data.GetFileList();
                // Tells FileHelper which item its delete events belong to, so
                // _fileHelper_eventDeleteFile subtracts from the right totals.
                _fileHelper.DeleteFileSender = data;
                try
                {
                    _fileHelper.ClearFiles(files.Select(x => x.Path).ToArray());
                }
                catch (Exception ex)
                {
                    // On the first failure the user is told and the run stops: later items are not
                    // processed, the config is not saved and the totals are not recomputed.
                    if (ex is System.Security.SecurityException)
                    {
                        ShowMessage("请用管理员权限打开软件");
                    }
                    else if (ex is IOException)
                    {
                        ShowMessage("文件正在使用中");
                    }
                    else
                    {
                        ShowMessage(ex.Message);
                    }
                    _viewModel.IsLoad = false;
                    return;
                }
                // Files leave FileList only after ClearFiles returns without throwing.
                foreach (var file in files)
                {
                    data.FileList.Remove(file);
                }
                data.SelectItem = data.SelectItem;
            }
            // Writes the view-model state back to the Config.xml read at startup.
            _viewModel.SaveConfig(XmlPath);
            _viewModel.IsLoad = false;
            _viewModel.TotalSize = _viewModel.Datas.Sum(d => d.FileSize);
            _viewModel.SelectSize = _viewModel.Datas.Where(d => d.IsSelect).Sum(d => d.FileSize);
        }

        private void _fileHelper_eventDeleteFile(object sender, FileConfig e)
        {
            var data = sender as FileModel;
            if (data != null)
            {
                // Mirrors FileHelper_eventLoadFile in reverse, taking each deleted file out of its
                // item's size and count.
                data.FileSize -= e.Size;
                data.FileCount -= 1;
            }
        }

        private void Check_Click(object sender, RoutedEventArgs e)
        {
            // A checkbox toggle changes only the selected total, so TotalSize is left alone.
            _viewModel.SelectSize = _viewModel.Datas.Where(d => d.IsSelect).Sum(d => d.FileSize);
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // The header checkbox selects or clears every shop row in the list view.
            if ((sender as CheckBox).IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }

        private void border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shows the cache panels and hides the order panels, so Button_Click takes the cache
            // branch.
            _viewModel.SelectClearType = Entity.ClearType.CecheClear;
            spCache.Visibility = Visibility.Visible;
            spOrder.Visibility = Visibility.Hidden;
            svCache.Visibility = Visibility.Visible;
            listView.Visibility = Visibility.Hidden;
        }

        private void border2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shows the order panels and hides the cache panels, so Button_Click takes the
            // order-history branch.
            _viewModel.SelectClearType = Entity.ClearType.OrderClear;
            spCache.Visibility = Visibility.Hidden;
            spOrder.Visibility = Visibility.Visible;
            svCache.Visibility = Visibility.Hidden;
            listView.Visibility = Visibility.Visible;
        }
    }
}
