/*
 * One SKU property entry inside a product's SKU list. When a product is created, JsonConvert
 * serializes it with FastJSON, so these property names become the JSON keys that are sent, and
 * renaming one changes the request.
 */
namespace MS.Arise.SDK.Product
{
	public class AriseSkuPropertyInfo
	{
		/// <summary>
		/// å•†å“skuå±žæ€§id
		/// </summary>
		public long sku_property_id { get; set; }
		/// <summary>
		/// å•†å“skuå±žæ€§å
		/// </summary>
		public string sku_property_name { get; set; }
		/// <summary>
		/// å•†å“skuå€¼å¯¹åº”æè¿°ã€‚éƒ¨åˆ†å€¼æœ‰å€¼æè¿°ï¼Œé¢œè‰²çš„å€¼æè¿°ä¸ºè‰²å€¼ï¼Œé¢œè‰²ç­‰ï¼Œå–å®¶å¯ä»¥æ ¹æ®æè¿°å±•ç¤ºç»™ä¹°å®¶
		/// </summary>
		public string property_value_definition_name { get; set; }
		/// <summary>
		/// å•†å“skuå±žæ€§å€¼çš„å€¼idï¼Œnumberç±»åž‹ï¼Œæ˜¯skuå±žæ€§å€¼ï¼ˆå¯¹åº”categoryè¿”å›žå±žæ€§groupåˆ—è¡¨ä¸­å±žæ€§valueå¯¹åº”IDï¼‰ ,å½“ä¸ºè‡ªå®šä¹‰æ—¶è®¾ç½®ä¸º0
		/// </summary>
		public long property_value_id { get; set; }
		public string sku_property_value { get; set; }
	}
}
