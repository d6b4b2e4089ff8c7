/*
 * Body type for QueryForecast. hs_code_response_list holds entries, and each entry has a list of
 * parent HS codes and a list of leaf HS codes. Both kinds carry the code as a string, its
 * description and its length, and leaf entries add a rank. The nested types mirror the reply's
 * keys, so renaming a property stops it from being filled.
 */
namespace MS.Arise.SDK.Dtos.Response
{
    public class GlobalHscodeForecastQueryResult
    {
        /// <summary>
        /// hs_code_response_list
        /// </summary>
        public Hs_Code_Response_List[] hs_code_response_list
        {
            get;
            set;
        }
        /// <summary>
        /// Parent and leaf codes arrive as two separate arrays, with no field linking a leaf to its
        /// parent.
        /// </summary>
        public class Hs_Code_Response_List
        {
            /// <summary>
            /// parent_hs_code_list
            /// </summary>
            public Parent_Hs_Code_List[] parent_hs_code_list
            {
                get;
                set;
            }
            /// <summary>
            /// leaf_hs_code_list
            /// </summary>
            public Leaf_Hs_Code_List[] leaf_hs_code_list
            {
                get;
                set;
            }
        }
        public class Parent_Hs_Code_List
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
                // As a string, leading zeros in a code are kept.
                get;
                set;
            }
            /// <summary>
            /// hs_code_length
            /// </summary>
            public long hs_code_length
            {
                // Given as a number in the reply rather than worked out from hs_code.
                get;
                set;
            }
        }
        public class Leaf_Hs_Code_List
        {
            /// <summary>
            /// rank
            /// </summary>
            public string rank
            {
                // Rank arrives as a string, so sorting leaves by it needs parsing: as text, "10"
                // sorts before "9".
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
