/*
 * Toolbar and list actions for a list of TopPicksInfo promotions, all routed through the
 * MarketingBLL dependency property. When that property changes, a non-null value also becomes the
 * DataContext, and that is how the bindings get their data. Sync, delete and activation work runs
 * through ThreadProxy.Execute. The busy state is set with IsWait and WaitMessage before the work
 * starts, and the callback clears it again. Each click handler first logs a GtaFunctions value
 * with FunctionRecord.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Entity.Marketing;
using JSON.GTA.Shopee.Views;
using JSON.GTA.Utilities;
using System.Collections.Generic;
using System.Linq;
using Label = System.Windows.Controls.Label;
using Image = JSON.GTA.Controls.Image;

namespace JSON.GTA.Shopee.CustomControls
{
	/// <summary>
	/// TopPicksControl.xaml 的交互逻辑
	/// </summary>
	public partial class TopPicksControl
	{
		/// <summary>
		/// The change callback passed here copies the new value into DataContext.
		/// </summary>
		public static readonly DependencyProperty MarketingBLLProperty =
			DependencyProperty.Register("MarketingBLL",
				 typeof(MarketingBLL),
				 typeof(TopPicksControl),
				new PropertyMetadata(MarketingChannel));

		public TopPicksControl()
		{
			InitializeComponent();
		}

		public MarketingBLL MarketingBLL
		{
			get
			{
				return (MarketingBLL)GetValue(MarketingBLLProperty);
			}
			set
			{
				SetValue(MarketingBLLProperty, value);
			}
		}

		private static void MarketingChannel(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var view = (TopPicksControl)d;
			// Routes the static callback to the instance that changed.
			view.MarketingChannel(e.NewValue, e.OldValue);
		}

		private void MarketingChannel(object newValue, object oldValue)
		{
			// Assigning null leaves the previous DataContext in place.
			if (newValue != null)
			{
				DataContext = newValue;
			}
		}

		private void Download_Click(object sender, RoutedEventArgs e)
		{
			FunctionRecord.Current.Record(GtaFunctions.TopPicksSync);
			MarketingBLL.IsWait = true;
			MarketingBLL.WaitMessage = "正在同步热门精选活动，请稍后...";
			// InitTopPicks runs through ThreadProxy; DefaultCallBack clears the wait state whether
			// or not it failed.
			ThreadProxy.Execute(new Action(MarketingBLL.InitTopPicks), DefaultCallBack);
		}

		/// <summary>
		/// Callback shared by sync and both delete paths; on error it only shows the message.
		/// </summary>
		private void DefaultCallBack(ThreadProxyCallbackResult result)
		{
			MarketingBLL.IsWait = false;
			MarketingBLL.WaitMessage = string.Empty;
			if (result.HasError)
			{
				MessageBoxHelper.ShowMessage(result.Error.Message);
			}
		}

		private void Add_Click(object sender, RoutedEventArgs e)
		{
			FunctionRecord.Current.Record(GtaFunctions.TopPicksAdd);
			var edit = new EditTopPick(MarketingBLL, null);
			edit.ShowDialog();
		}

		private List<TopPicksInfo> TopPicksInfos
		{
			// The selection is copied into a new list when the getter is read, before the
			// background work starts.
			get { return listView.SelectedItems.Cast<TopPicksInfo>().ToList(); }
		}

		private bool IsSelect()
		{
			if (listView.SelectedItems.Count > 0)
			{
				return true;
			}
			else
			{
				MessageBoxHelper.ShowMessage("请选择要操作的活动！");
				return false;
			}
		}

		private void Delete_Click(object sender, RoutedEventArgs e)
		{
			if (IsSelect())
			{
				FunctionRecord.Current.Record(GtaFunctions.TopPicksDel);
				if (MessageBoxHelper.Confirm("是否删除当前热门精选活动？"))
				{
					// Unlike sync, delete sets no IsWait or WaitMessage before it starts, though
					// DefaultCallBack still clears them.
					ThreadProxy.Execute(MarketingBLL.DeleteTop, TopPicksInfos, DefaultCallBack);
				}
			}
		}

		private void listView_Filter(object sender, FilterEventArgs e)
		{
		}

		private void SelectAll_Click(object sender, RoutedEventArgs e)
		{
			var check = (CheckBox)sender;
			if (check.IsChecked == true)
			{
				listView.SelectAll();
			}
			else
			{
				listView.UnselectAll();
			}
		}

		private void Edit_Click(object sender, RoutedEventArgs e)
		{
			FunctionRecord.Current.Record(GtaFunctions.TopPicksEdit);
			// The Tag is cast with as, so a tag that is not a TopPicksInfo arrives as null.
			var top = ((Hyperlink)sender).Tag as TopPicksInfo;
			var edit = new EditTopPick(MarketingBLL, top);
			edit.ShowDialog();
		}

		private void Lock_Click(object sender, RoutedEventArgs e)
		{
			FunctionRecord.Current.Record(GtaFunctions.TopPicksPreview);
			var top = ((Hyperlink)sender).Tag as TopPicksInfo;
			var preview = new TopPickPreview(top);
			preview.ShowDialog();
		}

		private void DeleteSelect_Click(object sender, RoutedEventArgs e)
		{
			FunctionRecord.Current.Record(GtaFunctions.TopPicksDelOne);
			var top = ((Hyperlink)sender).Tag as TopPicksInfo;
			if (MessageBoxHelper.Confirm("是否删除当前热门精选活动？"))
			{
				ThreadProxy.Execute(MarketingBLL.DeleteTop, new List<TopPicksInfo>() { top }, DefaultCallBack);
			}
		}

		private void Activated_Click(object sender, RoutedEventArgs e)
		{
			FunctionRecord.Current.Record(GtaFunctions.TopPicksUse);
			var check = (CheckBox)sender;
			var message = string.Empty;
			// By the time this runs, the click has already toggled the box, so IsChecked holds the
			// state the user is asking for.
			if (check.IsChecked == true)
			{
				message = "您一次只能启用一个精选活动，是否开启？";
			}
			else
			{
				message = "确定停用该精选活动推荐？";
			}
			if (MessageBoxHelper.Confirm(message))
			{
				var tag = check.Tag as TopPicksInfo;
				MarketingBLL.IsWait = true;
				MarketingBLL.WaitMessage = "正在更新状态，请稍后...";
				// UploadTop gets the row's TopPicksInfo from the checkbox Tag.
				ThreadProxy.Execute(MarketingBLL.UploadTop, tag, result =>
				{
					MarketingBLL.IsWait = false;
					MarketingBLL.WaitMessage = string.Empty;
					if (result.HasError)
					{
						MessageBoxHelper.ShowMessage(result.Error.Message);
						// Undoes the click after an error: a box the user just ticked (true) goes
						// back to false, and a null state stays null.
						check.IsChecked = !check.IsChecked.HasValue ? (bool?)null : !check.IsChecked.Value;
					}
					else if (result.Result is bool)
					{
						var isSuccess = (bool)result.Result;
						if (isSuccess)
						{
							MessageBoxHelper.ShowMessage("状态更新成功！");
						}
						else
						{
							// A false result also undoes the click, but no message is shown.
							check.IsChecked = !check.IsChecked.HasValue ? (bool?)null : !check.IsChecked.Value;
						}
					}
				});
			}
			else
			{
				// Declining the confirmation undoes the click the same way.
				check.IsChecked = !check.IsChecked.HasValue ? (bool?)null : !check.IsChecked.Value;
				return;
			}
		}

		private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			var image = (Image)sender;
			// Builds the item link from the current shop's identity and site and from the image
			// Tag.
			var value = WebUtility.GetHref(HrefFormats.ShopeeItem, MarketingBLL.CurrentShop.ShopIdentity.ToString(), image.Tag.ToString(), MarketingBLL.CurrentShop.ShopSite.ToString());
		// The link is opened only when GetHref returns non-null.
		if(value!=null)WebUtility.OpenUrl(value);
		}
	}
}
