using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace JSON.GTA.Controls
{
    /// <summary>The program's combo box.</summary>
    public class ComboBox : System.Windows.Controls.ComboBox
    {
        private string _searchText;

        /// <summary>Shows only the items whose text holds this (any case); empty shows all.</summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                Items.Filter = string.IsNullOrEmpty(value) ? null : (Predicate<object>)(o => o != null && o.ToString().IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
            }
        }
    }

    /// <summary>The program's date picker.</summary>
    public class DateTimePicker : System.Windows.Controls.DatePicker
    {
    }

    /// <summary>An image loaded from the address or file path in <see cref="UriSource"/>.</summary>
    public class Image : System.Windows.Controls.Image
    {
        public static readonly DependencyProperty UriSourceProperty =
            DependencyProperty.Register("UriSource", typeof(string), typeof(Image),
                new PropertyMetadata(null, (d, e) => ((Image)d).Load((string)e.NewValue)));

        public string UriSource
        {
            get { return (string)GetValue(UriSourceProperty); }
            set { SetValue(UriSourceProperty, value); }
        }

        void Load(string uri)
        {
            Uri address;
            if (string.IsNullOrWhiteSpace(uri) || !Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out address) || !address.IsAbsoluteUri)
            {
                Source = null;
                return;
            }
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = address;
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            Source = image;
        }
    }

    /// <summary>Named by a using alias in the logistics plug-ins, which show their messages through
    /// JSON.GTA.ControlLibrary.MessageBoxHelper.</summary>
    public static class MessageBox
    {
    }
}
