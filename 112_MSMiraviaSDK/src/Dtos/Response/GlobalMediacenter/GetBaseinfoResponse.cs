/*
 * Media center base info response. The result adds storage capacity and usage, both decimals in
 * KB, to the shared success and error fields.
 */
namespace MS.Miravia.SDK.Dtos.Response.GlobalMediacenter
{
	public class GetBaseinfoResponse
	{
		public GetBaseinfoResult result { get; set; }
	}

	public class GetBaseinfoResult : GlobalMediacenterResult
	{
		/// <summary>
		/// 基本信息
		/// </summary>
		public Baseinfo base_info { get; set; }
	}

	public class Baseinfo
	{
		/// <summary>
		/// 总容量，单位KB
		/// </summary>
		public decimal capicity { get; set; }

		/// <summary>
		/// 已使用容量，单位KB
		/// </summary>
		public decimal usage { get; set; }
	}
}
