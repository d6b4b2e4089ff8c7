/*
 * Response shape for an HS code keyword search. It matches the forecast result field for field but
 * has its own nested type names, so the two cannot be used in place of each other.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class GlobalHscodeKeywordsQueryResult
    {              
        /// <summary>
        /// There are no attributes here, so under Newtonsoft the property names themselves are the
        /// keys matched; renaming one stops it binding.
        /// </summary>
        public HsCodeResponseList[] hs_code_response_list { get; set; }     
        
        public class HsCodeResponseList
        {
            public ParentHsCodeList[] parent_hs_code_list { get; set; }
            public LeafHsCodeList[] leaf_hs_code_list { get; set; }
        }

        public class ParentHsCodeList
        {
            public string hs_code_desc { get; set; }
            public string hs_code { get; set; }
            public long hs_code_length { get; set; }
        }

        public class LeafHsCodeList
        {
            public string rank { get; set; }
            public string hs_code_desc { get; set; }
            public string hs_code { get; set; }
            public long hs_code_length { get; set; }
        }
    }    
}
