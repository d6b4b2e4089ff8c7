/*
 * Holds the argument for the marketing-module processor: the chosen module and whether it is added
 * before, added after or removed. Each setter raises PropertyChanged only when the value actually
 * changes. ToString builds the display text from the type's display name and the module name.
 */
namespace JSON.GTA.Arise.BatchEdit.Processor
{
    using JSON.GTA.API.Contract;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    class ArgumentMarketingModule
    {
        /// <summary>
        /// The handler field is excluded from serialization, so subscribers are not written out
        /// with the argument.
        /// </summary>
        [field:NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private JSON.GTA.API.Contract.MarketingModuleNew _marketingModule;

        public JSON.GTA.API.Contract.MarketingModuleNew MarketingModule {
            get { return _marketingModule; }
            set
            {
                // Assigning the same module again raises no notification.
                if (_marketingModule != value)
                {
                    _marketingModule = value;
                    OnPropertyChanged("MarketingModule");
                }
            }
        }

        private ProcessorType _processorType;

        public ProcessorType ProcessorType {
            get { return _processorType; }
            set
            {
                if (_processorType != value)
                {
                    _processorType = value;
                    OnPropertyChanged("ProcessorType");
                }
            }
        }

        public override string ToString()
        {
            // All three branches use the module name, which is empty while no module is selected.
            string moduleName = this.MarketingModule == null ? string.Empty : this.MarketingModule.ModuleName;
            // Front and Behind read "添加" before the module name, Remove reads "指定", and any other
            // type shows the display name directly followed by the module name.
            switch (this.ProcessorType)
            {
                case ProcessorType.Front: 
                case ProcessorType.Behind:
                    return DisplayHelper.GetDisplayName(this.ProcessorType) + "添加 " + moduleName;
                case ProcessorType.Remove:
                    return DisplayHelper.GetDisplayName(this.ProcessorType) + "指定 " + moduleName;
                default:
                    return DisplayHelper.GetDisplayName(this.ProcessorType) + moduleName;
            }
        }
    }

}
