/*
 * Base for string-field models. It keeps two static processor arrays and picks one in
 * GenProcessors based on the IsMultiline flag. Subclasses then supply only a title and a getter
 * and setter for their field. The arrays are static, so every text model on the same branch gets
 * the same processor instances.
 */
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    public abstract class TextModelBase : SimpleModelBase<string>
    {
        /// <summary>
        /// Used when IsMultiline is true. Its ten entries cover add, remove, find-and-replace and
        /// replace-all text operations, followed by the four capitalization modes. The index of
        /// each entry is the processor index a caller selects.
        /// </summary>
        public static readonly IProcessor[] ProcessorsForMultiline = new IProcessor[] {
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
        /// Used when IsMultiline is false, which is the default. Its entries are in the same order,
        /// so a given index picks the same kind of operation on either branch.
        /// </summary>
        public static readonly IProcessor[] ProcessorsForSingle = new IProcessor[] {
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
        public abstract override string Title { get; }

        protected abstract override string GetValue(ShopyyProduct product);


        protected abstract override void SetValue(ref ShopyyProduct product, string value);

        /// <summary>
        /// Defaults to false. A subclass returns true here to get the multiline array.
        /// </summary>
        public virtual bool IsMultiline
        {
            get { return false; }
        }

        /// <summary>
        /// Runs once per instance, from the lazy Processors getter, so changing IsMultiline after
        /// the first read has no effect on that instance.
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            if (IsMultiline)
                return ProcessorsForMultiline;
            else
                return ProcessorsForSingle;
        }
    }
}
