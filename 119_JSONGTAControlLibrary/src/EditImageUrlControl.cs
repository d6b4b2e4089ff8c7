using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Entity;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// Lists the image addresses in <see cref="ImageUrls"/>, each with a remove button; "添加图片"
    /// adds images picked from this computer or the web, as <see cref="SelectImageType"/> says, and
    /// <see cref="EditImageUrlEnabled"/> lets the addresses be edited in place.
    /// </summary>
    public class EditImageUrlControl : ContentControl
    {
        public static readonly DependencyProperty ImageUrlsProperty =
            DependencyProperty.Register("ImageUrls", typeof(IList<string>), typeof(EditImageUrlControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((EditImageUrlControl)d).Watch(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty EditImageUrlEnabledProperty =
            DependencyProperty.Register("EditImageUrlEnabled", typeof(bool), typeof(EditImageUrlControl),
                new PropertyMetadata(true, (d, e) => ((EditImageUrlControl)d).Fill()));

        public static readonly DependencyProperty SelectImageTypeProperty =
            DependencyProperty.Register("SelectImageType", typeof(SelectImageType), typeof(EditImageUrlControl),
                new PropertyMetadata(SelectImageType.Local));

        readonly StackPanel rows = new StackPanel();

        public EditImageUrlControl()
        {
            var add = new Button { Content = "添加图片", HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 0, 0, 5) };
            add.Click += (s, e) => AddImages();
            var panel = new StackPanel();
            panel.Children.Add(add);
            panel.Children.Add(rows);
            Content = panel;
        }

        public IList<string> ImageUrls
        {
            get { return (IList<string>)GetValue(ImageUrlsProperty); }
            set { SetValue(ImageUrlsProperty, value); }
        }

        public bool EditImageUrlEnabled
        {
            get { return (bool)GetValue(EditImageUrlEnabledProperty); }
            set { SetValue(EditImageUrlEnabledProperty, value); }
        }

        public SelectImageType SelectImageType
        {
            get { return (SelectImageType)GetValue(SelectImageTypeProperty); }
            set { SetValue(SelectImageTypeProperty, value); }
        }

        void Watch(object oldList, object newList)
        {
            if (oldList is INotifyCollectionChanged)
                ((INotifyCollectionChanged)oldList).CollectionChanged -= ListChanged;
            if (newList is INotifyCollectionChanged)
                ((INotifyCollectionChanged)newList).CollectionChanged += ListChanged;
            Fill();
        }

        void ListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Fill();
        }

        void Fill()
        {
            rows.Children.Clear();
            var urls = ImageUrls;
            if (urls == null)
                return;
            for (int i = 0; i < urls.Count; i++)
            {
                int index = i;
                var text = new TextBox { Text = urls[i], IsReadOnly = !EditImageUrlEnabled, Width = 420 };
                text.LostFocus += (s, e) => { if (index < urls.Count && urls[index] != text.Text) urls[index] = text.Text; };
                var remove = new Button { Content = "删除", Margin = new Thickness(5, 0, 0, 0) };
                remove.Click += (s, e) => { urls.RemoveAt(index); if (!(urls is INotifyCollectionChanged)) Fill(); };
                var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 3) };
                row.Children.Add(text);
                row.Children.Add(remove);
                rows.Children.Add(row);
            }
        }

        void AddImages()
        {
            if (ImageUrls == null)
                ImageUrls = new List<string>();
            IEnumerable<System.Uri> images;
            var picked = SelectImageType == SelectImageType.Local
                ? SelectImageHelper.SelectLocalImages(out images)
                : SelectImageHelper.SelectOnlineImages(out images);
            if (!picked)
                return;
            foreach (var uri in images)
                ImageUrls.Add(uri.AbsoluteUri);
            if (!(ImageUrls is INotifyCollectionChanged))
                Fill();
        }
    }
}
