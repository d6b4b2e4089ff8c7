using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A SKU attribute (color, size...), chosen from its values, with its custom name and picture switches.
    /// </summary>
    public class AliProductAttribute2ForSku : AliProductAttribute2WithChildren
    {
        public AliProductAttribute2ForSku(long id, AliNames2 names, AliProductAttributeShowTypes showType, string inputType, bool keyAttribute, bool required, bool visible, List<AliProductAttributeValue2> values, int specialIdentify, bool customName, bool customPic, string skuStyleValue)
            : base(id, names, showType, inputType, keyAttribute, required, visible, values)
        {
            SpecialIdentify = specialIdentify;
            CustomName = customName;
            CustomPic = customPic;
            SkuStyleValue = skuStyleValue;
        }

        public int SpecialIdentify { get; }

        public bool CustomName { get; }

        public bool CustomPic { get; }

        /// <summary>
        /// color or size.
        /// </summary>
        public string SkuStyleValue { get; }

        /// <summary>
        /// The platform's spec of the attribute, its order among the SKU attributes (SpecialIdentify).
        /// </summary>
        public int Spec => SpecialIdentify;

        public bool CustomizedName => CustomName;

        public bool CustomizedPic => CustomPic;

        /// <summary>
        /// The chosen values; the SKU editor sets them as a whole (null: none).
        /// </summary>
        public new IEnumerable<AliProductAttributeValue2> SelectedItems
        {
            get { return base.SelectedItems; }
            set { ReplaceSelection(value); }
        }
    }
}
