/*
 * Captures one batch-edit operation as a record and replays it on products. The first constructor
 * snapshots a model's current selection: processor index, argument, display text, title and the
 * argument's full type name. The second constructor rebuilds the same record from stored strings.
 * It turns the JSON argument back into a typed object by switching on that type name, and it also
 * writes the index back into the model. Process then passes each product, the stored index and the
 * argument to the model. An item built by either constructor therefore edits products the same
 * way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;

using JSON.GTA.Choice.BatchEdit.Model;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Ali.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit
{
    public class ActionItem : INotifyPropertyChanged
    {
        /// <summary>
        /// The property changed
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }

            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Called when a property changes.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            

            // The handler is null while nobody is subscribed, so raising the event without this
            // check would throw a NullReferenceException.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }
        public string ProcessorTitle { get; private set; }
        public IModel Model { get; private set; }
        public int SelectedProcessorIndex { get; private set; }
        public string ArgumentName { get; private set; }
        public int count;

        /// <summary>
        /// Starts at 9999. The setter below stores a new value without raising PropertyChanged, so
        /// bound views are not told when the order changes.
        /// </summary>
        private int _orderby=9999;
        public int Orderby
        {
            get { return _orderby; }
            set
            {
                if (_orderby != value)
                {
                    _orderby = value;
                }
            }
        }
        /// <summary>
        /// Typed argument passed to the model on every Process call. It is dynamic because its
        /// runtime type varies with the processor, from a plain number or string to a converter
        /// object.
        /// </summary>
        public dynamic Argument { get; private set; }
        /// <summary>
        /// Snapshot of the model's current selection. ArgumentName is filled only when the
        /// processor returns a non-null argument, and then holds the FullName of
        /// Processor.GetTypes(). Nested types show a '+' in Type.FullName, a spelling the second
        /// constructor's switch also accepts.
        /// </summary>
        public ActionItem(IModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            Model = model;
            SelectedProcessorIndex = model.SelectedProcessorIndex;
            Processor = model.GetSelectedProcessor();
            Argument = Processor.GetArgument();
            DisplayArgumnet = Processor.GetDisplayArgumnet();
            ProcessorTitle = Processor.Title;
            if (Argument != null)
            {
                ArgumentName = Processor.GetTypes().FullName;
            }
        }
        /// <summary>
        /// Rebuilds an item from stored text: argument is JSON, argumentName picks how to read it,
        /// and displayArgumnet and title are copied as they are. currentShop goes only to
        /// converters that take a shop, attributeValue2s is searched only in the attribute-value
        /// case, and Products is not read here. Processor is left unset, and Process does not need
        /// it.
        /// </summary>
        public ActionItem(IModel model, string argument, string argumentName, int selectedProcessorIndex,string title,string displayArgumnet,OnlineShop currentShop, List<AliProductAttributeValue2> attributeValue2s, ChoiceProductSimply[] Products)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            Model = model;
            ProcessorConvert processorConvert = null;
            // Writes the index into the shared model as well as into this item, so building the
            // item changes the model's own selection as a side effect.
            model.SelectedProcessorIndex = SelectedProcessorIndex = selectedProcessorIndex;
            // For a BrandModels model the stored name is ignored and the argument is always looked
            // up in the attribute-value list. ArgumentName is then saved with this forced name.
            if (model is BrandModels)
            {
                argumentName = "JSON.GTA.Ali.Entity.AliProductAttributeValue2";
            }
            // There are three kinds of case. Plain values and some entities are read directly with
            // JsonConvert. Converter types are created empty here and filled after the switch. The
            // attribute-value case is resolved from a list. A name that matches no case leaves
            // Argument null.
            switch (argumentName)
            {
                case "System.String":
                    Argument = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(argument);
                    break;
                case "System.Int":
                case "System.Int32":
                    Argument = Newtonsoft.Json.JsonConvert.DeserializeObject<Int32>(argument);
                    break;
                case "System.Int64":
                    Argument = Newtonsoft.Json.JsonConvert.DeserializeObject<Int64>(argument);
                    break;
                case "System.Double":
                    Argument = Newtonsoft.Json.JsonConvert.DeserializeObject<Double>(argument);
                    break;
                case "System.DateTime":
                    // Read as nullable so that a JSON null gives a null argument instead of a
                    // conversion error.
                    Argument = Newtonsoft.Json.JsonConvert.DeserializeObject<DateTime?>(argument);
                    break;
                case "System.Int64[]":
                    Argument = Newtonsoft.Json.JsonConvert.DeserializeObject<Int64[]>(argument);
                    break;
                case "System.Collections.ArrayList":    //处理商品流水号和排序中需修改为数组类型
                    // An ArrayList argument comes back as a string array, not as an ArrayList.
                    Argument = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(argument);
                    break;
                case "JSON.GTA.BatchEditBase.TextProcessorByIgnoreCase.Info":
                case "JSON.GTA.BatchEditBase.TextProcessorByIgnoreCase+Info":
                    processorConvert = new JSON.GTA.BatchEditBase.TextProcessorByIgnoreCase.Info();
                    break;
                case "JSON.GTA.BatchEditBase.FindAndReplaceTextProcessor+Info":
                case "JSON.GTA.BatchEditBase.FindAndReplaceTextProcessor.Info":
                case "JSON.GTA.BatchEditBase.ReplaceAllTextVideoProcessor.Info":
                case "JSON.GTA.BatchEditBase.FindAndReplaceVideoTextProcessor.Info":
                    processorConvert = new JSON.GTA.BatchEditBase.FindAndReplaceTextProcessor.Info();
                    break;
                case "JSON.GTA.BatchEditBase.NumberKeepDigitProcessor+Info":
                    Argument = Newtonsoft.Json.JsonConvert.DeserializeObject<JSON.GTA.BatchEditBase.NumberKeepDigitProcessor.Info>(argument);
                    break;
                case "JSON.GTA.Ali.Entity.AliProductAttributeValue2":
                    // Picks the first value whose Names text equals the display text or whose Id
                    // equals the argument converted by ToInt64. For example, display "Red" or
                    // argument "42" matches an item named Red or one with Id 42. No match leaves
                    // Argument null, and a null list makes FirstOrDefault throw.
                    Argument = attributeValue2s.FirstOrDefault(o => o.Names.ToString() == displayArgumnet || o.Id == argument.ToInt64());
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.Info":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.Info();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.ProductSkuPropertyCustomAttributeArgument":
                    // This converter and the other shop-taking ones receive currentShop at
                    // construction, before DeserializeObject runs on them.
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.ProductSkuPropertyCustomAttributeArgument(currentShop);
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.SettingPositionImagesProcessor.Info":
                case "JSON.GTA.Choice.BatchEdit.Processor.SettingPositionImagesProcessor+Info":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.SettingPositionImagesProcessor.Info();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.AddImageProcessor.Info":
                case "JSON.GTA.Choice.BatchEdit.Processor.AddImageProcessor+Info":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.AddImageProcessor.Info();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.RemoveCustomPropertiesProcessor.ArgumentInfo":
                case "JSON.GTA.Choice.BatchEdit.Processor.RemoveCustomPropertiesProcessor+ArgumentInfo":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.RemoveCustomPropertiesProcessor.ArgumentInfo();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.EmptyProductAttributeArgument":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.EmptyProductAttributeArgument(currentShop);
                    break;
                case "JSON.GTA.Choice.BatchEdit.Model.SizeChart.Info":
                case "JSON.GTA.Choice.BatchEdit.Model.SizeChart+Info":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Model.SizeChart.Info();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Model.ReplaceMsrEuProcessor.Info":
                case "JSON.GTA.Choice.BatchEdit.Model.ReplaceMsrEuProcessor+Info":
                    processorConvert=new JSON.GTA.Choice.BatchEdit.Processor.ReplaceMsrEuProcessor.Info();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Model.AlterMsrEuProcessor.Info":
                case "JSON.GTA.Choice.BatchEdit.Model.AlterMsrEuProcessor+Info":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.AlterMsrEuProcessor.Info();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.ProductAttributeArgument":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.ProductAttributeArgument(currentShop);
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.AlterCustomPropertiesProcessor.Info":
                case "JSON.GTA.Choice.BatchEdit.Processor.AlterCustomPropertiesProcessor+Info":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.AlterCustomPropertiesProcessor.Info();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.AddCustomPropertiesProcessor.Info":
                case "JSON.GTA.Choice.BatchEdit.Processor.AddCustomPropertiesProcessor+Info":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.AddCustomPropertiesProcessor.Info();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.ReplaceImageInDetailImageInDetailProcessor":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.ReplaceImageInDetailImageInDetailProcessor();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.DetailImageInfoImageInDetailProcessor":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.DetailImageInfoImageInDetailProcessor();
                    break;
                case "JSON.GTA.Ali.BatchEdit.Processor.ImageInDetailProcessor":
                    processorConvert = new ImageInDetailProcessor();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.EmptyDetailInfo":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.EmptyDetailInfo();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.ImageHttpsInDetailDetailProcessor":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.ImageHttpsInDetailDetailProcessor();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Model.BooleanItem":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Model.BooleanItem();
                    break;
                case "JSON.GTA.Ali.Entity.AliUnit":
                    processorConvert = new JSON.GTA.Ali.Entity.AliUnit();
                    break;
                case "JSON.GTA.Choice.BatchEdit.Processor.ProductSkuPropertyAttributeArgument":
                    processorConvert = new JSON.GTA.Choice.BatchEdit.Processor.ProductSkuPropertyAttributeArgument(currentShop);
                    break;
                case "JSON.GTA.Ali.Entity.AliProductCategory":
                    Argument = Newtonsoft.Json.JsonConvert.DeserializeObject<AliProductCategory>(argument);
                    break;
               
                case "JSON.GTA.Choice.Entity.ProductStockType":
                    Argument = Newtonsoft.Json.JsonConvert.DeserializeObject<ProductStockType>(argument);
                    break;
                case "JSON.GTA.Choice.Entity.SpecialProductType[]":
                    Argument = Newtonsoft.Json.JsonConvert.DeserializeObject<SpecialProductType[]>(argument);
                    break;
                
            }
            // Converter objects read the JSON themselves and then become the argument, so Argument
            // holds the converter instance rather than a separate value.
            if (processorConvert != null)
            {
                processorConvert.DeserializeObject(argument);
                 Argument = processorConvert;
            }
            ArgumentName = argumentName;
            DisplayArgumnet = displayArgumnet;
            ProcessorTitle = title;
        }
        public string DisplayArgumnet { get;private set; }
        //修改产品/店铺是具体可编辑还是展示信息 不操作
        private bool _isEditing;
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so setting the same value
        /// again does not notify bound views.
        /// </summary>
        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                if (_isEditing != value)
                {
                    _isEditing = value;
                    OnPropertyChanged("IsEditing");
                }
            }
        }
        public IProcessor Processor { get; private set; }
        //修改产品
        public void Process(ChoiceProductInfo product)
        {
            
            // Hands all editing to the model by processor index. Because product is this method's
            // own parameter, passing it by ref lets the model replace it only locally. A
            // replacement object would not reach the caller, which sees only the changes made
            // inside the existing instance.
            Model.Process(ref product, SelectedProcessorIndex, Argument);
        }


    }
}
