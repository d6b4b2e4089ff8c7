using System.Collections.Generic;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// Adds or edits a detail template.
    /// </summary>
    public partial class Templates : BaseWindow
    {
        private readonly TemplateViewModel _viewModel;

        public Templates(bool isAdd, List<DetailTemplateEntity> listExistTemplates, DetailTemplateEntity template)
        {
            InitializeComponent();
            DataContext = _viewModel = new TemplateViewModel(isAdd, listExistTemplates, template);
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = _viewModel.Save();
            }
            catch (System.Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }
    }
}
