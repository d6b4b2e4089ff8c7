/*
 * Response shape for an HS code forecast. It is a list of entries, and each entry pairs parent
 * codes with leaf codes. Only leaf codes carry a rank.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class GlobalHscodeForecastQueryResult
    {
        /// <summary>
        /// Under Newtonsoft this stays null when the key is absent, so check it before iterating.
        /// </summary>
        public Hs_Code_Response_List[] hs_code_response_list { get; set; }      
        public class Hs_Code_Response_List
        {
            public Parent_Hs_Code_List[] parent_hs_code_list { get; set; }          
            public Leaf_Hs_Code_List[] leaf_hs_code_list { get; set; }
        }
        public class Parent_Hs_Code_List
        {
            public string hs_code_desc { get; set; }
            public string hs_code { get; set; }
            public long hs_code_length { get; set; }
        }

        public class Leaf_Hs_Code_List
        {
            /// <summary>
            /// Rank is kept as a string, so sorting by it orders the values as text, not as
            /// numbers.
            /// </summary>
            public string rank { get; set; }
            public string hs_code_desc { get; set; }
            public string hs_code { get; set; }
            public long hs_code_length { get; set; }
        }
    }
}
