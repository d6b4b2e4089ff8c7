/*
 * Reply model for currencyBaseList. CurrencyBaseList in ShopyyTools checks only code and whether
 * data.list has entries.
 */
using System.Collections.Generic;

namespace MS.Shopyy.Sdk.Response
{
    public class CurrencyBaseListResponse
    {
        /// <summary>
        /// 0
        /// </summary>
        public int code { get; set; }
        /// <summary>
        /// 0
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// May be null when the reply omits it; the caller guards with data?.list.
        /// </summary>
        public Data data { get; set; }

        public class Data
        {
            /// <summary>
            /// Currency rows; inside this type the nested List class shadows the generic List, so
            /// List here means that row type.
            /// </summary>
            public List[] list { get; set; }
        }

        /// <summary>
        /// Every value, rates and decimal counts included, is a string; exchange_rate needs parsing
        /// before any arithmetic.
        /// </summary>
        public class List
        {
            public string id { get; set; }
            /// <summary>
            /// 新币
            /// </summary>
            public string base_name { get; set; }
            /// <summary>
            /// ¥
            /// </summary>
            public string symbol_left { get; set; }
            /// <summary>
            /// 0.91100000
            /// </summary>
            public string exchange_rate { get; set; }
            /// <summary>
            /// 2
            /// </summary>
            public string decimal_num { get; set; }
            /// <summary>
            /// CNY
            /// </summary>
            public string standard_code { get; set; }
            /// <summary>
            /// 1601049956
            /// </summary>
            public string modify_time { get; set; }
            /// <summary>
            /// 新台幣
            /// </summary>
            public string cn_name { get; set; }
        }
    }
}
