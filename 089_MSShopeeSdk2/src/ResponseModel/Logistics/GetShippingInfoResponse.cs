/*
 * Models the data needed to print a shipping document. GetShippingInfoResponse supplies a
 * ShippingInfoResponse through its base type argument. That ShippingInfoResponse wraps one
 * Shipping_document_info record holding carrier, tracking numbers, zone, recipient address, COD
 * flag, sort codes, route names and warehouse fields. The two sort-code classes split a code into
 * first, second and third parts for recipient and sender.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Logistics {
	public class GetShippingInfoResponse : BaseResponseModel<ShippingInfoResponse>
	{
	}

	/// <summary>
	/// Three separate strings; any of them may be null or empty, and nothing joins them into one
	/// code.
	/// </summary>
	public class Recipient_sort_code {
		public string first_recipient_sort_code { get; set; }
		public string second_recipient_sort_code { get; set; }
		public string third_recipient_sort_code { get; set; }
	}

	public class Sender_sort_code {
		public string first_sender_sort_code { get; set; }
		public string second_sender_sort_code { get; set; }
		public string third_sender_sort_code { get; set; }
	}
	// 卖家物流信息
	public class Shipping_document_info {
		/// <summary>
		/// The channel id here is an int, matching logistics_channel_id in LogisticsItem.
		/// </summary>
		public int logistics_channel_id { get; set; }
		public string shipping_carrier { get; set; }
		/// <summary>
		/// Three tracking numbers are kept side by side (this one, shopee_tracking_number and
		/// last_mile_tracking_number); nothing here chooses between them.
		/// </summary>
		public string tracking_number { get; set; }
		public string zone { get; set; }
		public Recipient_address recipient_address { get; set; }
		/// <summary>
		/// A plain bool, so a missing value reads as false rather than unknown.
		/// </summary>
		public bool cod { get; set; }
		public Recipient_sort_code recipient_sort_code { get; set; }
		public Sender_sort_code sender_sort_code { get; set; }
		public string service_code { get; set; }
		public string first_mile_name { get; set; }
		public string last_mile_name { get; set; }
		public bool goods_to_declare { get; set; }
		public string lane_code { get; set; }
		public string warehouse_address { get; set; }
		public string warehouse_id { get; set; }
		public string shopee_tracking_number { get; set; }
		public string last_mile_tracking_number { get; set; }
	}

	public class ShippingInfoResponse {
		// 卖家物流信息
		public Shipping_document_info shipping_document_info { get; set; }
	}
}
