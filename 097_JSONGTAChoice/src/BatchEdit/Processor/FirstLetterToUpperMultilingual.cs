/*
 * Changes the letter case of product subjects for each locale in one of five ways, chosen by the
 * SubjectHandle passed to the constructor, which also picks the title. The conversions ignore the
 * string argument; it is returned only when the subject is null.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class FirstLetterToUpperMultilingual : SubjectMultilingual<String>
    {
        readonly SubjectHandle _handle;
        public FirstLetterToUpperMultilingual(SubjectHandle handle)
        {
            this._handle = handle;
        }

        public override string DataTemplateKey
        {
            get
            {
                return "FirstLetterToUpperTextProcessor";
            }
        }

        public override string Title
        {
            get
            {
                switch (_handle)
                {
                    case SubjectHandle.FirstLetterToUpper:
                        return "单词首字母大写";
                    case SubjectHandle.ToUpper:
                        return "全部大写";
                    case SubjectHandle.ToLower:
                        return "全部小写";
                    default:
                        // FirstToUpper and FirstToLower both fall here.
                        return "第一个字母大写";
                }
            }
        }

        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        /// <summary>
        /// 转换为首字母大写
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        static string OutPutMatch(Match match)
        {
            // TrimStart with an empty array trims white space; a regex match never starts with
            // white space, so only its first character is upper-cased.
            return (match.Value.TrimStart(new char[0])).Substring(0, 1).ToUpper()
                   + (match.Value.TrimStart(new char[0])).Remove(0, 1);
        }

        protected override string ConvertString(string value, string argument)
        {
            if (value == null)
            {
                // A null subject becomes the argument, which defaults to an empty string.
                return argument;
            }
            if (_handle == SubjectHandle.FirstLetterToUpper)
            {
                // Matches runs of lowercase ASCII letters and digits bounded by white space or the
                // string ends, so words with capitals or punctuation and one-word subjects are
                // skipped. Example: "new iPhone case" becomes "New iPhone Case", while "abc" stays
                // "abc".
                Regex reg = new Regex(@"(?<=[\s])([a-z0-9]+)(?=[\s])|^([a-z0-9]+)(?=[\s])|(?<=[\s])([a-z0-9]+)$");
                return reg.Replace(value, OutPutMatch);
            }
            else if (_handle == SubjectHandle.ToLower)
            {
                return value.ToLower();
            }
            else if (_handle == SubjectHandle.ToUpper)
            {
                return value.ToUpper();
            }
            else
            {
                // Used for FirstToUpper and also FirstToLower, so FirstToLower upper-cases the
                // first letter too. An empty or all-white-space value is left as it is.
                if (string.IsNullOrWhiteSpace(value))
                {
                    return value;
                }
                // Leading white space is dropped: "  abc" becomes "Abc".
                return (value.TrimStart(new char[0])).Substring(0, 1).ToUpper()
                    + (value.TrimStart(new char[0])).Remove(0, 1);
            }
        }

        protected override KeyValuePair<List<ChoiceProductSubject>, Ali.Entity.Locale> Process(KeyValuePair<List<ChoiceProductSubject>, Ali.Entity.Locale> value, string argument)
        {
            return ConvertString(value, argument);
        }

        /// <summary>
        /// Stored as a byte; FirstToUpper is 0 and the others follow in order.
        /// </summary>
        public enum SubjectHandle : byte
        {
            FirstToUpper = 0,
            FirstToLower,
            FirstLetterToUpper,
            ToLower,
            ToUpper
        }

    }
}
