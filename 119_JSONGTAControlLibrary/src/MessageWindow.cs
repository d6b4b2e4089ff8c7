/*
 * Builds and shows the modal window behind MessageBoxHelper's dialogs: the message is run through
 * HtmlText.ToPlain, then an optional read-only detail box, an optional "don't remind again" box
 * and a row of buttons are stacked in one panel. Create only builds the window; Answer shows it
 * and returns a button label. ButtonClick records that label and closes the window, and the static
 * remembered table lets Answer skip showing for a setting key whose box was once ticked.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// The window behind <see cref="MessageBoxHelper"/>: a message, an optional detail text, a row of
    /// buttons and, with a setting key, a "don't remind again" box.
    /// </summary>
    internal class MessageWindow : BaseWindow
    {
        /// <summary>Answers remembered for "don't remind again", by setting key.</summary>
        static readonly Dictionary<string, string> remembered = new Dictionary<string, string>();

        string answer, settingKey, detail;
        CheckBox remind;

        public static MessageWindow Create(string title, string message, string detail, string[] buttons, string defaultButton, string cancelButton, string settingKey, Window owner)
        {
            // answer starts as the cancel label, so closing the window without pressing any button
            // answers cancelButton.
            var window = new MessageWindow { Title = title, answer = cancelButton, settingKey = settingKey, detail = detail,
                SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize, MinWidth = 300, MaxWidth = 600,
                WindowStartupLocation = WindowStartupLocation.CenterOwner };
            if (owner != null)
                window.Owner = owner;
            var panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = HtmlText.ToPlain(message), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 12) });
            if (detail != null)
                panel.Children.Add(new TextBox { Text = detail, IsReadOnly = true, TextWrapping = TextWrapping.Wrap, MaxHeight = 200, Margin = new Thickness(0, 0, 0, 12) });
            // The box exists only with a setting key; otherwise remind stays null and ButtonClick
            // never stores an answer.
            if (settingKey != null)
                panel.Children.Add(window.remind = new CheckBox { Content = "不再提示", Margin = new Thickness(0, 0, 0, 12) });
            var row = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (var text in buttons)
            {
                // Flags are matched by label, so Enter presses the default button and Esc the
                // cancel one.
                var button = new Button { Content = text, MinWidth = 70, Margin = new Thickness(6, 0, 0, 0),
                    IsDefault = text == defaultButton, IsCancel = text == cancelButton };
                button.Click += window.ButtonClick;
                row.Children.Add(button);
            }
            panel.Children.Add(row);
            window.Content = panel;
            return window;
        }

        void ButtonClick(object sender, RoutedEventArgs e)
        {
            var text = (string)((Button)sender).Content;
            // With a detail text, every button except Ok copies the detail and leaves the window
            // open: for buttons {copyButton, Ok}, only Ok closes it.
            if (detail != null && text != MessageBoxHelper.Ok)
            {
                Clipboard.SetText(detail);
                return;
            }
            answer = text;
            if (remind != null && remind.IsChecked == true)
                remembered[settingKey] = text;
            Close();
        }

        /// <summary>Shows the window modally and returns the label of the button pressed.</summary>
        public string Answer()
        {
            string known;
            // A stored answer is returned without showing the window; it is the label that was
            // pressed when the box was ticked.
            if (settingKey != null && remembered.TryGetValue(settingKey, out known))
                return known;
            ShowDialog();
            return answer;
        }
    }
}
