namespace MS.Shopee.Sdk2.ResponseModel.Merchant {
	/// <summary>
	/// Merchant info. The wrapper's payload type is string, and the merchant fields bind at the top
	/// level.
	/// </summary>
	public class GetMerchantInfoResponse : BaseResponseModel<string> {
		public string merchant_name { get; set; } // 商家名称
		/// <summary>
		/// Returned only for personal authorisation; null otherwise.
		/// </summary>
		public string merchant_currency { get; set; } // 货币符号，个人授权时返回
		public bool is_cnsc { get; set; }  // true 代表在CNSC下                    false 代表在单商家账户下
		/// <summary>
		/// Epoch seconds in an int, with the same 2038 limit as the shop model.
		/// </summary>
		public int auth_time { get; set; }  // (Epoch Seconds时间戳) 商家账户授权时间，请参见[epoch seconds tools](https://open.shopee.cn/documents/v2/开发指引-3/epoch%20seconds%20tools)
		public int expire_time { get; set; }  // (Epoch Seconds时间戳) 商家账户授权到期时间，请参见[epoch seconds tools](https://open.shopee.cn/documents/v2/开发指引-3/epoch%20seconds%20tools)
	}
}
