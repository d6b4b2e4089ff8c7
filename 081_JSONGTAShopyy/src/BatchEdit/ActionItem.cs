/*
 * Records one batch-edit step. On construction it copies the model's selected processor, processor
 * index, argument, display text and title, so later changes to the model's selection leave this
 * step unchanged. Process later replays the step on a product by passing the stored index and
 * argument back to the model.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Shopyy.BatchEdit
{
    public class ActionItem : INotifyPropertyChanged
    {
        #region 成员
        #region 字段
        /// <summary>
        /// The event accessors below route subscriptions to this field, and the attribute keeps the
        /// delegate out of binary serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private bool _isEditing;
        public int count = 0;
        #endregion 字段

        #region 事件

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }
        #endregion // 事件

        #region 方法
        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion //方法
        #endregion

        #region 公开的属性
        public string ProcessorTitle { get; private set; }

        public Model.IModel Model { get; private set; }

        public int SelectedProcessorIndex { get; private set; }

        private int _orderby = 9999;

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

        public object Argument { get; private set; }

        public string DisplayArgumnet { get; private set; }
        /// <summary>
        /// Raises a notification only on a real change, so setting the same value twice fires the
        /// event once.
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
        public BatchEditBase.IProcessor Processor { get; private set; }
        #endregion

        /// <summary>
        /// The processor, argument and title are read once here, so an ActionItem stays tied to the
        /// processor that was selected when it was created.
        /// </summary>
        public ActionItem(Model.IModel model)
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
        }

        public void Process(Entity.ShopyyProduct product)
        {
            // The dynamic cast makes the call to the model's Process bind at runtime against the
            // actual type of the stored argument.
            this.Model.Process(ref product, SelectedProcessorIndex, (dynamic)Argument);
        }
    }
}
