/*
 * Four Button subclasses for the program's styles. ImageButton and WindowButton carry extra
 * dependency properties for their templates. RefreshButton ties its enabled state to IsRefreshing.
 * WindowButton swaps in hover brushes while the mouse is over it and, on click, minimises or
 * closes its own window according to the glyph in its content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>A button showing an image (<see cref="Source"/>) before its content.</summary>
    public class ImageButton : Button
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(ImageButton));
        /// <summary>
        /// The image height and width default to 16 when no value is set.
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.Register("ImageHeight", typeof(double), typeof(ImageButton), new PropertyMetadata(16.0));
        public static readonly DependencyProperty ImageWithProperty =
            DependencyProperty.Register("ImageWith", typeof(double), typeof(ImageButton), new PropertyMetadata(16.0));

        /// <summary>
        /// Overriding the default style key makes WPF apply the theme style keyed by ImageButton,
        /// not the plain Button style.
        /// </summary>
        static ImageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        /// <summary>Width of the image.</summary>
        public double ImageWith
        {
            get { return (double)GetValue(ImageWithProperty); }
            set { SetValue(ImageWithProperty, value); }
        }
    }

    /// <summary>A button whose click is bound to a keyboard shortcut by its page.</summary>
    public class ShortcutKeyButton : Button
    {
    }

    /// <summary>"刷新" button; while <see cref="IsRefreshing"/> it is disabled, so a refresh is not started twice.</summary>
    public class RefreshButton : Button
    {
        /// <summary>
        /// The callback sets IsEnabled to the inverse of IsRefreshing on every change, so an
        /// IsEnabled value set elsewhere is overwritten at the next change.
        /// </summary>
        public static readonly DependencyProperty IsRefreshingProperty =
            DependencyProperty.Register("IsRefreshing", typeof(bool), typeof(RefreshButton),
                new PropertyMetadata(false, (d, e) => ((RefreshButton)d).IsEnabled = !(bool)e.NewValue));

        public RefreshButton()
        {
            // The caption is set as a local value, so content given later, in markup or code,
            // replaces it.
            Content = "刷新";
        }

        public bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingProperty); }
            set { SetValue(IsRefreshingProperty, value); }
        }
    }

    /// <summary>A caption-bar button of a window drawn without the system frame: it minimises,
    /// or (the close glyph) closes, the window it sits in.</summary>
    public class WindowButton : Button
    {
        public static readonly DependencyProperty IsExternalWindowProperty =
            DependencyProperty.Register("IsExternalWindow", typeof(bool), typeof(WindowButton));
        public static readonly DependencyProperty HoverBackgroundProperty =
            DependencyProperty.Register("HoverBackground", typeof(Brush), typeof(WindowButton));
        public static readonly DependencyProperty HoverForegroundProperty =
            DependencyProperty.Register("HoverForeground", typeof(Brush), typeof(WindowButton));

        public bool IsExternalWindow
        {
            get { return (bool)GetValue(IsExternalWindowProperty); }
            set { SetValue(IsExternalWindowProperty, value); }
        }

        public Brush HoverBackground
        {
            get { return (Brush)GetValue(HoverBackgroundProperty); }
            set { SetValue(HoverBackgroundProperty, value); }
        }

        public Brush HoverForeground
        {
            get { return (Brush)GetValue(HoverForegroundProperty); }
            set { SetValue(HoverForegroundProperty, value); }
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // Only the hover brushes that are set are applied; a null one leaves that colour as it
            // was.
            if (HoverBackground != null) Background = HoverBackground;
            if (HoverForeground != null) Foreground = HoverForeground;
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // ClearValue drops the local values set on enter, so background and foreground fall
            // back to the style's or inherited values. This also drops any local colour that was
            // set before hovering.
            ClearValue(BackgroundProperty);
            ClearValue(ForegroundProperty);
        }

        /// <summary>Segoe MDL2 glyphs: E949 minimise, E94A close.</summary>
        protected override void OnClick()
        {
            base.OnClick();
            // A button outside any window gets null here, and the click does nothing more.
            var window = Window.GetWindow(this);
            if (window == null)
                return;
            // The content must be exactly the glyph string. Other content, or another glyph, only
            // raises the normal Click.
            var glyph = Content as string;
            if (glyph == "\uE949")
                window.WindowState = WindowState.Minimized;
            else if (glyph == "\uE94A")
                window.Close();
        }
    }
}
