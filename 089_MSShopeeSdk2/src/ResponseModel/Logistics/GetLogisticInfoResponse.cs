/*
 * Models the reply describing how a seller can hand over parcels. GetLogisticInfoResponse supplies
 * a LogisticInfoResponse through its base type argument. That LogisticInfoResponse combines three
 * parts: the lists of information needed for drop-off or pickup, the drop-off branches, and pickup
 * addresses. TimeSlot describes one pickup time option.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.Logistics {
	public class GetLogisticInfoResponse : BaseResponseModel<LogisticInfoResponse> {
	}

	// 运送所需资讯
	public class Info_needed {
		public List<string> dropoff { get; set; }
		public List<string> pickup { get; set; }
	}

	// 取件时间
	public class TimeSlot {
		/// <summary>
		/// A long number; this class does not convert it, so the caller decides how to read it.
		/// </summary>
		public long date { get; set; }  // 物流公司预计取件时间
		public string time_text { get; set; }  // 物流公司预计取件时间字符串格式.如果该物流方式填True敏感区域不为0减去min_hour之后得到的时间。注：敏感区域都是整点时间并且时间段长度为1hr,字符串格式为: HH:00-HH:00
		public string pickup_time_id { get; set; }  // 取件时间ID
	}

	public class Pickup {
		public List<Address_listItem> address_list { get; set; }
	}

	// 卖家送货资讯
	public class DropOff {
		public List<BranchList> branch_list { get; set; }
	}

	// 卖家物流信息
	public class LogisticInfoResponse {
		/// <summary>
		/// Each part may be null; the existing note says pickup is returned only when no
		/// logistic_id was sent.
		/// </summary>
		public Info_needed info_needed { get; set; }
		// 卖家送货资讯
		public DropOff dropoff { get; set; }
		// 取件方式及时间资讯（没传入logistic_id时才会回传）
		public Pickup pickup { get; set; }
	}
}
