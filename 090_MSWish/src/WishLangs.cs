namespace MS.Wish {
	/// <summary>
	/// Settable properties so the text can be replaced at run time; callers read the current value
	/// at the time of each check.
	/// </summary>
	public static class WishLangs {
		/// <summary>
		/// 地区名不能为空
		/// </summary>
		public static string CountryNotNull { get; set; } = "{0} 不能为空";
		/// <summary>
		/// 描述字符长度不能超过4000！
		/// </summary>
		public static string DescriptionLength { get; set; } = "描述字符长度不能超过4000！\t";
		/// <summary>
		/// 产品描述不能为空
		/// </summary>
		public static string DescriptionNotNull { get; set; } = "产品描述不能为空！\t";
		/// <summary>
		/// 请输入授权代码
		/// </summary>
		public static string InputCode { get; set; } = "请输入授权代码！\t";
		/// <summary>
		/// 尺寸错误
		/// </summary>
		public static string InputSizeError { get; set; } = "输入的属性有误！";
		/// <summary>
		/// 产品库存不能为空
		/// </summary>
		public static string InventoryNotNull { get; set; } = "请输入产品库存！\t";
		/// <summary>
		/// 产品主图不能为空
		/// </summary>
		public static string MainImageNotNull { get; set; } = "请选择一个产品主图！\t";
		/// <summary>
		/// 产品名长度不能超过300
		/// </summary>
		public static string NameLength { get; set; } = "产品名称不能超过300！\t";
		/// <summary>
		/// 产品名不能为空
		/// </summary>
		public static string NameNotNull { get; set; } = "请输入产品名称！\t";
		/// <summary>
		/// 没有选中任何租选项
		/// </summary>
		public static string NoSelectOption { get; set; } = "没有选中项！\t";
		/// <summary>
		/// 额外图片数量大于20张！
		/// </summary>
		public static string NumberBeyond { get; set; } = "额外图片数量大于20张, 请移除多于图片！\t";
		/// <summary>
		/// 库存必须在0~999999之间
		/// </summary>
		public static string NumbersBetween1 { get; set; } = "可售库存必须在0~999999之间！\t";
		/// <summary>
		/// Sku不能为空
		/// </summary>
		public static string ParentSkuNotNull { get; set; } = "请输入产品SKU码！\t";
		/// <summary>
		/// 价格不能为0
		/// </summary>
		public static string PriceNotZore { get; set; } = "价格不能为0！\t";
		/// <summary>
		/// 最大预估时间只能大于最小预估数时间
		/// </summary>
		public static string ShippingMaxTime { get; set; } = "最大预估不能小于最小预估数！\t";
		/// <summary>
		/// 最大预估时间不能小于2
		/// </summary>
		public static string ShippingMaxTimeNotTwo { get; set; } = "最大预估数据不能小于2！\t";
		/// <summary>
		/// 最小预估时间不能小于2
		/// </summary>
		public static string ShippingMinTime { get; set; } = "最小预估数不能小于2！\t";
		/// <summary>
		/// 运费无效
		/// </summary>
		public static string ShippingVerify { get; set; } = "请输入正确的运费！\t";
		/// <summary>
		/// 长度不能大于50
		/// </summary>
		public static string ShopNameLength { get; set; } = "店铺名长度不能超过50！\t";
		/// <summary>
		/// 店铺名称
		/// </summary>
		public static string ShopNameNotNull { get; set; } = "请输入店铺名！\t";
		/// <summary>
		/// 请先选对店铺
		/// </summary>
		public static string ShopNotNull { get; set; } = "请选择刊登店铺！\t";
		/// <summary>
		/// 请先输入商户ID
		/// </summary>
		public static string ShopTokenNotNull { get; set; } = "请输入商户ID！";
		/// <summary>
		/// 请先输入至少一个标签
		/// </summary>
		public static string TagsNotNull { get; set; } = "请输入产品标签！\t";
		/// <summary>
		/// 至少需要两个标签
		/// </summary>
		public static string TagsTwo { get; set; } = "至少选择两个标签！\t";
		/// <summary>
		/// Sku不能大于50
		/// </summary>
		public static string VariantsSkuLength { get; set; } = "SKU长度不能超过50！\t";
		/// <summary>
		/// Sku不能为空
		/// </summary>
		public static string VariantsSkuNotNull { get; set; } = "请输入产品属性SKU编码！\t";
		/// <summary>
		/// 店铺授权失效
		/// </summary>
		public static string WishRefreshAuthorization { get; set; } = "店铺授权已失效，请重新授权！";
		/// <summary>
		/// 店铺帐号不能为空
		/// </summary>
		public static string ClientAccountNotNull { get; set; } = "店铺帐号未授权！";
	}
}
