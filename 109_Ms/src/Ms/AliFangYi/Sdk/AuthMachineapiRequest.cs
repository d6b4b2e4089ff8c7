namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 接入鉴权（ebay）
    /// </summary>
    public class AuthMachineapiRequest
    {
        /// <summary>
        /// 终端ID（ebay 账号ID）
        /// </summary>
        public long identifier { get; set; }

        /// <summary>
        /// 子标识终端类型（ebay 标识类型：1/2/3/4）
        /// </summary>
        public string sub_identify_type { get; set; }

        /// <summary>
        /// 子标识终端（ebay 子标识：账户/店铺/eBayToken）
        /// </summary>
        public string sub_identifier { get; set; }
    }

}
