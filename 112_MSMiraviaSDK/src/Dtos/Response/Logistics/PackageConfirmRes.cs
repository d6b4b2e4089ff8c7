/*
 * Package confirm response. It gives BaseResult status for the call plus one PackageOperateDtolist
 * entry per package, each with its own success and error fields.
 */
namespace MS.Miravia.SDK.Dtos.Response.Logistics
{
    public class PackageConfirmRes
    {
        [Newtonsoft.Json.JsonPropertyAttribute("result")]
        public PackageConfirmResult Result { get; set; }
    }

    public class PackageConfirmResult : BaseResult
    {
        [Newtonsoft.Json.JsonPropertyAttribute("package_operate_dtolist")]
        public PackageOperateDtolist[] PackageOperateDtolist { get; set; }
    }
}
