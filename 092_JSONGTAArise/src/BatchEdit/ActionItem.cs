/*
 * Holds one batch-edit step: a model, the index of the processor chosen in it, the argument to
 * pass, and display text for a list. The first constructor takes all of this from the model's
 * current selection. The second restores a step from saved strings by deserializing the argument
 * according to its type name. Process applies the step to a product by calling back into Model
 * with the stored index and argument, so the two constructors must leave these consistent.
 */
using JSON.GTA.Arise.BatchEdit.Model;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JSON.GTA.Arise.BatchEdit
{
    /// <summary>
    /// 批量修改项
    /// </summary>
    public class ActionItem : INotifyPropertyChanged
    {
        /// <summary>
        /// 根据模型实例化批量修改项
        /// </summary>
        /// <param name="model">批量修改模型</param>
        public ActionItem(IModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            Model = model;
            // The index is read before GetSelectedProcessor so that both come from the same
            // selection. Argument, display text and title are then taken once from that processor.
            SelectedProcessorIndex = model.SelectedProcessorIndex;
            Processor = model.GetSelectedProcessor();

            Argument = Processor.GetArgument();

            DisplayArgumnet = Processor.GetDisplayArgumnet();

            ProcessorTitle = Processor.Title;
            // ArgumentName is left null when there is no argument. Otherwise it holds the
            // processor type's FullName, which is the kind of name the restoring constructor
            // switches on.
            if (Argument != null)
                ArgumentName = this.Processor.GetTypes().FullName;
        }
        /// <summary>
        /// 直接实例化批量修改项
        /// </summary>
        /// <param name="model">批量修改模型</param>
        /// <param name="argument">参数对象</param>
        /// <param name="argumentName">参数类型名称</param>
        /// <param name="selectedProcessorIndex">处理器索引</param>
        /// <param name="title">即时修改项显示标题</param>
        /// <param name="displayArgumnet">即时修改项显示的参数值</param>
        public ActionItem(IModel model, string argument, string argumentName, int selectedProcessorIndex, string title, string displayArgumnet, OnlineShop currentShop, AriseProductSimply[] Products)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            Model = model;
            ProcessorConvert processor = null;
            // Also writes the index back into the model, so the model's selection matches the
            // restored step.
            model.SelectedProcessorIndex = SelectedProcessorIndex = selectedProcessorIndex;

            // Restores a serialized argument by its type name. Both '.' and '+' nested-type
            // spellings are accepted for some Info classes. An unknown name leaves Argument
            // null.
            switch (argumentName)
            {
                case "System.String":
                    // Each primitive case parses JSON text. For example, argument "\"abc\"" with
                    // name "System.String" yields the string abc.
                    Argument = JsonConvert.DeserializeObject<string>(argument);
                    break;
                case "System.Int":
                case "System.Int32":
                    Argument = JsonConvert.DeserializeObject<int>(argument);
                    break;
                case "System.Int64":
                    Argument = JsonConvert.DeserializeObject<long>(argument);
                    break;
                case "System.Double":
                    Argument = JsonConvert.DeserializeObject<double>(argument);
                    break;
                case "System.DateTime":
                    // Parsed as a nullable DateTime, so a JSON null gives a null argument rather
                    // than a failure.
                    Argument = JsonConvert.DeserializeObject<DateTime?>(argument);
                    break;
                case "System.Int64[]":
                    Argument = JsonConvert.DeserializeObject<long[]>(argument);
                    break;
                case "System.Collections.ArrayList":
                    // A list saved under the ArrayList name comes back as a string array, so its
                    // elements are strings.
                    Argument = JsonConvert.DeserializeObject<string[]>(argument);
                    break;
                case "JSON.GTA.BatchEditBase.TextProcessorByIgnoreCase.Info":
                case "JSON.GTA.BatchEditBase.TextProcessorByIgnoreCase+Info":
                    // Info types are only created here. They parse their own text in the shared
                    // step below the switch.
                    processor = new TextProcessorByIgnoreCase.Info();
                    break;
                case "JSON.GTA.BatchEditBase.FindAndReplaceTextProcessor+Info":
                case "JSON.GTA.BatchEditBase.FindAndReplaceTextProcessor.Info":
                case "JSON.GTA.BatchEditBase.ReplaceAllTextVideoProcessor.Info":
                case "JSON.GTA.BatchEditBase.FindAndReplaceVideoTextProcessor.Info":
                    // Four names, including two video variants, all restore as
                    // FindAndReplaceTextProcessor.Info.
                    processor = new FindAndReplaceTextProcessor.Info();
                    break;
                case "JSON.GTA.BatchEditBase.NumberKeepDigitProcessor+Info":
                    // Only the '+' spelling is matched for this type, and Json.NET deserializes it
                    // directly.
                    Argument = JsonConvert.DeserializeObject<NumberKeepDigitProcessor.Info>(argument);
                    break;
                default:
                    break;
            }
            //新的批量修改处理
            if (processor != null)
            {
                // Runs after the switch for every Info case. The parsed processor object becomes
                // the argument.
                processor.DeserializeObject(argument);
                Argument = processor;
            }


            ArgumentName = argumentName;
            DisplayArgumnet = displayArgumnet;
            ProcessorTitle = title;
        }

        /// <summary>
        /// 批量修改处理器标题
        /// </summary>
        public string ProcessorTitle { get; private set; }
        /// <summary>
        /// 批量修改模型
        /// </summary>
        public IModel Model { get; private set; }
        /// <summary>
        /// 处理器索引
        /// </summary>
        public int SelectedProcessorIndex { get; private set; }
        /// <summary>
        /// 参数类型名称
        /// </summary>
        public string ArgumentName { get; private set; }

        /// <summary>
        /// Every item starts with an order of 9999 until a value is set. Unlike IsEditing, the
        /// setter raises no PropertyChanged.
        /// </summary>
        private int _orderby = 9999;
        /// <summary>
        /// 排序
        /// </summary>
        public int Orderby
        {
            get
            { return this._orderby; }
            set
            {
                if (this._orderby != value)
                {
                    this._orderby = value;
                }
            }
        }
        /// <summary>
        /// 参数对象
        /// </summary>
        public dynamic Argument { get; private set; }
        /// <summary>
        /// 显示的参数值
        /// </summary>
        public string DisplayArgumnet { get; private set; }

        private bool _isEditing;
        /// <summary>
        /// 是否进入编辑状态
        /// </summary>
        public bool IsEditing
        {
            get { return this._isEditing; }
            set
            {
                if (this._isEditing != value)
                {
                    this._isEditing = value;
                    // Raised only when the value actually changes, so setting the same value again
                    // notifies no one.
                    this.OnPropertyChanged("IsEditing");
                }
            }
        }
        /// <summary>
        /// 批量修改处理器
        /// </summary>
        public IProcessor Processor { get; private set; }

        public int count;
        /// <summary>
        /// 处理数据
        /// </summary>
        /// <param name="product">批量修改产品</param>
        public void Process(AriseProduct product)
        {
            // Process passes SelectedProcessorIndex and Argument to Model. The Processor property
            // is not used here, and the restoring constructor does not set it.
            Model.Process(ref product, this.SelectedProcessorIndex, this.Argument);
        }
        /// <summary>
        /// The explicit event accessors let this attribute apply to the backing delegate field.
        /// This keeps subscribers out of field-based serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the delegate is null, so nothing is raised.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
