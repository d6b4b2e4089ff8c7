/*
 * Models a merchant-level shop list: the BaseResponseModel<string> base plus the CNSC flag, a page
 * of shop ids and a more flag. Its Shop_list is separate from the one in ResponseModel.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.Merchant {
	public class GetShopListByMerchantResponse : BaseResponseModel<string> {
		public bool is_cnsc { get; set; }
		public List<Shop_list> shop_list { get; set; }
		public bool more { get; set; }
	}

	public class Shop_list {
		public int shop_id { get; set; }  // 店铺 ID
	}
}
