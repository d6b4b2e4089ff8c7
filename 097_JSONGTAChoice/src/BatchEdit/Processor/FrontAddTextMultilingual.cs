/*
 * Adds fixed text to the front or the end of product subjects for each locale; the constructor's
 * flag chooses which and also picks the title and data template.
 */
using JSON.GTA.Choice.Entity;
using JSON.GTA.BatchEditBase;
using System;
using System.Collections.Generic;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class FrontAddTextMultilingual : SubjectMultilingual<String>
    {
        public bool State
        {
            get;
            set;
        }

        public FrontAddTextMultilingual(bool state)
        {
            State = state;
        }

        public override string Title
        {
            get
            {
                return State ? "前面添加" : "后面添加";
            }
        }

        public override string DataTemplateKey
        {
            get
            {
                return State ? "FrontAddTextProcessor" : "BehindAddTextProcessor";
            }
        }

        protected override String GetArgumentDefault()
        {
            return null;
        }

        protected override KeyValuePair<List<ChoiceProductSubject>, Ali.Entity.Locale> Process(KeyValuePair<List<ChoiceProductSubject>, Ali.Entity.Locale> value, string argument)
        {
            return ConvertString(value, argument);
        }

        protected override string ConvertString(string value, string argument)
        {
            // C# concatenation treats null as empty, so the default null argument leaves subjects
            // unchanged. With State true, argument "New " and subject "Lamp" give "New Lamp".
            return State ? argument + value : value + argument;
        }
    }
}
