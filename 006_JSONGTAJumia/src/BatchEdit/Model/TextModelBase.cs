/*
 * Base for string properties. Subclasses supply GetValue and SetValue, and GenProcessors hands
 * back one of two static processor arrays depending on IsMultiline. Both arrays hold the same ten
 * processor kinds in the same order. The first six add, remove or replace text and are built with
 * true. The last four change the case of first letters, are built with false and differ only by
 * SubjectHandle.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Jumia.BatchEdit.Processor;
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	/// <summary>
	/// 定义文本属性批量处理基类；
	/// </summary>
	public abstract class TextModelBase : SimpleModelBase<string> {
		/// <summary>
		/// 属性标题；为批量处理界面提供高级别的标识字符；
		/// </summary>
		public abstract override string Title { get; }

		/// <summary>
		/// 获取当前属性是否多行文本；
		/// </summary>
		public virtual bool IsMultiline => false;

		/// <summary>
		/// Static and readonly, so every multiline model shares these instances. Processors are
		/// picked by index, so reordering changes which processor a given index selects.
		/// </summary>
		public static readonly IProcessor[] ProcessorsForMultiline = new IProcessor[]
		{
			new FrontAddTextProcessor(true),
			new BehindAddTextProcessor(true),
			new FrontRemoveTextProcessor(true),
			new BehindRemoveTextProcessor(true),
			new FindAndReplaceTextProcessor(true),
			new ReplaceAllTextProcessor(true),
			new FirstLetterToUpperTextProcessor(false, FirstLetterToUpperTextProcessor.SubjectHandle.EntireSentence),
			new FirstLetterToUpperTextProcessor(false, FirstLetterToUpperTextProcessor.SubjectHandle.Word),
			new FirstLetterToUpperTextProcessor(false, FirstLetterToUpperTextProcessor.SubjectHandle.Proper),
			new FirstLetterToUpperTextProcessor(false, FirstLetterToUpperTextProcessor.SubjectHandle.EntireUpper)
		};

		/// <summary>
		/// Identical in content and order to the multiline array, but a separate array with its own
		/// instances. SkuModel also returns it.
		/// </summary>
		public static readonly IProcessor[] ProcessorsForSingle = new IProcessor[]
		{
			new FrontAddTextProcessor(true),
			new BehindAddTextProcessor(true),
			new FrontRemoveTextProcessor(true),
			new BehindRemoveTextProcessor(true),
			new FindAndReplaceTextProcessor(true),
			new ReplaceAllTextProcessor(true),
			new FirstLetterToUpperTextProcessor(false, FirstLetterToUpperTextProcessor.SubjectHandle.EntireSentence),
			new FirstLetterToUpperTextProcessor(false, FirstLetterToUpperTextProcessor.SubjectHandle.Word),
			new FirstLetterToUpperTextProcessor(false, FirstLetterToUpperTextProcessor.SubjectHandle.Proper),
			new FirstLetterToUpperTextProcessor(false, FirstLetterToUpperTextProcessor.SubjectHandle.EntireUpper)
		};

		protected override IProcessor[] GenProcessors() {
			// IsMultiline is false unless a subclass overrides it, so the single-line array is the
			// default.
			if (IsMultiline) {
				return ProcessorsForMultiline;
			} else {
				return ProcessorsForSingle;
			}
		}

		/// <summary>
		/// 获取指定产品属性的值；
		/// </summary>
		/// <param name="product"></param>
		/// <returns>指定产品属性的值；</returns>
		protected abstract override string GetValue(JumiaProduct product);

		/// <summary>
		/// 将指定的值写入指定的产品属性；
		/// </summary>
		/// <param name="product">需要进行赋值的产品属性；</param>
		/// <param name="value">已经处理完毕的值；</param>
		protected abstract override void SetValue(ref JumiaProduct product, string value);
	}
}
