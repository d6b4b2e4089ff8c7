/*
 * Base for string fields: it chooses between two static processor arrays by IsMultiline, and
 * ModelBase then caches the chosen array. Because both arrays are static, every text model
 * instance that uses them shares the same processor objects. Subclasses supply only Title and how
 * the string is read from and written to the product.
 */
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    public abstract class TextModelBase : SimpleModelBase<string>
    {
        #region Fields

        /// <summary>
        /// 多行文本时的处理器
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
            new FirstLetterToUpperTextProcessor(false, FirstLetterToUpperTextProcessor.SubjectHandle.EntireUpper),
        };

        /// <summary>
        /// 单行文本时的处理器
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
            new FirstLetterToUpperTextProcessor(false, FirstLetterToUpperTextProcessor.SubjectHandle.EntireUpper),
        };

        #endregion

        public abstract override string Title { get; }
        protected abstract override string GetValue(JSON.GTA.Lazada.Entity.LazadaProduct product);
        protected abstract override void SetValue(ref JSON.GTA.Lazada.Entity.LazadaProduct product, string value);

        /// <summary>
        /// Subclasses override this to true to get the multiline array; DescriptionModel and
        /// ShortDescriptionModel also override GenProcessors, so for them it does not pick the list
        /// here.
        /// </summary>
        public virtual bool IsMultiline { get { return false; } }

        protected override IProcessor[] GenProcessors()
        {
            if (this.IsMultiline)
            {
                return ProcessorsForMultiline;
            }
            else
            {
                return ProcessorsForSingle;
            }
        }
    }
}
