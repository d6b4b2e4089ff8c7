/*
 * Body type for QueryKeywords. It has the same shape as the forecast result: entries with parent
 * and leaf HS code lists, where leaves add a rank. Its nested types are separate classes with
 * other names, so results from the two queries can't share handling code without mapping one onto
 * the other.
 */
namespace MS.Arise.SDK.Dtos.Response
{
    public class GlobalHscodeKeywordsQueryResult
    {
        /// <summary>
        /// hs_code_response_list
        /// </summary>
        public HsCodeResponseList[] hs_code_response_list
        {
            get;
            set;
        }
        /// <summary>
        /// Holds two independent arrays; nothing links a leaf entry to a parent entry.
        /// </summary>
        public class HsCodeResponseList
        {
            /// <summary>
            /// parent
            /// </summary>
            public ParentHsCodeList[] parent_hs_code_list
            {
                get;
                set;
            }
            /// <summary>
            /// leaf
            /// </summary>
            public LeafHsCodeList[] leaf_hs_code_list
            {
                get;
                set;
            }
        }
        public class ParentHsCodeList
        {
            /// <summary>
            /// hs_code_desc
            /// </summary>
            public string hs_code_desc
            {
                get;
                set;
            }
            /// <summary>
            /// hs_code
            /// </summary>
            public string hs_code
            {
                // Kept as text, so leading zeros survive.
                get;
                set;
            }
            /// <summary>
            /// hs_code_length
            /// </summary>
            public long hs_code_length
            {
                get;
                set;
            }
        }
        public class LeafHsCodeList
        {
            /// <summary>
            /// rank
            /// </summary>
            public string rank
            {
                // Rank is text, so parse it before sorting: "10" sorts before "9" as a string.
                get;
                set;
            }
            /// <summary>
            /// hs_code_desc
            /// </summary>
            public string hs_code_desc
            {
                get;
                set;
            }
            /// <summary>
            /// hs_code
            /// </summary>
            public string hs_code
            {
                get;
                set;
            }
            /// <summary>
            /// hs_code_length
            /// </summary>
            public long hs_code_length
            {
                get;
                set;
            }
        }
    }
}
