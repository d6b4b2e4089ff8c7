namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// A processor of a text field.
    /// </summary>
    public abstract class TextProcessorBase<T> : ProcessorBase<string, T>
    {
        /// <param name="isMultiline">Whether the field is multi-line text (its argument is edited in a multi-line box).</param>
        protected TextProcessorBase(bool isMultiline)
        {
            IsMultiline = isMultiline;
        }

        public bool IsMultiline { get; private set; }
    }
}
