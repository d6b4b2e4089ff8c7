/*
 * Window code for the second batch-import step: it sets product and SKU attribute values, can save
 * all product images to a folder, and saves the products. It moves the shared view model through
 * its CaptureDatas steps, starting at index 1 and going to index 2 once InSkuDatas succeeds. Going
 * back from the step named 设置系统属性 closes this window and reopens the template window with the same
 * view model. Every long task runs through ThreadProxy, with IsWaiting set before it starts and
 * cleared in its callback, and the window refuses to close while IsWaiting is true.
 */
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.ViewModel;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MessageBox = JSON.GTA.ControlLibrary.MessageBoxHelper;

namespace JSON.GTA.Arise
{
	/// <summary>
	/// BatchMatchProAttr.xaml 的交互逻辑
    /// 设置商品属性值
	/// </summary>
	public partial class BatchMatchProAttr : BaseWindow
	{
        /// <summary>
        /// True only while ListBox_LoadedChanged is preselecting stored values, and false again
        /// afterwards.
        /// </summary>
        public bool IsSelection = false;

		private BatchImportProductViewModel _viewModels;

        private CallBackDetailTemplates CallBackDetailTemplates;

		public BatchMatchProAttr(
            BatchImportProductViewModel viewModels,
            CallBackDetailTemplates callBackDetailTemplates)
		{
            this.InitializeComponent();

            this.CallBackDetailTemplates = callBackDetailTemplates;

            this.DataContext = this._viewModels = viewModels;

			// Data loading starts in the background before the step is set, so step 1 can show
			// while InitDatas is still running.
			this.InitializeData();
            this.NavigationNhange(1);
        }

        private void InitializeData()
		{
			//加载基础数据
            this._viewModels.IsWaiting = true;
            this._viewModels.WaitMessage = "正在初始化数据...";
            ThreadProxy.Execute(this._viewModels.InitDatas, DefautlCallBackInitialize);
        }

        private void DefautlCallBackInitialize(ThreadProxyCallbackResult result)
        {
			//加载后的动作
            this._viewModels.IsWaiting = false;
            this._viewModels.WaitMessage = string.Empty;
            // Only a failure is reported; a successful load just ends the waiting state.
            if (result != null && result.HasError)
            {
                MessageBox.ShowMessage(result.Error.Message);
            }
        }
          
		#region 控制界面跳转

		/// <summary>
		/// Switches the visible step by selecting the capture-data entry at the given index, which
		/// must be within the range of CaptureDatas.
		/// </summary>
		public void NavigationNhange(int index)
		{
            this._viewModels.CaptureDataSelect = this._viewModels.CaptureDatas[index];
        }

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling here keeps the window open while a background task is still writing to
			// the shared view model.
			if (this._viewModels.IsWaiting)
			{
				e.Cancel = true;
				MessageBox.ShowMessage("正在处理中，请稍后...");
			}
			base.OnClosing(e);
		}

		#region 翻译
		private void TranslateButton_Click(object sender, RoutedEventArgs e)
		{
			// The button sits inside a Popup whose PlacementTarget is the text box to translate;
			// the popup is closed before the asynchronous call.
			Popup popup = ((Button)sender).Parent as Popup;
			if (popup.IsOpen)
				popup.IsOpen = false;
			TextBox txt = popup.PlacementTarget as TextBox;
			TranslatorBLL tbll = new TranslatorBLL(this._viewModels.CurrentShop);
			tbll.AsyncTranslate(txt.Text, false, (isSuccess, result) =>
			{
				if (isSuccess)
				{
					txt.Text = result;
					// Pushing the binding to its source sends the translated text on to the view
					// model, not just to the control.
					txt.GetBindingExpression(TextBox.TextProperty).UpdateSource();
				}
				// The text box is re-enabled whether or not the translation succeeded.
				txt.IsEnabled = true;
			});

		}
		#endregion

		private void ListBox_LoadedChanged(object sender, RoutedEventArgs e)
		{
            this.IsSelection = true;
            //获取listBox
			ListBox listBox = sender as ListBox;
            //获取datacontext
            MatchSkuAttribute ms = listBox.DataContext as MatchSkuAttribute;
            //判断选中的数据
            if (ms.SelectedValues.IsEmptyAndGreaterThanZero())
			{
				foreach (string item in ms.SelectedValues)
                {
					listBox.SelectedItems.Add(item);
				}
			}
			this.IsSelection = false;
		}

		private void PreviousStep_Click(object sender, RoutedEventArgs e)
		{
            // On that step, going back means leaving this window and reopening template selection,
            // whose constructor resets the step to index 0; on any other step it returns to step
            // 1.
            if (this._viewModels.CaptureDataSelect == "设置系统属性")
            {
                //相当于取消
                this.Close();
                new BatchImportSelectTemplate(this._viewModels, this.CallBackDetailTemplates).ShowDialog();
            }
            else
            {
                this.NavigationNhange(1);
            }           
		}

		private void NextStep_Click(object sender, RoutedEventArgs e)
		{
            this._viewModels.IsWaiting = true;
            this._viewModels.WaitMessage = "正在处理产品属性...";
            // On success the callback moves to step 2; on failure the step stays and the error is
            // shown.
            ThreadProxy.Execute(this._viewModels.InSkuDatas, this.DefaultCallBack);
        }

        /// <summary>
        /// 默认处理
        /// </summary>
        /// <param name="result"></param>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this._viewModels.IsWaiting = false;
            this._viewModels.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBox.ShowMessage(result.Error.Message);
            }
            else
            {
                this.NavigationNhange(2);
            }
        }

        /// <summary>
        /// 保存其他信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void SaveOther_Click(object sender, RoutedEventArgs e)
		{
            //判断集合CaptureProducts是否为空
            if (this._viewModels.CaptureProducts != null && this._viewModels.CaptureProducts.Count() > 0)
            {
                 //判断不为空开始保存
                System.Windows.Forms.FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();
                // Saving starts only when there are products and the folder dialog returns OK or
                // Yes; otherwise nothing happens.
                var dialogResult = folder.ShowDialog();
                if (dialogResult == System.Windows.Forms.DialogResult.OK || dialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    this._viewModels.IsWaiting = true;
                    this._viewModels.WaitMessage = "正在保存所有图片....";
                    //执行保存
                    ThreadProxy.Execute(this.SaveImage, folder.SelectedPath, this.SaveError);
                }
            }
		}

        // 保存所有商品图片
        public void SaveImage(string SelectedPath)
        {
            //进入循环保存
            for (int i = 0; i < this._viewModels.CaptureProducts.Count(); i++)
            {
                //原款
                var arr = new System.Collections.Generic.List<string>();

                // Detail images come first and product images second, and s numbers them in that
                // order within product i.
                foreach (var item in this._viewModels.CaptureProducts[i].DeteilImage) { arr.Add(item); }
                foreach (var item in this._viewModels.CaptureProducts[i].ProductImg) { arr.Add(item); }

                using (var webClient = new WebClient())
                {
                    for (int s = 0; s < arr.Count; s++)
                    {
                        //判断图片类型
                        string typeStr = string.Empty;
                        // The extension comes from the first of .jpg, .jpeg, .png and .gif found
                        // anywhere in the URL; .jpeg does not contain .jpg, so this order tells
                        // them apart, and a URL with none of them gets no extension.
                        if (arr[s].Contains(".jpg")) { typeStr = ".jpg"; }
                        else if (arr[s].Contains(".jpeg")) { typeStr = ".jpeg"; }
                        else if (arr[s].Contains(".png")) { typeStr = ".png"; }
                        else if (arr[s].Contains(".gif")) { typeStr = ".gif"; }

                        try
                        {
                            // Each image is downloaded, passed through ImageUtility.ConvertToJPG
                            // and written under a unique name; for product 2's third image the
                            // name starts with 2-3+ followed by eight random characters. Any
                            // exception skips only that image, so one bad URL does not stop the
                            // loop.
                            File.WriteAllBytes(GetNewFileName(SelectedPath,
                            string.Format("{0}-{1}", (i + 1), (s + 1)), typeStr), ImageUtility.ConvertToJPG(ImageUtility.DownloadImage(arr[s])));
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Keeps drawing a new eight-character random suffix until the combined path does not exist
        /// yet, so an existing file is never overwritten.
        /// </summary>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            string newFileName;
            do
            {
                newFileName = Path.Combine(imagePath, string.Format("{0}+{1}{2}", prefixName, StringUtility.BuildRandomString(8), extensionName));
            } while (File.Exists(newFileName));
            return newFileName;
        }

        public void SaveError(ThreadProxyCallbackResult result)
        {
            //保存后的动作
            this._viewModels.IsWaiting = false;
            this._viewModels.WaitMessage = string.Empty;
            // Because SaveImage swallows per-image failures, failure is reported here only for
            // errors raised outside those try blocks.
            if (result.Error != null)
            {
                MessageBox.ShowMessage("图片保存失败!" + Environment.NewLine + result.Error.Message);
            }
            else
            {
                MessageBox.ShowMessage("图片保存成功!");
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            this._viewModels.IsWaiting = true;
            this._viewModels.WaitMessage = "保存产品中...";
            // MatchProductSkuAttr runs in the background, and its callback reports the success and
            // failure counts that the view model keeps.
            ThreadProxy.Execute(this._viewModels.MatchProductSkuAttr, this.MatchSkuAttrCallBack);
        }

        private void MatchSkuAttrCallBack(ThreadProxyCallbackResult result)
        {
            this._viewModels.IsWaiting = false;
            this._viewModels.WaitMessage = string.Empty;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBox.ShowMessage(result.Error.Message);
                }
                else
                {
                    // Setting DialogResult closes this modal window and makes its ShowDialog
                    // return true; the message with the counts is shown afterwards.
                    this.DialogResult = true;
                    MessageBox.ShowMessage(string.Format("导入成功，可在新增列表内查看！成功{0}，失败{1}",
                        this._viewModels.successCount,
                        this._viewModels.failureCount
                        ));
                }
            }
        }

		#endregion

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection and visibility changes of the list boxes are handled by the view model,
            // which receives the sender and event arguments directly.
            this._viewModels.ListBox_SelectionChanged(sender, e);
        }

        private void ListBox_IsVisibleChanged(object sender, RoutedEventArgs e)
        {
            this._viewModels.ListBox_IsVisibleChanged(sender, e);
        }
    }
}
