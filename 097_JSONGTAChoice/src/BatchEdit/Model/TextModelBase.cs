/*
 * Base for string batch edits. The processor list is chosen by IsMultiline, which is false unless
 * a subclass overrides it, and comes from one of two static arrays. Every text model instance
 * therefore receives the same processor objects. Subclasses provide only the title, the category,
 * and the get and set of the string.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 文本编辑的数据提供者。
    /// </summary>
    public abstract class TextModelBase : SimpleModelBase<string>
    {
        public abstract override string Title { get; }

        protected abstract override string GetValue(ChoiceProductInfo product);

        protected abstract override void SetValue(ref ChoiceProductInfo product, string value);

        public virtual bool IsMultiline
        {
            get { return false; }
        }

        /// <summary>
        /// Entries 0 to 5 add, remove, find-and-replace and replace text. Entries 6 to 9 capitalize
        /// initial letters for the four SubjectHandle values, each created with isMultlLine false.
        /// Because the array is static, its processor instances and any state they keep are shared
        /// by all models. Readonly protects only the field, not the elements.
        /// </summary>
        public static readonly IProcessor[] ProcessorsForMultiline = new IProcessor[]
        {
            new FrontAddTextProcessor(isMultlLine: true),
            new BehindAddTextProcessor(isMultlLine: true),
            new FrontRemoveTextProcessor(isMultlLine: true),
            new BehindRemoveTextProcessor(isMultlLine: true),
            new FindAndReplaceTextProcessor(isMultlLine: true),
            new ReplaceAllTextProcessor(isMultlLine: true),

            new FirstLetterToUpperTextProcessor(isMultlLine: false, subject: FirstLetterToUpperTextProcessor.SubjectHandle.One),
            new FirstLetterToUpperTextProcessor(isMultlLine: false, subject: FirstLetterToUpperTextProcessor.SubjectHandle.First),
            new FirstLetterToUpperTextProcessor(isMultlLine: false, subject: FirstLetterToUpperTextProcessor.SubjectHandle.All),
            new FirstLetterToUpperTextProcessor(isMultlLine: false, subject: FirstLetterToUpperTextProcessor.SubjectHandle.Allwords),
        };

        /// <summary>
        /// Holds the same ten positions as ProcessorsForMultiline, so a given
        /// SelectedProcessorIndex means the same operation in both lists.
        /// </summary>
        public static readonly IProcessor[] ProcessorsForSingle = new IProcessor[]
        {
            new FrontAddTextProcessor(isMultlLine: true),
            new BehindAddTextProcessor(isMultlLine: true),
            new FrontRemoveTextProcessor(isMultlLine: true),
            new BehindRemoveTextProcessor(isMultlLine: true),
            new FindAndReplaceTextProcessor(isMultlLine: true),
            new ReplaceAllTextProcessor(isMultlLine: true),

            new FirstLetterToUpperTextProcessor(isMultlLine: false, subject: FirstLetterToUpperTextProcessor.SubjectHandle.One),
            new FirstLetterToUpperTextProcessor(isMultlLine: false, subject: FirstLetterToUpperTextProcessor.SubjectHandle.First),
            new FirstLetterToUpperTextProcessor(isMultlLine: false, subject: FirstLetterToUpperTextProcessor.SubjectHandle.All),
            new FirstLetterToUpperTextProcessor(isMultlLine: false, subject: FirstLetterToUpperTextProcessor.SubjectHandle.Allwords),
        };

        protected override IProcessor[] GenProcessors()
        {
            // IsMultiline is read only when Processors is first accessed. ModelBase caches the
            // result, so a later change to IsMultiline has no effect on that instance.
            if (IsMultiline)
            {
                return ProcessorsForMultiline;
            }

            return ProcessorsForSingle;
        }
    }
}
