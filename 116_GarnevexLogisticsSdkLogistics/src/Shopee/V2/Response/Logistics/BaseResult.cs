/*
 * Payload shapes for Shopee V2 logistics replies: pickup addresses and time slots, tracking
 * numbers, the shipping-document parameter, create and result steps, the downloaded label and
 * tracking history. The shipping-document replies derive from BaseResponse with their own payload
 * type and replace its string warning with a list of orders. Their items derive from
 * ShippingFailOrder, which carries the order number, package number and failure fields that
 * ShopeePrint reads.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Response.Logistics
{
    public class AddressResponse
    {
        public string show_pickup_address { get; set; }

        public  System.Collections.Generic.List<Address_listItem> address_list { get; set; }

    }

    /// <summary>
    /// Shopee's SubMit picks the entry whose address_flag contains "pickup_address", else the first
    /// one, and sends its address_id and its first time slot.
    /// </summary>
    public class Address_listItem
    {

        public int address_id { get; set; }

        public string region { get; set; }

        public string state { get; set; }

        public string city { get; set; }

        public string address { get; set; }

        public string zipcode { get; set; }

        public string district { get; set; }

        public string town { get; set; }

        public  System.Collections.Generic.List<string> address_type { get; set; }

        public  System.Collections.Generic.List<string> address_flag { get; set; }

        public TimeSlot[] time_slot_list { get; set; }

    }

    public class TimeSlot
    {

        public int date { get; set; }

        public string time_text { get; set; }

        /// <summary>
        /// Sent back unchanged as the pickup time when a pickup order is shipped.
        /// </summary>
        public string pickup_time_id { get; set; }

    }

    public class GetTrackingNumberResponse
    {

        public string tracking_number { get; set; }

        public string plp_number { get; set; }

        public string first_mile_tracking_number { get; set; }

        public string last_mile_tracking_number { get; set; }

        public string hint { get; set; }

    }

    public class Pickup
    {

        public  System.Collections.Generic.List<Address_listItem> address_list { get; set; }
    }

    /// <summary>
    /// SubMit only tests these lists for null. A non-null dropoff wins over pickup, and when
    /// neither is present the order is not shipped.
    /// </summary>
    public class Info_needed
    {
        public  System.Collections.Generic.List<string> dropoff { get; set; }

        public  System.Collections.Generic.List<string> pickup { get; set; }
    }


	/// <summary>
	/// The derived warning property hides BaseResponse's string warning, so reads through this type
	/// see a list of orders instead.
	/// </summary>
	public class CreateShippingDocumentResponse : BaseResponse<CreateShippingDocumentInfo>
	{
		public List<ShippingOrderInfo> warning { get; set; }
	}
	public class CreateShippingDocumentInfo
	{
		public List<ShippingFailOrder> result_list { get; set; }
	}

	public class GetShippingDocumentParameterResonse: BaseResponse<GetShippingDocumentParameterInfo>
	{
		public List<ShippingOrderInfo> warning { get; set; }
	}
	public class GetShippingDocumentParameterInfo
	{
		public List<GetShippingDocumentParameterInfoItem> result_list { get; set; }
	}
	public class GetShippingDocumentParameterInfoItem : ShippingFailOrder
	{
		/// <summary>
		/// ShopeePrint uses this value both to create and to download labels; for a download, only
		/// the first item's value is sent for the whole batch.
		/// </summary>
		public string suggest_shipping_document_type { get; set; }

		public string[] selectable_shipping_document_type { get; set; }
	}

	public class GetShippingDocumentResultResponse : BaseResponse<GetShippingDocumentResultInfo>
	{
		public List<ShippingOrderInfo> warning { get; set; }
	}
	public class GetShippingDocumentResultInfo
	{
		public List<GetShippingDocumentResultItem> result_list { get; set; }
	}
	public class GetShippingDocumentResultItem : ShippingFailOrder
	{
		/// <summary>
		/// ShopeePrint polls this until every item reads "READY".
		/// </summary>
		public string status { get; set; }
	}

	public class GetAirwayBillSingleResponse
	{
		/// <summary>
		/// Base64 label file, decoded to bytes for the print result.
		/// </summary>
		public string BuuferBase64 { get; set; }
	}

    public class GetTrackingInfoResponse : ShippingOrderInfo
    {
        public string logistics_status { get; set; }

        public  System.Collections.Generic.List<TrackingInfoItem> tracking_info { get; set; }

    }

    public class TrackingInfoItem
    {
        public long update_time { get; set; }

        public string description { get; set; }

        public string logistics_status { get; set; }
    }
}
