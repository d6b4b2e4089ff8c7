using System;
using System.Linq;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model.Print;
using JSON.GTA.Utilities;
using Newtonsoft.Json;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// Edits a picking-list template (拣货单模板): its name, layout and the fields it prints; a new one
    /// starts with every field offered and none chosen.
    /// </summary>
    public partial class PrintLabelsEdit : BaseWindow
    {
        private readonly PrintTemplate _template;

        public PrintLabelsEdit(PrintTemplate template = null)
        {
            this.InitializeComponent();
            // The copy is edited, so closing without saving leaves the listed template as it was.
            _template = template == null || template.IsEmpty
                ? new PrintTemplate
                {
                    PrintType = PrintTypeEnum.Picking,
                    DefaultFontSize = 8,
                    PrintItems = Enum.GetValues(typeof(PrintInfoEnum)).Cast<PrintInfoEnum>().Select(f => new PrintItem { PrintFieldEnum = f }).ToList()
                }
                : JsonConvert.DeserializeObject<PrintTemplate>(JsonConvert.SerializeObject(template));
            this.DataContext = _template;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_template.Name))
            {
                MessageBoxHelper.ShowMessage("请输入模板名称");
                return;
            }
            ThreadProxy.Execute(() => LogisticsBLL.CreateInstance().SaveLabel(_template), result =>
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    this.DialogResult = true;
                }
            });
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
