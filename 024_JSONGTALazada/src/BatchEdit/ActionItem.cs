/*
 * Holds one batch-edit step: a model, the index of the processor chosen on it, and the argument to
 * pass to that processor. An item is built in one of two ways: from a model whose processor was
 * just set up by the user, or from a stored argument string plus its type name. Process then
 * replays the step on each product through the model. IsEditing raises PropertyChanged so a bound
 * view can switch the item between display and edit states.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BatchEdit.Model;
using JSON.GTA.Lazada.BatchEdit.Processor;
using JSON.GTA.Lazada.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;

namespace JSON.GTA.Lazada.BatchEdit
{
    public class ActionItem : INotifyPropertyChanged
    {

        #region Model 中处理参数
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// The event uses an explicit add/remove over a backing delegate, and that delegate field
        /// is marked NonSerialized.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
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
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool _isEditing;
        public int count = 0;

        public string ProcessorTitle { get; private set; }
        public IModel Model { get; private set; }

        public int SelectedProcessorIndex { get; private set; }

        public string ArgumentName { get; private set; }

        /// <summary>
        /// 9999 is the starting sort value for an item whose order has not been set. Unlike
        /// IsEditing, setting Orderby raises no PropertyChanged.
        /// </summary>
        private int _orderby = 9999;

        public int Orderby
        {
            get             
            {
                return this._orderby;
            }
            set
            {
                if (this._orderby != value)
                {
                    this._orderby = value;
                }
            }
        }

        /// <summary>
        /// Kept dynamic because the argument may be a string, a number, a DateTime?, an array, or a
        /// ProcessorConvert instance, depending on the processor.
        /// </summary>
        public dynamic Argument { get; private set; }

        public string DisplayArgumnet { get; private set; }

        public bool IsEditing
        {
            get
            {
                return this._isEditing;
            }
            set
            {
                if (this._isEditing != value)
                {
                    this._isEditing = value;
                    this.OnPropertyChanged("IsEditing");
                }
            }
        }
        #endregion

        public IProcessor Processor { get; private set; }



        /// <summary>
        /// 执行批量修改
        /// </summary>
        /// <param name="product"></param>
        public void Process(LazadaProduct product)
        {
            // The processor is found by the index stored when the item was built, not by whatever
            // the model selects now. Each call passes the same Argument object.
            this.Model.Process(ref product, SelectedProcessorIndex, Argument);
        }

        /// <summary>
        /// Takes a snapshot of the model's current selection: index, processor, argument, display
        /// text and title. ArgumentName is the argument type's FullName, which the other
        /// constructor uses to rebuild the argument. When the argument is null, ArgumentName stays
        /// null.
        /// </summary>
        public ActionItem(IModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this.Model = model;
            this.SelectedProcessorIndex = model.SelectedProcessorIndex;
            this.Processor = model.GetSelectedProcessor();
            this.Argument = this.Processor.GetArgument();
            this.DisplayArgumnet = this.Processor.GetDisplayArgumnet();
            this.ProcessorTitle = this.Processor.Title;
            if (this.Argument != null)
            {
                this.ArgumentName = Processor.GetTypes().FullName;
            }
        }
        /// <summary>
        /// Rebuilds an item from serialized data: argument is JSON text and argumentName picks how
        /// to read it. Processor is not assigned here, so it stays null for items built this way.
        /// An unknown argumentName leaves Argument null. For example, "System.Int32" with "5" gives
        /// Argument = 5.
        /// </summary>
        public ActionItem(IModel model, string argument, string argumentName, int selectedProcessorIndex, string title, string displayArgumnet, OnlineShop currentShop, LazadaProductSimply[] Products)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this.Model = model;



            ProcessorConvert converter = null;
            // This also writes the index back into the shared model, so the model's selection
            // changes as a side effect of building the item.
            this.Model.SelectedProcessorIndex = this.SelectedProcessorIndex = selectedProcessorIndex;

            switch (argumentName)
            {
                case "System.String":
                    this.Argument = JsonConvert.DeserializeObject<string>(argument);
                    break;
                // "System.Int" is handled the same way as "System.Int32", which lets either
                // spelling load.
                case "System.Int":
                case "System.Int32":
                    this.Argument = JsonConvert.DeserializeObject<int>(argument);
                    break;
                case "System.Int64":
                    this.Argument = JsonConvert.DeserializeObject<long>(argument);
                    break;
                case "System.Double":
                    this.Argument = JsonConvert.DeserializeObject<double>(argument);
                    break;
                // Read as nullable, so a JSON null gives a null argument instead of an exception.
                case "System.DateTime":
                    this.Argument = JsonConvert.DeserializeObject<DateTime?>(argument);
                    break;
                case "System.Int64[]": this.Argument = JsonConvert.DeserializeObject<long[]>(argument); break;
                // Stored under the ArrayList type name, but the JSON is read as a string array.
                case "System.Collections.ArrayList":
                    this.Argument = JsonConvert.DeserializeObject<string[]>(argument);
                    break;
                // Type.FullName writes nested types with '+', so both the '+' and '.' spellings of
                // the nested Info name are accepted.
                case "JSON.GTA.BatchEditBase.TextProcessorByIgnoreCase.Info":
                case "JSON.GTA.BatchEditBase.TextProcessorByIgnoreCase+Info":
                    converter = new TextProcessorByIgnoreCase.Info();
                    break;
                case "JSON.GTA.BatchEditBase.FindAndReplaceTextProcessor+Info":
                case "JSON.GTA.BatchEditBase.FindAndReplaceTextProcessor.Info":
                // These two video-processor names also load into FindAndReplaceTextProcessor.Info.
                case "JSON.GTA.BatchEditBase.ReplaceAllTextVideoProcessor.Info":
                case "JSON.GTA.BatchEditBase.FindAndReplaceVideoTextProcessor.Info":
                    converter = new FindAndReplaceTextProcessor.Info();
                    break;

                case "JSON.GTA.BatchEditBase.NumberKeepDigitProcessor+Info":
                    this.Argument = JsonConvert.DeserializeObject<NumberKeepDigitProcessor.Info>(argument);
                    break;
                case "JSON.GTA.Lazada.BatchEdit.Processor.AddImageProcessor+Info":
                    converter = new AddImageProcessor.Info();
                    break;
                case "JSON.GTA.Lazada.BatchEdit.Processor.AddMainImageProcessor+Info":
                    converter = new AddMainImageProcessor.Info();
                    break;

                case "JSON.GTA.Lazada.BatchEdit.Processor.StatusArgument1":

                    converter = new StatusArgument1();
                    break;

                case "JSON.GTA.Lazada.BatchEdit.Processor.StatusArgument":
                    converter = new StatusArgument();
                    break;
                case "JSON.GTA.Lazada.BatchEdit.Processor.ProductAttributeArgument":
                    converter = new ProductAttributeArgument(currentShop);
                    break;

                // SkuInfo needs its Title before it can be created, so the JSON is parsed here
                // first. A missing Title key makes the indexer return null, and calling Value on
                // it then throws.
                case "JSON.GTA.Lazada.BatchEdit.Processor.SkuInfo":
                    var json = JObject.Parse(argument);
                    converter = new SkuInfo(currentShop, json["Title"].Value<string>());
                    break;
            }

            // Converter-backed types are created empty and then fill themselves from the same JSON
            // text.
            if (converter != null)
            {
                converter.DeserializeObject(argument);
                this.Argument = converter;
            }

            this.ArgumentName = argumentName;
            this.DisplayArgumnet = displayArgumnet;
            this.ProcessorTitle = title;
        }

    }
}
