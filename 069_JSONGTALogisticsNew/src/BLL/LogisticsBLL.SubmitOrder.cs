/*
 * Submits one logistics order through the logistics SDK and records the outcome on the order
 * itself. SubmitOrder validates the channel configuration and the selected channel, then builds a
 * RequestSubData with the order, receiver, product lines and any warehouse SKU pairings. Auth
 * settings come from the selected account and go to a LogisticsService. After a successful submit,
 * it polls for a tracking number if none came back. The response is copied into a
 * LogisticsSubmitResult, and any failure from validation, the SDK or an exception inside the
 * submit block ends up in SubmitStatus and Message.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.API.Contract.Client;
using JSON.GTA.API.Contract.Entity.SkuPairing;
using JSON.GTA.API.Contract.Entity.Filter;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Caching;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.Model.Print;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using Garnevex.Logistics.Sdk;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Model;
using Garnevex.Logistics.Sdk.Common.Model.LogisticsForecast;
using Garnevex.Logistics.Sdk.Enums;
using AddressInfo = Garnevex.Logistics.Sdk.AddressInfo;
using LogisticsConfig = JSON.GTA.LogisticsNew.Model.LogisticsConfig;
using WarehouseSubmitStatus = JSON.GTA.LogisticsNew.Model.WarehouseSubmitStatus;

namespace JSON.GTA.LogisticsNew.BLL
{
	public partial class LogisticsBLL : INotifyPropertyChanged
	{
		/// <summary>
		/// Mutates and returns the same order instance; callers read SubmitStatus (SubmitSuccess or
		/// SubmitFailure), Message and, on success, Result.
		/// </summary>
		private NewLogisticsOrderInfo SubmitOrder(NewLogisticsOrderInfo order, LogisticsCompanyEnum logisticsCompany)
		{
			order.SubmitStatus = WarehouseSubmitStatus.Submiting;
			order.Message = string.Empty;
			// Collects every non-blank Error from the channel configs, one per line; if any exist,
			// the order is marked failed with those texts as its message.
			if (order.Configs.IsEmptyAndGreaterThanZero<LogisticsChannelConfigBase>())
			{
				string configErrors = string.Join(Environment.NewLine, order.Configs
					.Where(s => !string.IsNullOrWhiteSpace(s.Error))
					.Select(s => s.Error));
				if (!string.IsNullOrWhiteSpace(configErrors))
				{
					order.SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
					order.Message = configErrors;
				}
			}
			// SubmitStatus was set to Submiting just above, so only the config-error branch can
			// make this return early.
			if (order.SubmitStatus == WarehouseSubmitStatus.SubmitFailure)
			{
				return order;
			}
			// The channel code and the channel object are checked separately: a code with no
			// resolved SelectChannel still fails here, and SelectChannel.Title is read later when
			// building the result.
			if (string.IsNullOrWhiteSpace(order.SelectChannelCode))
			{
				order.SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
				order.Message = "未选择渠道，请选择一个渠道来提交！";
				return order;
			}
			if (order.SelectChannel == null)
			{
				order.SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
				order.Message = "当前订单未选择渠道！";
				return order;
			}

			LogisticsCompanyEnum logisticsCompanyEnum = logisticsCompany;
			RequestSubData requestSubData = new RequestSubData
			{
				ChannelCode = order.SelectChannelCode,
				CompanyCode = logisticsCompanyEnum
			};
			// ConfigInfo is always a list, even when SubmitConfig adds nothing, because the
			// success path searches it for the IsPickup and InsuredAmount entries.
			requestSubData.ConfigInfo = new List<ConfigInfo>();
			if (order.SubmitConfig.IsEmptyAndGreaterThanZero<LogisticsConfig>())
			{
				foreach (LogisticsConfig config in order.SubmitConfig)
				{
					requestSubData.ConfigInfo.Add(new ConfigInfo
					{
						Identity = config.Code,
						ConfigValue = config.Value
					});
				}
			}
			// Weight is the declared weight times 1000, so a DeclareWeigth of 0.35 is sent as 350.
			// The receiver's country code is looked up twice in CountryCodeBll to fill the Chinese
			// and English country names.
			requestSubData.OrderInfo = new OrderInfo
			{
				Address1 = order.Receiver.StreetAddress,
				Address2 = order.Receiver.StreetAddress2,
				City = order.Receiver.City,
				Contact = order.Receiver.Name,
				CountryCode = order.Receiver.Country,
				Province = order.Receiver.Province,
				County = order.Receiver.County,
				PostCode = order.Receiver.Postcode,
				TrademanageId = order.Receiver.TrademanageId,
				Tel = order.Receiver.Phone,
				Phone = order.Receiver.Mobile,
				Email = order.Receiver.Email,
				Fax = order.Receiver.Fax,
				DoorPlate = order.Receiver.HouseNumber,
				OnlineOrderNo = order.TradeOrderId.ToString(),
				OrderRemark = order.Remark,
				PackageNumber = order.PackageId,
				ShopIdentity = order.Shop.ShopIdentity,
				Account = AppContext.AccountName,
				PassWord = AppContext.AccountPassword,
				UserId = AppContext.AccountId,
				TrackingNo = order.TrackingNo,
				Price = (decimal)order.Insurance,
				Weight = (decimal)order.DeclareWeigth * 1000m,
				TaxId = order.TaxId,
				IossNumber = order.IOSSTax,
				CountryCn = CountryCodeBll.EnsureInstance()[order.Receiver.Country].CnName,
				CountryEn = CountryCodeBll.EnsureInstance()[order.Receiver.Country].EnName,
				EnterpriseId = AppContext.AccountId
			};
			requestSubData.OrderInfo.OrderDetails = new List<OrderDetailInfo>();
			foreach (LogisticsOrderProduct product in order.DeclareProducts)
			{
				string skuCode = product.StoreCode;
				// SKU pairing only runs for companies listed in OverseasCompanys and for products
				// with a non-blank StoreCode, and it makes one remote call per such product.
				if (!string.IsNullOrWhiteSpace(skuCode) && this.OverseasCompanys.Contains(logisticsCompanyEnum))
				{
					SkuPairingClient skuPairingClient = ApiClient.GetSkuPairingClient();
					SkuModelRequest skuModelRequest = new SkuModelRequest();
					// The warehouse code sent for pairing is the enum's integer value as text, not
					// its name.
					int companyCode = (int)logisticsCompanyEnum;
					skuModelRequest.OverseasWarehouseCode = companyCode.ToString();
					skuModelRequest.ProductSku = skuCode;
					SkuPairingModel skuPairingModel = skuPairingClient.GetListBySku(skuModelRequest);
					string wareHouseSku;
					if (skuPairingModel == null)
					{
						wareHouseSku = null;
					}
					else
					{
						wareHouseSku = skuPairingModel.WareHouseSku;
					}
					// If there is no pairing or its WareHouseSku is blank, the product's own
					// StoreCode is sent unchanged.
					if (!string.IsNullOrWhiteSpace(wareHouseSku))
					{
						skuCode = skuPairingModel.WareHouseSku;
					}
				}
				// Per-product DeclareWeight is also scaled by 1000, so a ProductWeight of 0.2
				// becomes 200. ChildId is sent as text, or null when the product has none.
				OrderDetailInfo item = new OrderDetailInfo
				{
					Currency = order.CurrencyCode,
					DeclareValue = (decimal)product.ProductDeclareAmount,
					DeclareTotalValue = (decimal)product.ProductDeclareTotalAmount,
					DeclareWeight = (decimal)product.ProductWeight * 1000m,
					HsCode = product.HsCode,
					ImageUrl = product.ImageUrl,
					TradeNameCn = product.CategoryCnDesc,
					TradeNameEn = product.CategoryEnDesc,
					Quantity = product.ProductNum,
					Uint = product.Uint,
					OwerOrder = product.OwerOrder,
					SkuCode = skuCode,
					ProductId = product.ProductId.ToString(),
					ChildId = ((product.ChildId == null) ? null : product.ChildId.Value.ToString()),
					Title = product.Title,
					Properties = product.Properties,
					LinkUrl = product.LinkUrl,
					Remark = product.Remark,
					IsFragile = product.IsBreakable,
					ContainsSpecialGoods = product.ContainsSpecialGoods,
					IsCosmetic = product.IsAneroidMarkup,
					IsLithiumBattery = product.IsContainsBattery,
					IsPureBattery = product.IsOnlyBattery,
					TaxNumber = order.TaxId,
					IsLiquid = product.IsLiquid,
					IsPowder = product.IsPowder
				};
				requestSubData.OrderInfo.OrderDetails.Add(item);
			}
			// These auth entries go only into LogisticsAuthInfo for the service. The submit
			// request carries only the order's SubmitConfig entries.
			List<ConfigInfo> authConfigs = new List<ConfigInfo>();
			// Auth settings come from the order's account (its channel's), stored as a JSON array
			// of LogisticsConfig. The lookup runs outside the try block below, so any exception
			// here leaves the method instead of being recorded on the order.
			LogisticsConfig[] accountConfigs = JsonConvert.DeserializeObject<LogisticsConfig[]>(this.Accounts.FirstOrDefaultForThread((LogisticsCompanyAccount p) => p.SeqId == order.SelectAccountId).AccountInfo);
			for (int i = 0; i < accountConfigs.Length; i++)
			{
				LogisticsConfig logisticsConfig = accountConfigs[i];
				authConfigs.Add(new ConfigInfo
				{
					Identity = logisticsConfig.Code,
					ConfigValue = logisticsConfig.Value
				});
			}
			// Addresses are matched by config name: sender, pickup or return address. Names
			// outside these three are ignored, and a later config with the same name replaces the
			// address set by an earlier one.
			if (order.AddressConfigs.IsEmptyAndGreaterThanZero<AddressConfig>())
			{
				foreach (AddressConfig addressConfig in order.AddressConfigs)
				{
					if (addressConfig.Name == "寄件地址")
					{
						AddressInfo senderAddress = this.setAddressInfo(addressConfig.AddressId);
						requestSubData.OrderInfo.SenderAddress = senderAddress;
					}
					if (addressConfig.Name == "揽收地址")
					{
						AddressInfo pickupAddress = this.setAddressInfo(addressConfig.AddressId);
						requestSubData.OrderInfo.PickupAddress = pickupAddress;
					}
					if (addressConfig.Name == "退件地址")
					{
						AddressInfo returnAddress = this.setAddressInfo(addressConfig.AddressId);
						requestSubData.OrderInfo.ReturnAddress = returnAddress;
					}
				}
			}
			LogisticsAuthInfo authInfo = new LogisticsAuthInfo
			{
				LogisticsCompany = logisticsCompanyEnum,
				AuthInfo = authConfigs,
				FromGta = true
			};
			// The service is built outside the try block, so an exception from its constructor
			// leaves the method instead of being recorded on the order.
			LogisticsService logisticsService = new LogisticsService(authInfo);
			try
			{
				IResponseSubResult responseSubResult = logisticsService.SubMit(requestSubData);
				// The password is blanked only while the request is serialized for the log and
				// restored right after. The log entry is written only once SubMit has returned.
				string password = requestSubData.OrderInfo.PassWord;
				requestSubData.OrderInfo.PassWord = null;
				string requestJson = JsonConvert.SerializeObject(requestSubData);
				requestSubData.OrderInfo.PassWord = password;
				LogExtensions.Info(LogisticsBLL.Logger, string.Concat(new string[]
				{
					"物流SDK提交入参：",
					requestJson,
					Environment.NewLine,
					"物流SDK返回结果",
					JsonConvert.SerializeObject(responseSubResult)
				}));
				// When SubMit returns null, neither branch runs, so the order is returned with
				// SubmitStatus still Submiting and an empty Message.
				if (responseSubResult != null)
				{
					if (responseSubResult.IsSuccess)
					{
						// Success is recorded before the refresh calls and result mapping below;
						// an exception in either still reaches the catch, which overwrites this
						// with SubmitFailure.
						order.SubmitStatus = WarehouseSubmitStatus.SubmitSuccess;
						if (string.IsNullOrWhiteSpace(responseSubResult.TrackingNo))
						{
							RequestRefreshData refreshData = new RequestRefreshData
							{
								ChannelCode = order.SelectChannelCode,
								CompanyCode = logisticsCompanyEnum,
								RefreshNo = responseSubResult.RefreshNo,
								ConfigInfo = requestSubData.ConfigInfo,
								OrderInfo = new OrderInfo
								{
									ShopIdentity = order.Shop.ShopIdentity,
									RefreshNo = responseSubResult.RefreshNo,
									OnlineOrderNo = responseSubResult.OnlineOrderNo,
									LogisticsInnerNo = responseSubResult.InsideNo
								}
							};
							// Polling runs for j = 0..3: up to four RefreshLogisticsNo calls, with
							// a one-second pause before each of the last three, so up to about
							// three seconds of waiting. It stops at the first non-blank tracking
							// number.
							for (int j = 0; j <= 3; j++)
							{
								if (j > 0)
								{
									Thread.Sleep(1000);
								}
								IResponseRefreshResult responseRefreshResult = logisticsService.RefreshLogisticsNo(refreshData);
								// TrackingNo is overwritten on every attempt, so if all four come
								// back blank, the result carries the last blank value.
								responseSubResult.TrackingNo = responseRefreshResult.TrackingNo;
								if (!string.IsNullOrWhiteSpace(responseRefreshResult.TrackingNo))
								{
									break;
								}
							}
						}
						LogisticsSubmitResult result = new LogisticsSubmitResult
						{
							Products = order.DeclareProducts.ToList<LogisticsOrderProduct>(),
							IsRefund = (order.SelectUndeliverableDecision == UndeliverableDecision.Sendback)
						};
						ConfigInfo pickupConfig = requestSubData.ConfigInfo.FirstOrDefault(s => s.Identity == "IsPickup");
						// IsPickup is true only when the submit config has an IsPickup entry whose
						// value equals "Pickup" exactly.
						result.IsPickup = (pickupConfig != null && pickupConfig.ConfigValue.Equals("Pickup"));
						result.TradeOrderId = order.TradeOrderId;
						AddressInfo sender = requestSubData.OrderInfo.SenderAddress;
						result.SendName = ((sender == null) ? null : sender.Name);
						// The sender phone prefers Phone and falls back to Tel when Phone is
						// blank; both are null when there is no sender address.
						result.SendPhone = ((sender != null && !string.IsNullOrWhiteSpace(sender.Phone)) ? sender.Phone : ((sender == null) ? null : sender.Tel));
						// Address ids become 0 when the address or its AddressId is missing, or
						// when ConvertExt.ToInt64 falls back to its 0 default.
						result.SendAddressId = ((sender == null || sender.AddressId == null) ? 0L : ConvertExt.ToInt64(sender.AddressId, 0L));
						AddressInfo pickup = requestSubData.OrderInfo.PickupAddress;
						result.PickupAddressId = ((pickup == null || pickup.AddressId == null) ? 0L : ConvertExt.ToInt64(pickup.AddressId, 0L));
						AddressInfo returnAddressInfo = requestSubData.OrderInfo.ReturnAddress;
						result.RefundAddressId = ((returnAddressInfo == null || returnAddressInfo.AddressId == null) ? 0L : ConvertExt.ToInt64(returnAddressInfo.AddressId, 0L));
						result.DomesticLogisticsCompanyId = order.DomesticLogisticsCompanyId;
						result.DomesticLogisticsCompany = order.DomesticLogisticsCompany;
						result.DomesticTrackingNo = order.DomesticTrackingNo;
						result.ErrorCode = responseSubResult.ErrorCode;
						result.ErrorMessages = responseSubResult.ErrorMessages;
						result.InsideNo = responseSubResult.InsideNo;
						result.IsNeedRefreshAuth = responseSubResult.IsNeedRefreshAuth;
						result.IsSuccess = responseSubResult.IsSuccess;
						result.PartitionCode = responseSubResult.PartitionCode;
						// PrintNo falls back to the tracking number, which may have come from the
						// refresh loop above.
						result.PrintNo = responseSubResult.PrintNo ?? responseSubResult.TrackingNo;
						result.RefreshNo = responseSubResult.RefreshNo;
						result.SortingCode = responseSubResult.SortingCode;
						result.TrackingNo = responseSubResult.TrackingNo;
						result.LogisticsCompanyName = DisplayHelper.GetDescription(logisticsCompany);
						result.LogisticsCompanyCode = logisticsCompanyEnum.ToString();
						result.PostAccountAddress = responseSubResult.PostAccountAddress;
						// When PostAccountId is null, the response is cast to the concrete
						// ResponseSubResult to use its OutOrderId as text.
						result.PostAccountId = (responseSubResult.PostAccountId ?? ((ResponseSubResult)((object)responseSubResult)).OutOrderId.ToString());
						result.PostAccountName = responseSubResult.PostAccountName;
						result.PostReturnAddress = responseSubResult.PostReturnAddress;
						result.PostSender = responseSubResult.PostSender;
						result.PostSenderAddress = responseSubResult.PostSenderAddress;
						result.PostSenderPostcode = responseSubResult.PostSenderPostcode;
						result.Weight = new double?(order.DeclareWeigth);
						result.DeclareValue = new double?(order.DeclareAmount);
						result.ChannelName = order.SelectChannel.Title;
						result.ChnanelCode = order.SelectChannelCode;
						result.LogisticsCompany = logisticsCompanyEnum;
						result.MoreReferenceNo = responseSubResult.MoreReferenceNo;
						// Insurance is flagged whenever an InsuredAmount config entry exists,
						// whatever its value.
						result.IsInsure = requestSubData.ConfigInfo.Contains((ConfigInfo s) => s.Identity == "InsuredAmount");
						result.InsuranceValue = order.Insurance;
						// A missing SelectAccountId gives 0 here, although the earlier account
						// lookup matched on that same value.
						result.ForecastCompanysAccountId = order.SelectAccountId.GetValueOrDefault();
						order.Result = result;
					}
					else
					{
						order.SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
						// SDK failures keep the SDK's own ErrorMessages as the order message,
						// without a prefix.
						order.Message = responseSubResult.ErrorMessages;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception from submit, refresh or result mapping marks the order failed,
				// with the exception text after a "package submit failed" prefix.
				order.SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
				order.Message = "包裹提交失败：" + ex.Message;
			}
			return order;
		}
	}
}
