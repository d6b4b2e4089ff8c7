using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	/// <summary>
	/// 定义一个批处理属性通用信息及批量处理功能的通用接口；
	/// </summary>
	public interface IModel {
		/// <summary>
		/// 属性标题；为批量处理界面提供高级别的标识字符；
		/// </summary>
		string Title { get; }

		/// <summary>
		/// 对指定的产品属性进行批量处理并赋值；
		/// </summary>
		/// <param name="product">要被写入值的属性；</param>
		/// <param name="selectedProcessorIndex">批量处理模式的索引；</param>
		/// <param name="argument">批量处理时，附加的参数；</param>
		void Process(ref JumiaProduct product, int selectedProcessorIndex, object argument);

		/// <summary>
		/// 当前属性所对应的所有的批量处理模式；
		/// </summary>
		IProcessor[] Processors { get; }

		/// <summary>
		/// 获取一个值，该值指示当前属性及对应的值是否是全局唯一的，也就是所有产品均使用的是同一个值；
		/// 比如当值为 true 时，批量处理时，将忽略掉上下文，而当更改掉部分产品的值时，整体值也会发生变化；
		/// </summary>
		bool IsUnique { get; }

		/// <summary>
		/// 获取一个值，该值指示是否在用户界面上优先显示；
		/// </summary>
		bool IsTop { get; }

		/// <summary>
		/// 指示当前选中的处理程序item的索引；
		/// </summary>
		int SelectedProcessorIndex { get; set; }

		/// <summary>
		/// 获取当前选择的处理程序；
		/// </summary>
		/// <returns></returns>
		IProcessor GetSelectedProcessor();
	}
}
