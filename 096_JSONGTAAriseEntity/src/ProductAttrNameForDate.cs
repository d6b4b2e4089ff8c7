 /*
  * A date-type product attribute whose InputType reports date. It always returns an empty property
  * list, ignores anything passed to SetProperties and reports no errors from its indexer or
  * GetErrors. As a result, it adds nothing to the exchanged attribute data even when required.
  */
 using JSON.GTA.Entity;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Arise.Entity
{
    public class ProductAttrNameForDate : ProductAttrName,IDataErrorInfo
    {
        public override ProductAttr Clone()
        {
            // The copy shares the same Children collection and repeats the name, id, required flag
            // and the picture, brand and sale flags. CaptureMappingInfo and event subscribers are
            // not carried over.
            return new ProductAttrNameForDate(this.Name, this.Id, this.IsRequired)
            {
                Children = this.Children,
                CustomizedPic = this.CustomizedPic,
                IsBrandProperty = this.IsBrandProperty,
                IsSaleProp = this.IsSaleProp
            };
        }
        /// <summary>
        /// 输入类型
        /// </summary>
        public override InputTypeEnum InputType
        {
            get { return InputTypeEnum.date; }
        }
        /// <summary>
        /// 初始化实例
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isRequired"></param>
        public ProductAttrNameForDate(string name,long id,bool isRequired) : base(name, id, isRequired) { }

        #region IDataErrorInfo 成员

        public string this[string columnName]
        {
            get { return string.Empty; }
        }

        public string Error
        {
            get
            {
                return this.GetError();
            }
        }
        #endregion

        public override IEnumerable<AriseProductProperty> GetProperties()
        {
            // This replaces the base behaviour that emits a bare name entry for required
            // attributes, so a required date attribute also yields an empty array.
            return new AriseProductProperty[0];
        }
        public override void SetProperties(IEnumerable<AriseProductProperty> properties)
        {
        }

        protected override string[] GetErrors()
        {
            return new string[0];
        }
    }
}
