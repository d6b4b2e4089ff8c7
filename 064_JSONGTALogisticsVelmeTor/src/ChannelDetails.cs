namespace JSON.GTA.Logistics.VelmeTor
{
    /// <summary>
    /// Quote details for one shipping channel. Every field, including price, discount and weight
    /// limit, is held as text, so callers must parse numbers themselves; nothing here checks their
    /// format or currency.
    /// </summary>
    class ChannelDetails
    {
        /// <summary>
        /// 渠道名称
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// 发货日
        /// </summary>
        public string SendTime { get; set; }

        /// <summary>
        /// 渠道价格
        /// </summary>
        public string Amt { get; set; }

        /// <summary>
        /// 币种
        /// </summary>
        public string CcyCode { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        public string Rebate { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// 限制计费重量
        /// </summary>
        public string Weight { get; set; }

        /// <summary>
        /// 估价公式
        /// </summary>
        public string Formula { get; set; }
    }
}
