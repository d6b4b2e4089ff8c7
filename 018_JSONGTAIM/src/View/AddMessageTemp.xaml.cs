/*
 * Dialog that adds a quick reply when given no template, or edits the one passed in. Save trims
 * the text and refuses empty input. It then runs the save through ThreadProxy.Execute: the first
 * delegate calls MessageSetterBLL and returns its result, and the second hides the progress bar
 * and reports an error or success. The dialog closes with DialogResult true only when the returned
 * value is the boolean true.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.IM.BLL;
using JSON.GTA.Utilities;
using System.Windows;
using MessageTemp = JSON.GTA.IM.Model.MessageTemp;

namespace JSON.GTA.IM.View
{
    /// <summary>
    /// AddMessageTemp.xaml 的交互逻辑: adds a quick reply (template null) or edits the one given.
    /// </summary>
    public partial class AddMessageTemp : BaseWindow
    {
        /// <summary>
        /// Null in add mode. In edit mode this is the caller's own object, which Save updates in
        /// place.
        /// </summary>
        private readonly MessageTemp _template;
        /// <summary>
        /// Used only when adding; an edit sends just MessageId and the new text.
        /// </summary>
        private readonly ShopType _shopType;
        private readonly string _site;

        public AddMessageTemp(MessageTemp template, ShopType shopType, string site)
        {
            InitializeComponent();
            _template = template;
            _shopType = shopType;
            _site = site;
            // Example: adding for site "MY" gives the title "添加常用语(MY)".
            Title = (template == null ? "添加常用语" : "编辑常用语") + "(" + site + ")";
            // Null-conditional, so in add mode the box starts empty.
            txtContext.Text = template?.MessageContext;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Trimmed so that input of only spaces counts as empty and saved text carries no
            // padding.
            string context = txtContext.Text.Trim();
            if (string.IsNullOrWhiteSpace(context))
            {
                MessageBoxHelper.ShowMessage("请输入常用语！");
                return;
            }
            var setterBLL = MessageSetterBLL.MsgSetterBLL;
            progressBar.IsShow = true;
            ThreadProxy.Execute(() =>
            {
                if (_template == null)
                    return setterBLL.AddTemp(new MessageTemp { MessageContext = context, ShopType = _shopType, Site = _site });
                bool success = setterBLL.UpdateTemp(new MessageTemp { MessageId = _template.MessageId, MessageContext = context });
                // The list is not reloaded after an update, so the shown template takes the new text here.
                if (success)
                    _template.MessageContext = context;
                return success;
            }, result =>
            {
                progressBar.IsShow = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                // The "as bool?" check means a false or non-boolean result leaves the dialog open
                // with no message.
                if (result.Result as bool? == true)
                {
                    MessageBoxHelper.ShowMessage("保存成功！");
                    DialogResult = true;
                }
            });
        }
    }
}
