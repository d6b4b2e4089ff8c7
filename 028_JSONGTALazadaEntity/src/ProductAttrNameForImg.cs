/*
 * Image-type attribute field with no stored value: the indexer never reports an error,
 * GetProperties returns an empty array whatever IsRequired is, and SetProperties discards whatever
 * attributes it is given.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 图片
    /// </summary>
    public class ProductAttrNameForImg : ProductAttrName, IDataErrorInfo
    {
        public ProductAttrNameForImg(string name, string label, bool isRequired) : base(name, label, isRequired)
        {

        }

        public override InputTypeEnum InputType
        {
            get { return InputTypeEnum.img; }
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
            // Because the base fallback is bypassed, a required image field contributes no entry
            // at all.
            return new LazadaAttribute[] { };
        }

        public override void SetProperties(IEnumerable<LazadaAttribute> properties)
        {
        }
    }

}
