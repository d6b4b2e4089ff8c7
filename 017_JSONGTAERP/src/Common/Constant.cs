using System;

namespace JSON.GTA.ERP.Common
{
    public class Constant
    {
        public const string CurrencyType = "USD";

        public const int NameLength = 256;

        public const string SmtOnlineDelivery = "SmtOnlineDelivery";
        public const string RMBCurrencyType = "CNY";

        /// <summary>
        /// currency db default time
        /// </summary>
        public const string DbDefaultTime = "2000-01-01 00:00:00";

        /// <summary>
        /// currency db default time string
        /// </summary>
        public const string DefaultTimeString = "2000/1/1 0:00:00";

        /// <summary>
        /// Same 0.05 value as LogisticsEscrowFeeRate, which the Obsolete attribute directs callers
        /// to.
        /// </summary>
        [Obsolete("使用LogisticsEscrowFeeRate")]
        public static readonly decimal LogisitcsEscrowFeeRte = 0.05M;

        /// <summary>
        /// 第三方物流保险费 - fedex 使用
        /// </summary>
        public static readonly decimal LogisticsEscrowFeeRate = 0.05M;

        /// <summary>
        /// The codes are packed into one comma-separated string, not an array.
        /// </summary>
        public const string NO_TAXID_COUNTRY_CODE = "BR,KR,CL";

        public class SkuPS
        {
            /// <summary>
            /// 最大长度
            /// </summary>
            public const int MaxLength = 5;
        }
    }
}
