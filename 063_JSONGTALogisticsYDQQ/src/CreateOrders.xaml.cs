/*
 * Dialog window that takes a read-only batch of LogisticsOrder2 records and a ShopType, hands them
 * to a ViewModel, and lets the user edit, submit, reset or drop the resulting YwOrder rows. Row
 * buttons carry their YwOrder in Tag, while toolbar and menu handlers apply one value to every
 * order or product in _viewModel.Orders. Submission runs off the UI thread through ThreadProxy,
 * and a successful callback removes the submitted rows, closing the dialog with a true result once
 * none remain. Account choices are written back to the config file that Helper reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.YDQQ
{
	public partial class CreateOrders : BaseWindow
	{
		/// <summary>
		/// Set once in the constructor and used as the DataContext; every handler reads and edits
		/// its Orders collection.
		/// </summary>
		private readonly ViewModel _viewModel;

		public List<YwChannel> CargoAttrs { get; set; }

		public List<YwChannel> ChannelTs { get; set; }

		public List<YwChannel> IsElectricitys { get; set; }

		public CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
		{
			InitializeComponent();
			// The option lists are filled before the view model is built with this window, so they
			// already exist when it is created.
			Loadeds();
			base.DataContext = (_viewModel = new ViewModel(this, datas, type));
		}

		private void Loadeds()
		{
			CargoAttrs = new List<YwChannel>
			{
				new YwChannel
				{
					Name = "普通货物",
					Id = "COMMON"
				},
				new YwChannel
				{
					Name = "敏感货物",
					Id = "SENSITIVE"
				},
				new YwChannel
				{
					Name = "非常敏感货物",
					Id = "VERYSENSITIVE"
				}
			};
			ChannelTs = new List<YwChannel>
			{
				new YwChannel
				{
					Name = "小包",
					Id = "PACKET"
				},
				new YwChannel
				{
					Name = "快递",
					Id = "EXPRESS"
				}
			};
			IsElectricitys = new List<YwChannel>
			{
				new YwChannel
				{
					Name = "带电",
					Id = "Y"
				},
				new YwChannel
				{
					Name = "不带电",
					Id = "N"
				}
			};
		}

		/// <summary>
		/// Can be called from any thread: off the UI thread it re-invokes itself through the
		/// dispatcher, which then takes the first branch. Returns true only when the dialog ends
		/// with DialogResult true.
		/// </summary>
		public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
		{
			if (Application.Current.IsUIThread())
			{
				return new CreateOrders(datas, type).ShowDialog() == true;
			}
			return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog), datas, type);
		}

		/// <summary>
		/// Login is checked before the confirmation, and the submit runs through ThreadProxy with
		/// SubmitCallback handling the outcome.
		/// </summary>
		private void SubmitSingle_Click(object sender, RoutedEventArgs e)
		{
			if (Helper.VerifyLogin(_viewModel) && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
			{
				YwOrder o = (YwOrder)((Button)sender).Tag;
				ThreadProxy.Execute(_viewModel.Submit, o, SubmitCallback);
			}
		}

		private void ResetSingle_Click(object sender, RoutedEventArgs e)
		{
			if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
			{
				((YwOrder)((Button)sender).Tag).Reset();
			}
		}

		private void RemoveSingle_Click(object sender, RoutedEventArgs e)
		{
			if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
			{
				YwOrder item = (YwOrder)((Button)sender).Tag;
				_viewModel.Orders.Remove(item);
			}
		}

		private void SetAccount_Click(object sender, RoutedEventArgs e)
		{
			LoginWindow.Login(_viewModel, null);
		}

		private void MappingWays_Click(object sender, RoutedEventArgs e)
		{
			_viewModel.MappingWays();
		}

		private void ResetAll_Click(object sender, RoutedEventArgs e)
		{
			if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
			{
				foreach (YwOrder order in _viewModel.Orders)
				{
					order.Reset();
				}
				// Reset alone does not restore the shipping-way mapping, so MappingWays runs again
				// once every order is reset.
				_viewModel.MappingWays();
			}
		}

		private void RemoveSubmited_Click(object sender, RoutedEventArgs e)
		{
			removeSubmited();
		}

		private void RemoveInputted_Click(object sender, RoutedEventArgs e)
		{
			if (MessageBoxHelper.Confirm(Confirms.RemoveInputted))
			{
				// Any order with a non-blank Epcode counts as inputted; the matches are copied
				// into an array first because Orders cannot be changed while a query over it is
				// being enumerated.
				YwOrder[] inputted = (from o in _viewModel.Orders
					where !string.IsNullOrWhiteSpace(o.Epcode)
					select o).ToArray();
				foreach (YwOrder item in inputted)
				{
					_viewModel.Orders.Remove(item);
				}
			}
		}

		/// <summary>
		/// Shared by the toolbar button and SubmitCallback, so a successful submit still asks
		/// before removing rows. Setting DialogResult once Orders is empty closes the window, and
		/// OnClosing then skips its own prompt.
		/// </summary>
		private void removeSubmited()
		{
			if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
			{
				YwOrder[] submitted = (from o in _viewModel.Orders
					where o.IsSubmitted
					select o).ToArray();
				foreach (YwOrder item in submitted)
				{
					_viewModel.Orders.Remove(item);
				}
				if (_viewModel.Orders.Count == 0)
				{
					base.DialogResult = true;
				}
			}
		}

		private void SubmitAll_Click(object sender, RoutedEventArgs e)
		{
			if (Helper.VerifyLogin(_viewModel) && MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
			{
				ThreadProxy.Execute(_viewModel.Submit, _viewModel.Orders.ToArray(), SubmitCallback);
			}
		}

		private void SubmitCallback(ThreadProxyCallbackResult result)
		{
			// The window may be closed before the background submit finishes, so rows are only
			// touched while it is still open and Submit reported true.
			if (IsOpen() && (bool)result.Result)
			{
				removeSubmited();
			}
		}

		private void Eixt_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			// An unset DialogResult means the user is closing by hand (Exit or the window frame);
			// closes caused by setting DialogResult skip this prompt.
			if (!base.DialogResult.HasValue && !MessageBoxHelper.Confirm(Confirms.CloseWindow))
			{
				e.Cancel = true;
			}
		}

		private void SetQuantity_Click(object sender, RoutedEventArgs e)
		{
			// Each batch setter starts the input box with a default and overwrites the field on
			// every product of every order only if the box is confirmed; here 1, for weight 200,
			// for declared value 20.0.
			int value = 1;
			if (InputDialog.ShowInputDialog("批量修改数量", ref value))
			{
				foreach (YwOrder item in _viewModel.Orders)
				{
					foreach (YwOrderProduct product in item.OrderProduct)
					{
						product.Quantity = value;
					}
				}
			}
		}

		private void SetDeclareNameCn_Click(object sender, RoutedEventArgs e)
		{
			string value = string.Empty;
			if (InputDialog.ShowInputDialog("批量修改中文品名", ref value))
			{
				foreach (YwOrder item in _viewModel.Orders)
				{
					foreach (YwOrderProduct product in item.OrderProduct)
					{
						product.NameCn = value;
					}
				}
			}
		}

		private void SetDeclareNameEn_Click(object sender, RoutedEventArgs e)
		{
			string value = string.Empty;
			if (InputDialog.ShowInputDialog("批量修改英文品名", ref value))
			{
				foreach (YwOrder item in _viewModel.Orders)
				{
					foreach (YwOrderProduct product in item.OrderProduct)
					{
						product.NameEn = value;
					}
				}
			}
		}

		private void SetWeight_Click(object sender, RoutedEventArgs e)
		{
			int value = 200;
			if (InputDialog.ShowInputDialog("批量修改重量", ref value))
			{
				foreach (YwOrder item in _viewModel.Orders)
				{
					foreach (YwOrderProduct product in item.OrderProduct)
					{
						product.Weight = value;
					}
				}
			}
		}

		private void ClearEmail_Click(object sender, RoutedEventArgs e)
		{
			// Runs without confirmation and blanks the email of every receiver.
			foreach (YwOrder item in _viewModel.Orders)
			{
				item.Receiver.Email = "";
			}
		}

		private void SetDeclareValue_Click(object sender, RoutedEventArgs e)
		{
			double value = 20.0;
			if (InputDialog.ShowInputDialog("批量修改价格", ref value))
			{
				foreach (YwOrder item in _viewModel.Orders)
				{
					foreach (YwOrderProduct product in item.OrderProduct)
					{
						product.DeclaredValue = value;
					}
				}
			}
		}

		private void SetHsCode_Click(object sender, RoutedEventArgs e)
		{
			string value = string.Empty;
			if (InputDialog.ShowInputDialog("批量修改海关编码", ref value))
			{
				foreach (YwOrder item in _viewModel.Orders)
				{
					foreach (YwOrderProduct product in item.OrderProduct)
					{
						product.HsCode = value;
					}
				}
			}
		}

		private void SetDeclaredCurrency_Click(object sender, RoutedEventArgs e)
		{
			_ = ((MenuItem)e.OriginalSource).DataContext;
		}

		private void HiddenLogistics_Click(object sender, RoutedEventArgs e)
		{
			// The channel list is copied so the filter dialog and the later Id filter both work on
			// one snapshot.
			List<YwChannel> list = _viewModel.Channels.ToList();
			if (list.Count() > 0)
			{
				WarehouseOrderFilterDialog warehouseOrderFilterDialog = new WarehouseOrderFilterDialog(list, showChannel: true, _viewModel.LogisticsService);
				warehouseOrderFilterDialog.Owner = this;
				if (warehouseOrderFilterDialog.ShowDialog() == true)
				{
					List<YwChannel> selectedChannels = warehouseOrderFilterDialog.SelectedItems.ToList();
					if (selectedChannels.Count > 0)
					{
						// Toggles each listed channel in selectedChannels: selected items are dropped and
						// unselected ones added. selectedChannels is not used afterwards; what gets saved is
						// computed from list minus the selected Ids.
						foreach (YwChannel item in list)
						{
							if (selectedChannels.Contains(item))
							{
								selectedChannels.Remove(item);
							}
							else
							{
								selectedChannels.Add(item);
							}
						}
						// The saved hidden list is the Ids left unselected in the dialog, e.g.
						// channels A, B, C with B selected saves A and C. Nothing is saved when no
						// channel is selected.
						_viewModel.SaveShipWayHidden((from s in list
							where !warehouseOrderFilterDialog.SelectedItems.Select((YwChannel a) => a.Id).ToList()
								.Contains(s.Id)
							select s).Select((YwChannel d) => d.Id).ToList());
					}
				}
			}
			else
			{
				MessageBoxHelper.ShowMessage("当前列表没有数据，请重新选择订单后进行此操作");
			}
		}

		private void UpdateTel_Click(object sender, RoutedEventArgs e)
		{
			foreach (YwOrder item in _viewModel.Orders)
			{
				// Only receivers with a non-blank mobile have their phone overwritten; the rest
				// keep their phone.
				if (!string.IsNullOrWhiteSpace(item.Receiver.Mobile))
				{
					item.Receiver.Phone = item.Receiver.Mobile;
				}
			}
		}

		private void CusAndkey_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ObservableCollection<YWType> accounts = Helper.GetAccounts();
			YWType account = null;
			// With no current account on the view model, the item just deselected in the selector
			// is used; this assumes at least one item was removed.
			account = ((_viewModel.Account == null) ? (e.RemovedItems[0] as YWType) : _viewModel.Account);
			List<string> list = new List<string>();
			// Rewrites the whole file in the four-line-per-account layout Helper.GetAccounts
			// parses, flagging "true" each stored account whose name and password match and
			// "false" the rest.
			foreach (YWType item in accounts)
			{
				if (item.AccountName == account.AccountName && item.AccountPwd == account.AccountPwd)
				{
					list.Add(item.AccountName);
					list.Add(item.AccountPwd);
					list.Add(item.AccountToken);
					list.Add("true");
				}
				else
				{
					list.Add(item.AccountName);
					list.Add(item.AccountPwd);
					list.Add(item.AccountToken);
					list.Add("false");
				}
			}
			File.WriteAllLines(Helper.GetConfigPath(LogisticsCompany.YDQQ), list);
		}

		private void EditHyperlink_Click(object sender, RoutedEventArgs e)
		{
			// The hyperlink's CommandParameter carries the account to edit, and the login window
			// opens with it.
			YWType accontTpye = (YWType)((Hyperlink)e.Source).CommandParameter;
			LoginWindow.Login(_viewModel, accontTpye);
		}

		private void IncludeBatterys_Click(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = (MenuItem)e.OriginalSource;
			foreach (YwOrder item in _viewModel.Orders)
			{
				// The menu item's Tag string becomes the value for every order; the
				// cargo-attribute and channel-type handlers below follow the same pattern.
				item.IsElectricity = menuItem.Tag.ToString();
			}
		}

		private void CargoAttrs_Click(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = (MenuItem)e.OriginalSource;
			foreach (YwOrder item in _viewModel.Orders)
			{
				item.CargoAttr = menuItem.Tag.ToString();
			}
		}

		private void ChannelTs_Click(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = (MenuItem)e.OriginalSource;
			foreach (YwOrder item in _viewModel.Orders)
			{
				item.ChannelT = menuItem.Tag.ToString();
			}
			// Besides setting each order, the chosen channel type is also handed to the view
			// model's Cshadas.
			_viewModel.Cshadas(menuItem.Tag.ToString());
		}
	}
}
