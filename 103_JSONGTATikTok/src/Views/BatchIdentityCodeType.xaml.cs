/*
 * Shows a dialog listing every TikTokIdentifierCodeTypeEnum value in a combo box and returns the
 * chosen one through SelectItem. OK closes with DialogResult true only when an item is chosen;
 * with nothing chosen, it shows a prompt and stays open. Cancel closes with false and leaves
 * SelectItem at its default.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.TikTok.Entity.Enum;
using System;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.TikTok.Views
{
    /// <summary>
    /// BatchIdentityCodeType.xaml 的交互逻辑
    /// </summary>
    public partial class BatchIdentityCodeType : BaseWindow
    {
        public BatchIdentityCodeType()
        {
            InitializeComponent();
            this.cmbIdentitys.ItemsSource = Enum.GetValues(typeof(TikTokIdentifierCodeTypeEnum));
        }
        public TikTokIdentifierCodeTypeEnum SelectItem { get; private set; }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (this.cmbIdentitys.SelectedItem != null)
            {
                // ItemsSource holds only enum values, so this type test passes for any selection.
                if (this.cmbIdentitys.SelectedItem is TikTokIdentifierCodeTypeEnum)
                {
                    TikTokIdentifierCodeTypeEnum paperType = (TikTokIdentifierCodeTypeEnum)this.cmbIdentitys.SelectedItem;
                    this.SelectItem = paperType;
                    this.DialogResult = true;
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择识别码类型！");
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
