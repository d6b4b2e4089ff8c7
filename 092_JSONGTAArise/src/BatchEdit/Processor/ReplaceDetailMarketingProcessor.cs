/*
 * Rewrites the marketing module block in every detail of a product. Process walks the product's
 * Details and builds a MarketingModuleBLL instance for the shop given at construction. It passes
 * the product id, the detail's WebDetail and the argument's old and new modules to
 * ReplaceRemoveModule4, keeping Item2 of the result as the new WebDetail.
 * ReplaceArgumentMarketingModule holds that pair of modules plus a ProcessorType and raises change
 * notifications for binding.
 */
using System;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Arise.BatchEdit.Model;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class ReplaceDetailMarketingProcessor : ProcessorBase<AriseProduct, ReplaceArgumentMarketingModule>
    {
        private readonly OnlineShop _currentShop;
        public ReplaceDetailMarketingProcessor(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "替换指定产品营销模块"; }
        }
        public override string DataTemplateKey
        {
            get { return "ReplaceRelatedProductDetailModuleProcessor"; }
        }

        protected override ReplaceArgumentMarketingModule GetArgumentDefault()
        {
            return new ReplaceArgumentMarketingModule();
        }

        protected override AriseProduct Process(AriseProduct value, ReplaceArgumentMarketingModule argument)
        {
            // Products whose Details fail the IsEmptyAndGreaterThanZero check are returned
            // unchanged.
            if (value.Details.IsEmptyAndGreaterThanZero())
            {
                foreach (var detail in value.Details)
                {
                    var marketingModule = MarketingModuleBLL.CreateInstances(_currentShop);
                   // Only Item2 of the returned tuple is kept. It overwrites WebDetail on the
                   // detail object itself, so the product passed in is changed in place and then
                   // returned.
                   detail.WebDetail = marketingModule.ReplaceRemoveModule4(value.ProductId, detail.WebDetail, argument.OldMarketingModule, argument.MarketingModule, false).Item2;
                }
            }
            return value;
        }
    }

    /// <summary>
    /// Tells the processor which module to look for and which to put in its place. Setters compare
    /// by reference, so assigning a different object with the same content still raises
    /// PropertyChanged, while reassigning the same object does not.
    /// </summary>
    internal class ReplaceArgumentMarketingModule
    {
        private MarketingModuleNew _oldMarketingModule;

        public MarketingModuleNew OldMarketingModule
        {
            get { return _oldMarketingModule; }
            set
            {
                if (!ReferenceEquals(_oldMarketingModule, value))
                {
                    _oldMarketingModule = value;
                    OnPropertyChanged(nameof(OldMarketingModule));
                }
            }
        }

        private MarketingModuleNew _marketingModule;

        public MarketingModuleNew MarketingModule
        {
            get { return _marketingModule; }
            set
            {
                if (!ReferenceEquals(_marketingModule, value))
                {
                    _marketingModule = value;
                    OnPropertyChanged(nameof(MarketingModule));
                }
            }
        }
        private ProcessorType _processorType;

        public ProcessorType ProcessorType
        {
            get { return _processorType; }
            set
            {
                if (_processorType != value)
                {
                    _processorType = value;
                    OnPropertyChanged(nameof(ProcessorType));
                }
            }
        }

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

        /// <summary>
        /// Reads ModuleName from both modules, so both must be set before the argument is shown as
        /// text. The result reads "&lt;old&gt;替换为 &lt;new&gt;".
        /// </summary>
        public override string ToString()
        {
            return $"{OldMarketingModule.ModuleName}替换为 {MarketingModule.ModuleName}";
        }
    }
}
