using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>A button that opens its content in a popup; <see cref="ClosePopup"/> closes it.</summary>
    public class PopupContentControl : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(PopupContentControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(PopupContentControl));

        static PopupContentControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupContentControl), new FrameworkPropertyMetadata(typeof(PopupContentControl)));
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>Horizontal offset of the popup from the button.</summary>
        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        public void ClosePopup()
        {
            IsOpen = false;
        }

        public void OpenPopup(bool isOpen)
        {
            IsOpen = isOpen;
        }

        /// <summary>What a left press on the button does (callers replay one to open it on hover): opens the popup.</summary>
        public void SelectPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                IsOpen = true;
        }
    }

    /// <summary>A group box whose content folds away under its header.</summary>
    public class BorderedGroupBox : Expander
    {
        public static readonly DependencyProperty IsAutoHeightProperty =
            DependencyProperty.Register("IsAutoHeight", typeof(bool), typeof(BorderedGroupBox),
                new PropertyMetadata(true, (d, e) => ((BorderedGroupBox)d).VerticalContentAlignment = (bool)e.NewValue ? VerticalAlignment.Top : VerticalAlignment.Stretch));

        public BorderedGroupBox()
        {
            IsExpanded = true;
            BorderThickness = new Thickness(1);
            BorderBrush = System.Windows.Media.Brushes.LightGray;
        }

        /// <summary>true: the content takes its own height; false: it fills the box.</summary>
        public bool IsAutoHeight
        {
            get { return (bool)GetValue(IsAutoHeightProperty); }
            set { SetValue(IsAutoHeightProperty, value); }
        }

        /// <summary>Whether the box opens expanded.</summary>
        public bool IsDefaultExpanded
        {
            get { return IsExpanded; }
            set { IsExpanded = value; }
        }
    }
}
