/*
 * Sort keys for GetOrdersRequest.Sortby, each a field name and a direction joined by a dot, such
 * as updated_at.desc.
 */
namespace MS.Wish.V3.Model.Enum
{
    public class SortbyConstant
    {
        public const string Updatedat_Asc = "updated_at.asc";
        public const string Updatedat_Desc = "updated_at.desc";
        public const string Releasedat_Asc = "released_at.asc";
        public const string Releasedat_Desc = "released_at.desc";
    }
}
