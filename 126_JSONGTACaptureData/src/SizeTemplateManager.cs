using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GTA.Collect.Model.SizeTempalte;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// The account's size templates kept on the collect server: lists them and deletes one.
    /// </summary>
    public class SizeTemplateManager : BaseWindow
    {
        private readonly CaptureBLL _captureBLL = CaptureBLL.CreateInstance(AppContext.CurrentShop);
        private readonly ListBox _templates = new ListBox { DisplayMemberPath = "TemplateName" };

        public SizeTemplateManager()
        {
            Title = "尺码模板";
            Width = 420;
            Height = 360;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var delete = new Button { Content = "删除", MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            delete.Click += (s, e) => Delete();
            var panel = new DockPanel { Margin = new Thickness(10) };
            DockPanel.SetDock(delete, Dock.Bottom);
            panel.Children.Add(delete);
            panel.Children.Add(_templates);
            Content = panel;
            Loaded += (s, e) => Load();
        }

        private void Load()
        {
            ThreadProxy.Execute(_captureBLL.GetSizeTemplates, result =>
            {
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                else
                    _templates.ItemsSource = result.Result as List<SizeTemplateListModel>;
            });
        }

        private void Delete()
        {
            if (!(_templates.SelectedItem is SizeTemplateListModel template) || !MessageBoxHelper.Confirm("确定删除该尺码模板？"))
                return;
            ThreadProxy.Execute(() => _captureBLL.DeleteSizeTemplate(template.TemplateId), result =>
            {
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                Load();
            });
        }
    }
}
