using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Jumia.BatchEdit {
	/// <summary>
	/// 批量处理的模式；
	/// </summary>
	public enum ProcessorType : byte {
		/// <summary>
		/// 前面
		/// </summary>
		[Display(Name = "前面")]
		Front = 0,
		/// <summary>
		/// 后面
		/// </summary>
		[Display(Name = "后面")]
		Behind = 1,
		/// <summary>
		/// 替换
		/// </summary>
		[Display(Name = "替换")]
		Replace = 2,
		/// <summary>
		/// 移除
		/// </summary>
		[Display(Name = "移除")]
		Remove = 3
	}
}
