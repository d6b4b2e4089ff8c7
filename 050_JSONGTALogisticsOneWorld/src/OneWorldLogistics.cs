/*
 * Connects the OneWorld carrier to the shared logistics contract. Order creation and label
 * printing each open a modal window and report the dialog result. The label path first requires a
 * successful login check and gathers each package's PostAccountId. QueryLogisticsInfo sends a GET
 * request with an authorization header to the carrier's parcels endpoint and returns the final
 * tracking number. Every failure surfaces as an exception whose message is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using System.Text;
using Newtonsoft.Json.Linq;
using JSON.GTA.API.Contract;
namespace JSON.GTA.Logistics.OneWorld
{
	/// <summary>
	/// 万邑通物流实现
	/// </summary>
	public class OneWorldLogistics : ILogistics2, IDisposable
	{
		public LogisticsCompany Company => LogisticsCompany.OneWorld;

		/// <summary>
		/// 创建订单
		/// </summary>
		/// <param name="datas"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
		{
			return CreateOrder.ShowDialog(datas, type);
		}

		/// <summary>
		/// 根据物流包裹来验证物流信息有效性，并返回最终物流单号
		/// </summary>
		/// <param name="package"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
		{
			using (var webClient = new WebClient())
			{
				var jsonSettingModel = Helper.GetAccount();
				webClient.Headers["Content-Type"] = "application/json";
				webClient.Headers["Authorization"] = Helper.GetAuthorization();
				try
				{
					// Sends a GET request to the base URL plus "parcels/" plus the package's
					// PostAccountId, and decodes the response body as UTF-8.
					var downStr = Encoding.UTF8.GetString(webClient.DownloadData(Helper.GetUrl() + "parcels/" + package.PostAccountId));

					if (!string.IsNullOrWhiteSpace(downStr))
					{
						var response = JObject.Parse(downStr);
						if (response.Value<bool>("Succeeded"))
						{
							var data = response.Value<JObject>("Data");
							var code = data.Value<JObject>("TrackingNoProcessResult").Value<string>("Code");

							// 当入库订单状态为运单号再分配中时
							if (code == "Processing")
							{
								throw new Exception("正在分配订单号，请稍后重试");
							}
							else if (code == "Error")
							{
								throw new Exception(data.Value<JObject>("TrackingNoProcessResult").Value<string>("Message"));
							}
							// Any other code, including a missing one, is treated as success; the
							// second argument of the result is always null here.
							return new LogisticsResult2(data.Value<string>("FinalTrackingNumber"), null);
						}
						else
						{
							var errorCode = response.Value<JObject>("Error").Value<string>("Code");
							var message = response.Value<JObject>("Error").Value<string>("Message");
							throw new Exception($"Code:{errorCode},Message:{message}");
						}
					}
					else
					{
						throw new Exception($"货物物流信息无效，请重试或联系客服");
					}
				}
				catch (Exception ex)
				{
					// Every failure is rethrown as a plain Exception carrying only the message, so
					// callers see no inner exception or original type.
					throw new Exception(ex.Message);
				}
			}
		}

		/// <summary>
		/// 万邑通获取标签
		/// </summary>
		/// <param name="packageList"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
		{
			if (Helper.ValidationLogin())
			{
				List<string> ids = new List<string>();
				foreach (LogisticsPackage item in packageList)
				{
					ids.Add(item.PostAccountId);
				}
				// An empty package array returns false without opening the window.
				if (ids.Count >= 1)
				{
					PrintLabels window = new PrintLabels(ids.ToArray());
					bool? dialogResult = window.ShowDialog();
					// A null or false dialog result both map to false.
					if (dialogResult == true)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				return false;
			}
			else
			{
				return false;
			}
		}
		public void Dispose()
		{
		}
	}
}
