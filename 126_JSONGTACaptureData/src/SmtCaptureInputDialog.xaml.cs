using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// Asks for the links to capture (one a line when multi-line).
    /// </summary>
    public partial class SmtCaptureInputDialog : BaseWindow
    {
        private readonly bool _isRequired;

        private SmtCaptureInputDialog(string title, bool isMultiLine, string input, bool isRequired)
        {
            InitializeComponent();
            txtTitle.Text = title;
            txtInput.AcceptsReturn = isMultiLine;
            txtInput.Text = input;
            _isRequired = isRequired;
        }

        /// <summary>
        /// True, with the text in input, when the user confirms; a required input must not be empty.
        /// </summary>
        public static bool ShowInputDialog(string title, bool isMultiLine, ref string input, bool isRequired)
        {
            var dialog = new SmtCaptureInputDialog(title, isMultiLine, input, isRequired);
            if (dialog.ShowDialog() != true)
                return false;
            input = dialog.txtInput.Text;
            return true;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (_isRequired && string.IsNullOrWhiteSpace(txtInput.Text))
            {
                MessageBoxHelper.ShowMessage("请输入内容");
                return;
            }
            DialogResult = true;
        }
    }
}
