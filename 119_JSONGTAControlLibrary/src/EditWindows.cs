using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// Edits a list of values, one a line, in their order (e.g. the SKUs' prices); ContentText holds the lines.
    /// </summary>
    public class BatchUpdate : InputWindowBase
    {
        private readonly int _count;
        private readonly TextBox _contents;

        /// <param name="titles">What each line stands for.</param>
        /// <param name="showTitles">The titles are listed beside the values.</param>
        public BatchUpdate(List<string> titles, List<string> contents, bool showTitles = false)
            : base("批量修改")
        {
            _count = contents.Count;
            if (showTitles)
                Panel.Children.Add(new TextBlock { Text = string.Join(Environment.NewLine, titles), Margin = new Thickness(0, 0, 0, 6) });
            _contents = AddTextBox("每行一个，按顺序对应", string.Join(Environment.NewLine, contents), true);
            AddButtons();
        }

        public string[] ContentText { get; private set; } = new string[0];

        protected override bool Accept()
        {
            var lines = _contents.Text.Replace("\r", string.Empty).Split('\n');
            if (lines.Length < _count)
            {
                MessageBoxHelper.ShowMessage(string.Format("请输入{0}行", _count));
                return false;
            }
            ContentText = lines.Take(_count).Select(l => l.Trim()).ToArray();
            return true;
        }
    }

    /// <summary>
    /// A product video: its web address or a local file.
    /// </summary>
    public class VideoUpload : InputWindowBase
    {
        private readonly TextBox _url;

        public VideoUpload()
            : base("添加视频")
        {
            _url = AddTextBox("视频地址或本地文件", string.Empty, false);
            var browse = new Button { Content = "选择本地视频", HorizontalAlignment = HorizontalAlignment.Left };
            browse.Click += (s, e) =>
            {
                var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "视频文件(*.mp4;*.mov)|*.mp4;*.mov" };
                if (dialog.ShowDialog() == true)
                    _url.Text = dialog.FileName;
            };
            Panel.Children.Add(browse);
            AddButtons();
        }

        public string VideoUrl { get; private set; }

        protected override bool Accept()
        {
            var url = _url.Text.Trim();
            if (!File.Exists(url) && !Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                MessageBoxHelper.ShowMessage("请输入视频地址或选择本地视频");
                return false;
            }
            VideoUrl = url;
            return true;
        }
    }
}
