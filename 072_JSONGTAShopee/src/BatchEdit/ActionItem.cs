/*
 * Holds one step of a batch edit: which processor of an edit model to run, the argument to run it
 * with, and display text for the step. One constructor snapshots the model's current processor
 * selection and argument. The other rebuilds a step from stored strings, using the saved argument
 * type name to choose how to deserialize the argument, so an ArgumentName written by the first
 * must match a case in the second. Process then applies the step to a product through the model.
 * Only IsEditing raises PropertyChanged.
 */
using System;
using JSON.GTA.Shopee.BatchEdit.Model;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.BatchEditBase;
using Newtonsoft.Json;
using static JSON.GTA.BatchEditBase.TextProcessorByIgnoreCase;
using static JSON.GTA.BatchEditBase.FindAndReplaceTextProcessor;
using static JSON.GTA.BatchEditBase.NumberKeepDigitProcessor;
using JSON.GTA.Shopee.BatchEdit.Processor;
using System.Windows;
using System.ComponentModel;
using JSON.GTA.Entity;

namespace JSON.GTA.Shopee.BatchEdit
{
    public class ActionItem:INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        /// <summary>
        /// Declaring the event with explicit accessors over this field lets NonSerialized apply
        /// directly to the delegate field, so formatters that honor the attribute skip the
        /// subscribers.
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
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Nothing is raised when no handler is subscribed.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// 处理器的名称
        /// </summary>
        public string ProcessorTitle { get; private set; }
        /// <summary>
        /// 当前编辑的模式
        /// </summary>
        public IModel Model { get; private set; }
        /// <summary>
        /// 产品表达式的序列
        /// </summary>
        private int _orderby = 9999; 
        /// <summary>
        /// 产品表达式的序列
        /// </summary>
        public int Orderby {
            get { return _orderby; }
            // The setter stores the value without raising PropertyChanged, so bindings are not
            // told of changes; new items start at 9999.
            set
            {
                if (_orderby != value)
                    _orderby = value;
                
            }
        }
        /// <summary>
        /// 选中的处理器的索引
        /// </summary>
        public int SelectedProcessorIndex { get; private set; }
        public int count;
        /// <summary>
        /// 处理器的参数
        /// </summary>
        public object Argument { get; private set; }
        /// <summary>
        /// 显示的参数
        /// </summary>
        public string DisplayArgumnet { get; private set; }
        /// <summary>
        /// 当前是否编辑中
        /// </summary>
        private bool _isEditing;
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so setting the same value
        /// twice notifies once.
        /// </summary>
        public bool IsEditing { get { return _isEditing; } set { if (_isEditing != value) { _isEditing = value; OnPropertyChanged("IsEditing"); } } }

        /// <summary>
        /// 当前选中的处理器
        /// </summary>
        public IProcessor Processor { get; private set; }
        /// <summary>
        /// 处理器的参数TYPE
        /// </summary>
        public string ArgumentName { get; private set; }
        /// <summary>
        /// 处理商品信息（注意：不会保存数据库）
        /// </summary>
        /// <param name="product">商品对象</param>
        public void Process(ShopeeProduct product)
        {
            // Casting the argument to dynamic makes overload resolution for Model.Process happen
            // at run time, using the argument's runtime type. The ref points at this method's own
            // parameter, so the caller sees changes made to the product object but not a
            // replacement of it.
            this.Model.Process(ref product, SelectedProcessorIndex, (dynamic)this.Argument);
        }


        /// <summary>
        /// Captures the model's current selection: its index, the selected processor, that
        /// processor's argument and display text, and the title. The processor must not be null,
        /// since its members are read without a check.
        /// </summary>
        public ActionItem(IModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            this.Model = model;
            this.SelectedProcessorIndex = model.SelectedProcessorIndex;
            this.Processor =model.GetSelectedProcessor();
            this.Argument = this.Processor.GetArgument();
            this.DisplayArgumnet = this.Processor.GetDisplayArgumnet();
            this.ProcessorTitle = Processor.Title;
            // ArgumentName is filled only for a non-null argument, taking the full name of the
            // processor's reported type; the restoring constructor switches on that string, and a
            // nested Info type's full name uses '+', as in TextProcessorByIgnoreCase+Info.
            if ((dynamic)Argument != null)
            {
                this.ArgumentName = Processor.GetTypes().FullName;
            }
        }

        /// <summary>
        /// Rebuilds a step from saved strings. The argument is JSON except for
        /// ProductConditionType, and currentShop and Products are passed only to the processor
        /// types that take them. Unlike the other constructor, this one does not set Processor.
        /// </summary>
        public ActionItem(IModel model, string argument, string argumentName, int selectedProcessorIndex, string title, string displayArgumnet,OnlineShop currentShop,ShopeeProductSimply[] Products)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            this.Model = model;
            ProcessorConvert processor = null;
            // Writing the index back mutates the shared model, so after several items are restored
            // the model's selection is that of the last one.
            model.SelectedProcessorIndex = SelectedProcessorIndex = selectedProcessorIndex;
            switch (argumentName)
            {
                // Plain types are read directly with Json.NET; for example, argument "[1,2]" with
                // name System.Int64[] gives a long array {1, 2}.
                case "System.String":
                    this.Argument = JsonConvert.DeserializeObject<string>(argument);
                    break;
                case "System.Int32":
                case "System.Int":
                    this.Argument = JsonConvert.DeserializeObject<int>(argument);
                    break;
                case "System.Int64":
                    this.Argument = JsonConvert.DeserializeObject<long>(argument);
                    break;
                case "System.Double":
                    this.Argument = JsonConvert.DeserializeObject<double>(argument);
                    break;
                case "System.Int64[]":
                    this.Argument = JsonConvert.DeserializeObject<long[]>(argument);
                    break;
                //为了兼容以前的历史记录。
                case "JSON.GTA.BatchEditBase.TextProcessorByIgnoreCase.Info":
                // Several names are matched in both the '.' and the '+' spelling; '+' is how .NET
                // writes a nested type's full name.
                case "JSON.GTA.BatchEditBase.TextProcessorByIgnoreCase+Info":
                    processor = new TextProcessorByIgnoreCase.Info();
                    break;
                case "JSON.GTA.BatchEditBase.FindAndReplaceTextProcessor+Info":
                case "JSON.GTA.BatchEditBase.FindAndReplaceTextProcessor.Info":
                case "JSON.GTA.BatchEditBase.ReplaceAllTextVideoProcessor.Info":
                case "JSON.GTA.BatchEditBase.FindAndReplaceVideoTextProcessor.Info":
                    processor = new FindAndReplaceTextProcessor.Info();
                    break;
                case "JSON.GTA.BatchEditBase.NumberKeepDigitProcessor+Info":
                    this.Argument = JsonConvert.DeserializeObject<NumberKeepDigitProcessor.Info>(argument);
                    break;
                case "JSON.GTA.Shopee.BatchEdit.Processor.AddImageProcessor+Info":
                    processor = new AddImageProcessor.Info();
                    break;
                case "JSON.GTA.Shopee.BatchEdit.Processor.SettingPositionImagesProcessor+Info":
                    processor = new SettingPositionImagesProcessor.Info();
                    break;
                case "JSON.GTA.Shopee.Entity.ProductConditionType":
                    // This value is not JSON: the raw string is parsed as an integer and cast, so
                    // "1" becomes (ProductConditionType)1.
                    this.Argument = (ProductConditionType)Convert.ToInt32(argument);
                    break;
                case "JSON.GTA.Shopee.BatchEdit.Processor.ProductLogisticssArgument":
                    // The logistics argument starts with an empty logistics array before its saved
                    // state is applied below.
                    processor = new ProductLogisticssArgument(new ShopeeLogistics[] { });
                    break;
                case "JSON.GTA.Shopee.BatchEdit.Processor.ProductBrandArgument":
                    processor = new ProductBrandArgument(currentShop);
                    break;
                case "JSON.GTA.Shopee.BatchEdit.Processor.ProductAttributeArgument":
                    processor = new ProductAttributeArgument(currentShop);
                    break;
                case "JSON.GTA.Shopee.BatchEdit.Processor.EmptySpecificationsArgument":
                    processor = new EmptySpecificationsArgument(currentShop);
                    break;
                case "JSON.GTA.Shopee.BatchEdit.Processor.IncreaseSpecificationsArgument":
                    processor = new IncreaseSpecificationsArgument(currentShop);
                    break;
                case "JSON.GTA.Shopee.BatchEdit.Processor.ProductVideo":
                    processor = new ProductVideo(currentShop);
                    break;
                case "JSON.GTA.Shopee.BatchEdit.Processor.FindProductVideo":
                    processor = new FindProductVideo(currentShop, Products);
                    break;
            }

            // Types that need more than Json.NET are constructed first and then filled from the
            // saved string. A name that matches no case leaves Argument null.
            if (processor != null)
            {
                processor.DeserializeObject(argument);
                this.Argument = processor;
            }
            this.ArgumentName = argumentName;
            this.DisplayArgumnet = displayArgumnet;
            this.ProcessorTitle = title;
        }
    }
}
