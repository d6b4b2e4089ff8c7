/*
 * Shows HTML in a rich text editor as a dialog. The constructor sets the title and initial HTML,
 * and OK and Cancel set DialogResult. HtmlContext reads the editor's current HTML, so callers read
 * it after a true result.
 */
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using System;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Jumia.Views
{
    /// <summary>
    /// EditRichText.xaml 的交互逻辑
    /// </summary>
    public partial class EditRichText : BaseWindow
    {
        public EditRichText(string title,string context)
        {
            InitializeComponent();
            this.Title = title;
            this.keHtml.Html = context;
        }
        /// <summary>
        /// 钦定的HTML内容
        /// </summary>
        public string HtmlContext
        {
            get { return this.keHtml.Html; }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        #region 翻译
        private void editor_Translate(object sender, EventArgs e)
        {
            // The editor is disabled while the translation runs and re-enabled in the callback
            // whether or not it succeeded. On success the new HTML is written and pushed to its
            // binding source, so bound data also receives the translation.
            var editor = (KindEditor)sender;
            editor.IsEnabled = false;

            var auType = true;
            
            new TranslatorBLL().AsyncTranslate(editor.Html, auType, (isSuccess, result) =>
            {
                if (isSuccess)
                {
                    editor.Html = result;
                    editor.GetBindingExpression(KindEditor.HtmlProperty).UpdateSource();
                }
                editor.IsEnabled = true;
            });
        }
        #endregion

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
