/*
 * Base for models that edit one string field of a product, supplying the text processors.
 * GenProcessors picks one of two static arrays by IsMultiline. ModelBase caches whichever array is
 * returned the first time Processors is read, so a later change to IsMultiline is not seen.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    /// <summary>
    /// 所有文本处理的父类
    /// </summary>
    public abstract class TextModelBase : SimpleModelBase<string>
    {
        public abstract override string Title { get; }
        protected abstract override string GetValue(ShopifyProduct product);
        protected abstract override void SetValue(ref ShopifyProduct product, string value);

        /// <summary>
        /// 是否是多行文本
        /// </summary>
        public virtual bool IsMultiline
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 文本处理器集合
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            // The shared static array itself is returned, so every text model with the same
            // IsMultiline holds the same processor objects.
            if (IsMultiline)
            {
                return ProcessorsForMultiline;
            }
            else
            {
                return ProcessorsForSingle;
            }
        }

        /// <summary>
        /// 以前单行的处理器
        /// </summary>
        public static readonly IProcessor[] ProcessorsForSingle = new IProcessor[]
            {
                new FrontAddTextProcessor(true),
                new BehindAddTextProcessor(true),
                new FrontRemoveTextProcessor(true),
                new BehindRemoveTextProcessor(true),
                new FindAndReplaceTextProcessor(true),
                new ReplaceAllTextProcessor(true),
                new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.EntireSentence),
                new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.Word),
                new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.Proper),
                new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.EntireUpper)
            };

        /// <summary>
        /// 以前多行的处理器
        /// </summary>
        public static readonly IProcessor[] ProcessorsForMultiline = new IProcessor[]
            {
                new FrontAddTextProcessor(true),
                new BehindAddTextProcessor(true),
                new FrontRemoveTextProcessor(true),
                new BehindRemoveTextProcessor(true),
                new FindAndReplaceTextProcessor(true),
                new ReplaceAllTextProcessor(true),
                new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.EntireSentence),
                new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.Word),
                new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.Proper),
                new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.EntireUpper)
            };
    }
}
