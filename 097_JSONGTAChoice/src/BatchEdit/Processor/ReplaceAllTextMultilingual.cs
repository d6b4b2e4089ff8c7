/*
 * Replaces the subject text for one locale with a fixed string. Process hands the subject list and
 * locale to the inherited ConvertString overload. The string override below discards whatever text
 * it receives and returns the argument.
 */
using System.Collections.Generic;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class ReplaceAllTextMultilingual : SubjectMultilingual<string>
    {
        public override string Title
        {
            get { return "全部替换"; }
        }
        public override string DataTemplateKey
        {
            get { return "ReplaceAllTextProcessor"; }
        }
        /// <summary>
        /// Returns no message, so any argument is accepted, including the empty default.
        /// </summary>
        protected override string VerifyArgument(string argument)
        {
            return string.Empty;
        }

        protected override KeyValuePair<List<ChoiceProductSubject>, Locale> Process(KeyValuePair<List<ChoiceProductSubject>, Locale> value, string argument)
        {
            return ConvertString(value, argument);
        }

        protected override string ConvertString(string value, string argument)
        {
            return argument;
        }
        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }
    }
}
