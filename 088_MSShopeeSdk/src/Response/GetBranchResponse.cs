using MS.Shopee.Sdk.Model;
using System;

namespace MS.Shopee.Sdk.Response
{
    /// <summary>
    /// Reply carrying one receiver branch id.
    /// </summary>
    public class GetBranchResponse : BaseResponseDto
    {
/// <summary>
/// Unique number,receiver's branch id, which can be obtained from get_branch_list
/// </summary>
         public UInt32 branch_id { set; get; }
    }
}
