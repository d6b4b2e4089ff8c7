namespace MS.Shopee.Sdk.Model
{
    /// <summary>
    /// One wholesale price tier: buying between Min and Max pieces costs Price per piece.
    /// </summary>
    public class WholesaleInfo
    {
        /// <summary>
        /// 购买数量下限
        /// </summary>
        public int Min { get; set; }

        /// <summary>
        /// 购买数量上限
        /// </summary>
        public int Max { get; set; }

        /// <summary>
        /// 购买价格/件
        /// </summary>
        public double Price { get; set; }
    }
}
