/*
 * Window code for the first step of a batch import, where a detail template is picked for captured
 * products bound for target shops. It shares one BatchImportProductViewModel with the attribute
 * window that follows, either creating it from the captured products or receiving it back from
 * that window. Confirming runs ConvertProduct on a background thread with the chosen combo box
 * index, and on success closes this window and opens BatchMatchProAttr modally with the same view
 * model and template callback.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.Arise.ViewModel;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Entity;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;
using GTA.Collect.Model.CollectBox;

namespace JSON.GTA.Arise
{
	/// <summary>
	/// BatchImportSelectTemplate.xaml 的交互逻辑
	/// 选择模板、显示产品基本信息
	/// </summary>
	public partial class BatchImportSelectTemplate : BaseWindow
	{
		private BatchImportProductViewModel _viewModels;
		private CallBackDetailTemplates _detailTemplates { get; set; }

		public BatchImportSelectTemplate(CaptureProduct[] capturePros,
			OnlineShop[] toShops,
			CallBackDetailTemplates detailTemplates)
		{
			InitializeComponent();

			this.DataContext = this._viewModels = new BatchImportProductViewModel(capturePros, toShops, detailTemplates);
			this._detailTemplates = detailTemplates;
		}

        public BatchImportSelectTemplate(BatchImportProductViewModel viewModel, CallBackDetailTemplates detailTemplates)
		{
			InitializeComponent();
			this.DataContext = this._viewModels = viewModel;
            // When a view model comes back from the attribute window, the selection is reset to
            // the first capture step, index 0.
            this._viewModels.CaptureDataSelect = this._viewModels.CaptureDatas[0];
			this._detailTemplates = detailTemplates;
		}

		private void Editor_Click(object sender, RoutedEventArgs e)
		{
			//修改模板
			DetailTemplateEntity entity = ((Hyperlink)sender).Tag as DetailTemplateEntity;
			this._viewModels.UpdateTemplate(entity);

		}

		private void DeleteDescribe_Click(object sender, RoutedEventArgs e)
		{
			//删除
			DetailTemplateEntity entity = (sender as Hyperlink).Tag as DetailTemplateEntity;
			// The delete runs through ThreadProxy; the callback reloads the list whether or not
			// the delete failed, and only then shows any error.
			ThreadProxy.Execute(new TemplateViewModel(false, null, entity).Delete,
				 (relust) =>
				 {
					 this._viewModels.LoadTemplatesList(false);

					 if (relust.HasError)
					 {
						 MessageBoxHelper.ShowMessage(relust.Error.Message);
					 }
				 });
		}

		private void BtAdd_Click(object sender, RoutedEventArgs e)
		{
			// The template name list is passed as a copy, or null when there is none, and the list
			// is reloaded right after the callback returns.
			this._viewModels.DetailTemplateCallBack(true, this._viewModels.DetailMoudlNameList == null ? null : this._viewModels.DetailMoudlNameList.ToList(), null);
            this._viewModels.LoadTemplatesList(false);
		}

		private void Ok_Click(object sender, RoutedEventArgs e)
		{
            // A non-empty Error from the view model blocks conversion and is shown instead.
            if (string.IsNullOrEmpty(this._viewModels.Error))
            {
                this._viewModels.IsWaiting = true;
                this._viewModels.WaitMessage = "正在读取数据，请稍后...";

                // 根据目标平台生成基础所需数据
                ThreadProxy.Execute<int>(this._viewModels.ConvertProduct, this._comboBox.SelectedIndex, DefaultCallBack);
            }
            else
            {
                MessageBoxHelper.ShowMessage(this._viewModels.Error);
            }			
		}

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this._viewModels.IsWaiting = false;
            this._viewModels.WaitMessage = string.Empty;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    var win = new BatchMatchProAttr(this._viewModels, this._detailTemplates);
                    // This window closes before the next one is shown, because ShowDialog blocks
                    // until that window closes.
                    this.Close();
                    win.ShowDialog();
			    }
            }
        }
    }
}
