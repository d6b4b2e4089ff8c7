using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using Microsoft.Win32;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>Ticks some of a list of texts; SelectDatas holds the ticked ones.</summary>
    public class stringCheckbox : ChecklistWindowOf<string>
    {
        public stringCheckbox(string[] options, string[] selected) : base("请选择", options, selected, o => o)
        {
        }

        public string[] SelectDatas { get { return Ticked.ToArray(); } }
    }

    /// <summary>A list whose items can be ticked, with some ticked at the start.</summary>
    public class ChecklistWindowOf<T> : InputWindowBase
    {
        private readonly List<Tuple<CheckBox, T>> _checks = new List<Tuple<CheckBox, T>>();

        public ChecklistWindowOf(string title, IEnumerable<T> items, IEnumerable<T> ticked, Func<T, string> text) : base(title)
        {
            var tickedList = (ticked ?? new T[0]).ToList();
            var list = new StackPanel();
            foreach (var item in items ?? new T[0])
            {
                var check = new CheckBox { Content = text(item), IsChecked = tickedList.Contains(item), Margin = new Thickness(2) };
                _checks.Add(Tuple.Create(check, item));
                list.Children.Add(check);
            }
            Panel.Children.Add(new ScrollViewer { Content = list, MaxHeight = 420, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            AddButtons();
        }

        public IEnumerable<T> Ticked { get { return _checks.Where(c => c.Item1.IsChecked == true).Select(c => c.Item2); } }

        protected override bool Accept()
        {
            return true;
        }
    }

    /// <summary>Chooses which of a page's items are shown.</summary>
    public static class ShowHideConfig
    {
        /// <summary>The items ticked to be shown, or null when cancelled.</summary>
        public static List<T> ShowDialog<T>(string title, IEnumerable<T> items, ObservableCollection<T> shown, Window owner, bool showAll)
        {
            var window = new ChecklistWindowOf<T>(title, items, showAll ? items : shown, i => i == null ? string.Empty : i.ToString()) { Owner = owner };
            return window.ShowDialog() == true ? window.Ticked.ToList() : null;
        }
    }

    /// <summary>The busy indicator of the window a page sits in.</summary>
    public static class ProgressBarHelper
    {
        public static void SetIsShowProgressBar(bool isShow, Window window)
        {
            var baseWindow = window as BaseWindow;
            if (baseWindow != null) baseWindow.IsShowProgressBar = isShow;
        }

        public static void SetProgressMessage(string message, Window window)
        {
            var baseWindow = window as BaseWindow;
            if (baseWindow != null) baseWindow.ProgressMessage = message;
        }
    }

    /// <summary>A plain window for a page set as its Content.</summary>
    public class CommonWindow : BaseWindow
    {
        public CommonWindow()
        {
            Width = 800;
            Height = 560;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }

    /// <summary>
    /// The shop's videos (VideoBLL); picking one and confirming closes the hosting window with it in videos.
    /// SanycVideoEvent asks the page to gather the videos of the shop's products first; UploadVideoEvent hands
/// the page the chosen network video (address, id) to upload.
    /// </summary>
    public class VideoManage : UserControl
    {
        private readonly OnlineShop _shop;
        private readonly ListBox _list = new ListBox { Height = 360, DisplayMemberPath = "VideoUrl" };

        public VideoManage(OnlineShop shop, bool isSelect)
        {
            _shop = shop;
            var sync = new Button { Content = "同步视频", MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Left };
            sync.Click += (s, e) => { SanycVideoEvent?.Invoke(_shop); Refresh(); };
            var ok = new Button { Content = MessageBoxHelper.Ok, MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Right, Visibility = isSelect ? Visibility.Visible : Visibility.Collapsed };
            ok.Click += (s, e) =>
            {
                videos = _list.SelectedItem as VideoInfo;
                var window = Window.GetWindow(this);
                if (videos != null && window != null) window.DialogResult = true;
            };
            var upload = new Button { Content = "上传视频", MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Left };
            upload.Click += (s, e) => { if (_list.SelectedItem is VideoInfo video) UploadVideoEvent?.Invoke(video.VideoUrl, video.VideoID); };
            var panel = new DockPanel { Margin = new Thickness(12) };
            DockPanel.SetDock(upload, Dock.Top);
            panel.Children.Add(upload);
            DockPanel.SetDock(sync, Dock.Top);
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(sync);
            panel.Children.Add(ok);
            panel.Children.Add(_list);
            Content = panel;
            Loaded += (s, e) => Refresh();
        }

        public event Action<OnlineShop> SanycVideoEvent;

        public event Action<string, int> UploadVideoEvent;

        /// <summary>The video chosen.</summary>
        public VideoInfo videos { get; private set; }

        private void Refresh()
        {
            _list.ItemsSource = new VideoBLL(_shop).GetVideos();
        }
    }

    /// <summary>
    /// The account's description templates (kept on the account server); the one chosen is in
    /// TemplateData. GetTemplate lets the page fill a template part that needs its product.
    /// </summary>
    public class DetailsTemplateManage : InputWindowBase
    {
        private readonly ListBox _list = new ListBox { Height = 300, Width = 360, DisplayMemberPath = "Name" };

        public DetailsTemplateManage(OnlineShop shop) : base("详情模板")
        {
            _list.ItemsSource = ApiClient.GetGtaTemplateInfoClient().GetInfos(TemplateType.DetailsTemplate) ?? new List<GtaTemplateInfo>();
            Panel.Children.Add(_list);
            AddButtons();
        }

        public Func<JSON.GTA.DetailsTemplate.TemplateType, JSON.GTA.DetailsTemplate.Template, JSON.GTA.DetailsTemplate.Template> GetTemplate { get; set; }

        public GtaTemplateInfo TemplateData { get; private set; }

        protected override bool Accept()
        {
            TemplateData = _list.SelectedItem as GtaTemplateInfo;
            if (TemplateData == null)
            {
                MessageBoxHelper.ShowMessage("请选择模板！");
                return false;
            }
            return true;
        }
    }
}
