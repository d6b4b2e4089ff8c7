/*
 * Runs find and replace over product subjects for each locale, with the same argument type and
 * data template as FindAndReplaceTextProcessor. Process passes the subject list and locale to the
 * inherited ConvertString overload, and the string ConvertString below does the replacement.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class FindAndReplaceTextMultilingual : SubjectMultilingual<FindAndReplaceTextProcessor.Info>
    {
        public override string Title
        {
            get
            {
                return "查找替换";
            }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "FindAndReplaceTextProcessor";
            }
        }

        protected override FindAndReplaceTextProcessor.Info GetArgumentDefault()
        {
            return new FindAndReplaceTextProcessor.Info();
        }

        protected override KeyValuePair<List<ChoiceProductSubject>, Ali.Entity.Locale> Process(KeyValuePair<List<ChoiceProductSubject>, Ali.Entity.Locale> value, FindAndReplaceTextProcessor.Info argument)
        {
            return ConvertString(value, argument);
        }

        /// <summary>
        /// A null argument gives a fixed error message; otherwise the argument's own Error text
        /// decides validity.
        /// </summary>
        protected override string VerifyArgument(FindAndReplaceTextProcessor.Info argument)
        {
            return argument != null ? argument.Error : "参数无效";
        }

        protected override string ConvertString(string value, FindAndReplaceTextProcessor.Info argument)
        {
            // Null or empty text, a null argument or identical find and replace texts return the
            // value unchanged.
            if (!string.IsNullOrEmpty(value)&&argument!=null&&argument.FindText!=argument.ReplaceText)
            {
                return JSON.GTA.Utilities.StringUtility.Replace(value, argument.FindText, argument.ReplaceText, argument.IgnoreCase, argument.FullWord);
            }
            return value;
        }
    }
}
