using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Ali.CaptureData
{
    /// <summary>
    /// The frame of the matching page's attribute step; it shows the list it holds.
    /// </summary>
    public class MatchProperty : ContentControl
    {
    }

    /// <summary>
    /// The picture button of a captured SKU value: its menu picks a picture from the image bank, the computer
    /// or online, or removes it. Each click comes with the button as sender.
    /// </summary>
    public class SkuPropertyImageButton : ImageButton
    {
        public SkuPropertyImageButton()
        {
            var menu = new ContextMenu();
            menu.Items.Add(MenuItem("图片银行", () => selectImageBankClick));
            menu.Items.Add(MenuItem("本地图片", () => selectLocalImageClick));
            menu.Items.Add(MenuItem("网络图片", () => selectOnlineImageClick));
            menu.Items.Add(MenuItem("删除图片", () => removeImageClick));
            Content = "图片";
            ContextMenu = menu;
            Click += (s, e) =>
            {
                menu.PlacementTarget = this;
                menu.IsOpen = true;
            };
        }

        public event RoutedEventHandler selectImageBankClick;

        public event RoutedEventHandler selectLocalImageClick;

        public event RoutedEventHandler selectOnlineImageClick;

        public event RoutedEventHandler removeImageClick;

        private MenuItem MenuItem(string header, Func<RoutedEventHandler> handler)
        {
            var item = new MenuItem { Header = header };
            item.Click += (s, e) => handler()?.Invoke(this, e);
            return item;
        }
    }

    /// <summary>
    /// The watermark box of a captured SKU value: MyChecked comes when it is ticked, with the box as sender.
    /// </summary>
    public class SkuPropertyCheckBox : CheckBox
    {
        public SkuPropertyCheckBox()
        {
            Checked += (s, e) => MyChecked?.Invoke(this, e);
        }

        public event RoutedEventHandler MyChecked;
    }
}
