using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Utilities;

namespace JSON.GTA.ControlLibrary.MelroDex
{
    /// <summary>
    /// The frame of the image tools (white background, beautify, translate): the images to work
    /// on, each with a tick, and a start button that puts the ticked ones through the vendor's
    /// image service one by one on a worker thread; the window closes with true when all are done.
    /// </summary>
    public abstract class ImageToolWindow : BaseWindow
    {
        private readonly List<Tuple<CheckBox, string, object>> _items = new List<Tuple<CheckBox, string, object>>();
        private readonly StackPanel _list = new StackPanel();

        protected ImageToolWindow(string title)
        {
            Title = title;
            Width = 560;
            Height = 460;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var start = new Button { Content = "开始处理", Padding = new Thickness(16, 4, 16, 4), Margin = new Thickness(0, 8, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            start.Click += (s, e) => Start();
            var panel = new DockPanel { Margin = new Thickness(12) };
            DockPanel.SetDock(start, Dock.Bottom);
            panel.Children.Add(start);
            panel.Children.Add(new ScrollViewer { Content = _list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = panel;
        }

        /// <summary>Lists an image (under an optional heading) with its tick; the tag comes back to Process.</summary>
        protected void AddImage(string url, object tag, string heading = null)
        {
            if (string.IsNullOrWhiteSpace(url))
                return;
            var check = new CheckBox { Content = heading == null ? url : heading + "：" + url, IsChecked = true, Margin = new Thickness(2) };
            _items.Add(Tuple.Create(check, url, tag));
            _list.Children.Add(check);
        }

        /// <summary>Works on one ticked image; an exception counts the image as failed.</summary>
        protected abstract void Process(string url, object tag);

        /// <summary>Runs on the window's thread once every ticked image was processed.</summary>
        protected virtual void Done()
        {
        }

        private void Start()
        {
            var ticked = _items.Where(i => i.Item1.IsChecked == true).ToList();
            if (ticked.Count == 0)
            {
                MessageBoxHelper.ShowMessage("请选择图片！");
                return;
            }
            IsShowProgressBar = true;
            ThreadProxy.Execute(() =>
            {
                int failed = 0, index = 0;
                foreach (var item in ticked)
                {
                    index++;
                    Dispatcher.Invoke(new Action(() => ProgressMessage = string.Format("正在处理第{0}/{1}张图片……", index, ticked.Count)));
                    try
                    {
                        Process(item.Item2, item.Item3);
                    }
                    catch (Exception)
                    {
                        failed++;
                    }
                }
                return failed;
            }, result =>
            {
                IsShowProgressBar = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                var failed = (int)result.Result;
                if (failed > 0)
                    MessageBoxHelper.ShowMessage(string.Format("处理完成，{0}张图片处理失败。", failed));
                Done();
                DialogResult = true;
            });
        }
    }
}
