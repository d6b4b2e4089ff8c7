namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// A text processor whose argument is a text that must not be empty.
    /// </summary>
    public abstract class TextProcessorByString : TextProcessorBase<string>
    {
        protected TextProcessorByString(bool isMultiline)
            : base(isMultiline)
        {
        }

        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        protected override string VerifyArgument(string argument)
        {
            return string.IsNullOrEmpty(argument) ? "请输入内容" : string.Empty;
        }

        public override string ToString()
        {
            return string.Format("“{0}”", Argument);
        }
    }
}
