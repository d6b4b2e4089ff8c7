using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Jumia.BatchEdit {
	/// <summary>
	/// 产品图片批处理模式
	/// </summary>
	internal enum ProductImageBatchEdit {
		/// <summary>
		/// 图片添加至产品
		/// </summary>
		[Display(Name = "添加主图(自动移除超过6张)")]
		ADD = 1,

		/// <summary>
		/// 移除多余图片
		/// </summary>
		[Display(Name = "移除多余图片")]
		RemoveImages,

		/// <summary>
		/// 替换指定图片
		/// </summary>
		[Display(Name = "替换指定图片")]
		Replace,

		/// <summary>
		/// 移除指定图片
		/// </summary>
		[Display(Name = "移除指定图片")]
		RemoveAppointImages
	}


}
