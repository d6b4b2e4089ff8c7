using JSON.GTA.Jumia.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	/// <summary>
	/// 定义针对简单值类型的批量处理基类；
	/// </summary>
	/// <typeparam name="T">属性的值的类型；</typeparam>
	public abstract class SimpleModelBase<T> : ModelBase<T, T> {
		/// <summary>
		/// 属性标题；为批量处理界面提供高级别的标识字符；
		/// </summary>
		public abstract override string Title { get; }

		/// <summary>
		/// 处理指定的属性原始值，并返回处理后的值；
		/// </summary>
		/// <param name="value">属性的原始值；</param>
		/// <param name="processor">批量处理程序；</param>
		/// <param name="argument">批量处理时，附加的参数；</param>
		/// <returns>处理完毕的值；</returns>
		protected override T Process(T value, IProcessor processor, object argument) {
			// The processor receives and returns the value directly, so the model adds no
			// conversion; the processor must return an object castable to T or the generic cast
			// fails at runtime.
			return processor.Process(value, argument);
		}

		/// <summary>
		/// 当前属性所对应的所有的批量处理模式；
		/// </summary>
		protected abstract override IProcessor[] GenProcessors();

		/// <summary>
		/// 获取指定产品属性的值；
		/// </summary>
		/// <param name="product"></param>
		/// <returns>指定产品属性的值；</returns>
		protected abstract override T GetValue(JumiaProduct product);
	
		/// <summary>
		/// 将指定的值写入指定的产品属性；
		/// </summary>
		/// <param name="product">需要进行赋值的产品属性；</param>
		/// <param name="value">已经处理完毕的值；</param>
		protected abstract override void SetValue(ref JumiaProduct product, T value);
	}
}
