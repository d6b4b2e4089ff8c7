/*
 * Sets the customs HS code on products of one category. VerifyArgument requires a category id
 * above zero and a chosen code. Process then assigns the argument's code only to products whose
 * CategoryId matches and returns every other product unchanged. ProductHsCodeArgument holds the
 * category and the code with change notification and validation for binding.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using System;
using System.ComponentModel;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class UpdateProductHsCodeProcessor : ProcessorBase<AriseProduct, ProductHsCodeArgument>
    {
        public override string Title
        {
            get { return "修改"; }
        }

        public override string DataTemplateKey
        {
            get { return "UpdateProductHsCodeProcessor"; }
        }

        protected override ProductHsCodeArgument GetArgumentDefault()
        {
            return new ProductHsCodeArgument();
        }

        protected override string VerifyArgument(ProductHsCodeArgument argument)
        {
            // The category is checked first, so with neither value set only the category message
            // is shown.
            if (argument.CategoryId <= 0)
                return "请选择需要修改的类目";
            return argument.HsCode != null ? string.Empty : "请选择海关编码";

        }

        protected override AriseProduct Process(AriseProduct value, ProductHsCodeArgument argument)
        {
            // Every matching product gets the same ProductHsCodeInfo object, not a copy.
            if (value.CategoryId == argument.CategoryId)
            {
                value.HsCode = argument.HsCode;
            }

            return value;
        }
    }
    
    internal class ProductHsCodeArgument : INotifyPropertyChanged, IDataErrorInfo
    {
        #region 属性变更通知

        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 属性改变时触发
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }

        /// <summary>
        /// 属性改变时触发
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Zero, the default, means no category is chosen and fails both checks.
        /// </summary>
        private long _categoryId;
        public long CategoryId
        {
            get { return _categoryId; }
            set
            {
                if (_categoryId != value)
                {
                    _categoryId = value;
                    OnPropertyChanged(nameof(CategoryId));
                }
            }
        }

        private ProductHsCodeInfo _hsCode;

        public ProductHsCodeInfo HsCode
        {
            get { return _hsCode; }
            set
            {
                // Compared by reference, so picking an equal but separate code object still
                // notifies.
                if (!ReferenceEquals(_hsCode, value))
                {
                    _hsCode = value;
                    OnPropertyChanged(nameof(HsCode));
                }
            }
        }

        /// <summary>
        /// With no code chosen the text is just the prefix, since HsCode?.Text adds nothing for
        /// null.
        /// </summary>
        public override string ToString()
        {
            var r = "海关编码修改成";
            r += HsCode?.Text;
            return r;
        }

        /// <summary>
        /// The binding-time check covers only CategoryId; a missing code is caught by
        /// VerifyArgument instead.
        /// </summary>
        public string Error
        {
            get { return this[nameof(CategoryId)]; }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(CategoryId) && CategoryId <= 0)
                    return "请选择需要修改的类目";

                return string.Empty;
            }
        }
    }
}
