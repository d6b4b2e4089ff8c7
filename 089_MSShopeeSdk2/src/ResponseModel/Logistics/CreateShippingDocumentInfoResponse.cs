/*
 * Models the reply to a shipping-document creation request. The per-order outcomes sit in
 * CreateShippingDocumentInfo.result_list, supplied through the BaseResponseModel type argument.
 * The top-level warning list holds ShippingOrderInfo entries.
 */
using System.Collections.Generic;
using MS.Shopee.Sdk2.Model;

namespace MS.Shopee.Sdk2.ResponseModel.Logistics {
	/// <summary>
	/// 响应CreateShippingDocumentResponse
	/// </summary>
	public class CreateShippingDocumentResponse : BaseResponseModel<CreateShippingDocumentInfo> {
		public List<ShippingOrderInfo> warning { get; set; }
	}

	/// <summary>
	/// 出货单信息
	/// </summary>
	public class CreateShippingDocumentInfo {
		public List<ShippingFailOrder> result_list { get; set; }
	}
}
