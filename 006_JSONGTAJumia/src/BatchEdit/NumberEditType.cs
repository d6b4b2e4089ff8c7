/*
 * Numeric edit modes with display names. Numbering starts at 1, so 0 names no mode and
 * PercentMinus is 7.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Jumia.BatchEdit {
	internal enum NumberEditType {
		[Display(Name = "替换")]
		Replace = 1,
		[Display(Name = "加")]
		Plus,
		[Display(Name = "减")]
		Minus,
		[Display(Name = "乘")]
		Multiply,
		[Display(Name = "除")]
		Division,
		[Display(Name = "按百分比加")]
		PercentPlus,
		[Display(Name = "按百分比减")]
		PercentMinus,
	}
}
