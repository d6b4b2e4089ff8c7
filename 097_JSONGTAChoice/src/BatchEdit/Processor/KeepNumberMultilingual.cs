/*
 * Keeps only the first or the last N characters of each product subject, with N parsed from the
 * string argument. ReserveWayHandle picks the direction and also the title. Process hands the
 * subject-list/locale pair to a base-class ConvertString overload, which applies the string
 * version here.
 */
#region

using System.Collections.Generic;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;

#endregion

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    internal class KeepNumberMultilingual:SubjectMultilingual<string>
    {
        public KeepNumberMultilingual(ReserveWay reserveWay)
        {
            ReserveWayHandle = reserveWay;
        }

        public ReserveWay ReserveWayHandle { get; set; }
        #region Overrides of ProcessorDefinition

        public override string DataTemplateKey
        {
            get { return "KeepNumberProcessor"; }
        }

        public override string Title
        {
            get
            {
                return ReserveWayHandle == ReserveWay.Before ? "保留前几位" : "保留后几位";
            }
        }

        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        public enum ReserveWay:byte
        {
            Before,
            Later
        }
        protected override string ConvertString(string value, string argument)
        {
            var number = 0;
            // An argument that cannot be parsed leaves number at 0. In Before mode this cuts any
            // non-blank value to "". In Later mode, Substring(Length - 0) returns "".
            int.TryParse(argument, out number);
            if (ReserveWayHandle == ReserveWay.Before)
            {
                // "ABCDEF" with argument "3" gives "ABC". Null or whitespace values, and values no
                // longer than N, are returned unchanged.
                if (!string.IsNullOrWhiteSpace(value) && value.Length > number)
                    return value.Substring(0, number);
                return value;
            }
            else if (ReserveWayHandle == ReserveWay.Later)
            {
                // "ABCDEF" with argument "2" gives "EF". When N exceeds the length, the check
                // fails and the whole value is kept.
                if (!string.IsNullOrWhiteSpace(value) && value.Length - number >= 0)
                    return value.Substring(value.Length - number);
                return value;
            }
            else
            {
                return value;
            }
            
        }
        #endregion

        #region Overrides of SubjectProcessor<KeyValuePair<List<ChoiceProductSubject>,Locale>,string>

        protected override KeyValuePair<List<ChoiceProductSubject>, Locale> Process(KeyValuePair<List<ChoiceProductSubject>, Locale> value, string argument)
        {
            #region 0

            return ConvertString(value, argument);

            #endregion
        }

        #endregion
    }
}
