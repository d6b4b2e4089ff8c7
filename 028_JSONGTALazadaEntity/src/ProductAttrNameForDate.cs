/*
 * Date-type attribute field that holds no value of its own: the indexer reports no column errors,
 * GetProperties always returns an empty array even when the field is required, and SetProperties
 * ignores the saved attributes.
 */
using System.Collections.Generic;

using System.ComponentModel;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 日期
    /// </summary>
    public class ProductAttrNameForDate : ProductAttrName, IDataErrorInfo
    {
        public ProductAttrNameForDate(string name, string label, bool isRequired) : base(name, label, isRequired)
        {

        }

        public override InputTypeEnum InputType
        {
            get { return InputTypeEnum.date; }
        }

        public string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        public override IEnumerable<LazadaAttribute> GetProperties()
        {
            // Overrides the base fallback, so a required date never yields the name-only entry.
            return new LazadaAttribute[] { };
        }

        public override void SetProperties(IEnumerable<LazadaAttribute> properties)
        {
        }
    }

}
