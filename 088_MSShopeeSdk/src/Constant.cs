namespace MS.Shopee.Sdk
{
    public static class Constant
    {
        /// <summary>
        /// 运输方式
        /// </summary>
        public static class FMShipmentMethod
        {
            /// <summary>
            /// 站点上门取件
            /// </summary>
            public const string PICKUP = "pickup";

            /// <summary>
            /// 用户自送
            /// </summary>
            public const string DROPOFF = "dropoff";
        }
    }
}
