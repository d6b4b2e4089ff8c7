/*
 * Repack response. The result inherits BaseResult status and lists one operation outcome per
 * package, each with its own success flag.
 */
namespace MS.Miravia.SDK.Dtos.Response.Logistics
{
    public class RepackRes
    {
        [Newtonsoft.Json.JsonPropertyAttribute("result")]
        public RepackResquest  result { get; set; }

    }

    public class RepackResquest: BaseResult
    {
        [Newtonsoft.Json.JsonPropertyAttribute("package_operate_dtolist")]
        public PackageOperateDtolist[] PackageOperateDtolist { get; set; }
    }
}
