using System.Globalization;
using System.Text.RegularExpressions;

namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// Changes the case of the text's letters; it takes no argument.
    /// </summary>
    public class FirstLetterToUpperTextProcessor : TextProcessorBase<string>
    {
        private static readonly Regex WordStart = new Regex(@"(?<![\p{L}\p{N}'])\p{Ll}");

        private readonly SubjectHandle _subject;

        public FirstLetterToUpperTextProcessor(bool isMultlLine, SubjectHandle subject)
            : base(isMultlLine)
        {
            _subject = subject;
        }

        public override string Title
        {
            get
            {
                switch (_subject)
                {
                    case SubjectHandle.Word:
                        return "单词首字母大写";
                    case SubjectHandle.Proper:
                        return "单词首字母大写，其余小写";
                    case SubjectHandle.EntireUpper:
                        return "全部大写";
                    default:
                        return "第一个字母大写";
                }
            }
        }

        public override string DataTemplateKey
        {
            get { return "FirstLetterToUpperTextProcessor"; }
        }

        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        /// <summary>
        /// "red car 2x" gives "Red car 2x" (EntireSentence), "Red Car 2x" (Word), "RED CAR 2X" (EntireUpper);
        /// Proper also lowers the other letters, so "iPHONE case" gives "Iphone Case".
        /// </summary>
        protected override string Process(string value, string argument)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            switch (_subject)
            {
                case SubjectHandle.Word:
                    return WordStart.Replace(value, m => m.Value.ToUpper());
                case SubjectHandle.Proper:
                    return WordStart.Replace(value.ToLower(), m => m.Value.ToUpper());
                case SubjectHandle.EntireUpper:
                    return value.ToUpper();
                default:
                    var start = value.Length - value.TrimStart().Length;
                    if (start == value.Length)
                        return value;
                    return value.Substring(0, start) + char.ToUpper(value[start], CultureInfo.CurrentCulture) + value.Substring(start + 1);
            }
        }

        public enum SubjectHandle : byte
        {
            /// <summary>The first letter of the text.</summary>
            EntireSentence = 0,
            /// <summary>The first letter of each word.</summary>
            Word,
            /// <summary>The first letter of each word, the others lowered.</summary>
            Proper,
            /// <summary>Every letter.</summary>
            EntireUpper,
            // The names the Choice part uses.
            One = EntireSentence,
            First = Word,
            Allwords = Proper,
            All = EntireUpper
        }
    }
}
