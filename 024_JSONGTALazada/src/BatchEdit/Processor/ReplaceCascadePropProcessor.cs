/*
 * Replaces a product's cascade data with the data held by a chosen template. The argument is an
 * Info object that carries that template. VerifyArgument and the Info indexer report the same
 * message when no template is chosen, and in that case Process leaves the product unchanged. When
 * a template is chosen, Process sets CascadeDatas from the template's TemContext and returns the
 * same product object.
 */
using System;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BatchEdit.Model;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.BatchEdit;

namespace JSON.GTA.Lazada.BatchEdit.Processor
{
    class ReplaceCascadePropProcessor : ProcessorBase<LazadaProduct, ReplaceCascadePropProcessor.Info>
    {
        public override string Title
        {
            get { return "替换"; }
        }

        public override string DataTemplateKey
        {
            get { return "ReplaceCascadePropProcessor"; }
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        protected override string VerifyArgument(Info value)
        {
            if (value.CarcasCadeTemplate == null)
            {
                return "请选择需要修改的车型库模板";
            }

            // An empty string marks the argument as valid.
            return "";
        }

        protected override LazadaProduct Process(LazadaProduct value, Info argument)
        {
            if (argument.CarcasCadeTemplate != null)
            {
                // TemContext is read without a null check, so a chosen template must carry a
                // context.
                value.CascadeDatas = argument.CarcasCadeTemplate.TemContext.CarcasCadeDatas.ToReadOnlyCollection();
            }

            return value;
        }
        public class Info : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
        {

            /// <summary>
            /// The backing delegate is marked NonSerialized, so subscribers are left out if Info is
            /// serialized. The explicit add and remove accessors both go through this field.
            /// </summary>
            [NonSerialized]
            System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }

            public BLL.CarcasCadeTemplate CarcasCadeTemplate { get; set; }

            public string Error
            {
                get { return this.GetError(); }
            }

            public string this[string columnName]
            {
                get
                {
                    if (columnName == "CarcasCadeTemplate" && this.CarcasCadeTemplate == null)
                    {
                        return "请选择需要修改的车型库模板";
                    }

                    return string.Empty;
                }
            }

            public override string ToString()
            {
                // With no template, the null-conditional operator yields null and the text ends
                // after the prefix.
                return "替换为" + this.CarcasCadeTemplate?.TemplateName;
            }
        }
    }
}
