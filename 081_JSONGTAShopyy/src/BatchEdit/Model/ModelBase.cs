/*
 * Common base for every batch-edit model: it applies one processor to one product field. A
 * subclass supplies the title, the processor list, a getter, a setter and the Process step. The
 * public Process method chains them as read, transform, write. The processor list is built lazily
 * and cached per instance. A selected index picks a processor from it and raises PropertyChanged
 * so a bound view can follow the selection.
 */
using JSON.GTA.Shopyy.Entity;
using System.ComponentModel;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    public abstract class ModelBase<T1,T2> : IModel, INotifyPropertyChanged
    {
        public abstract string Title { get; }

        /// <summary>
        /// Starts at 0, so the first processor is selected until the index is set.
        /// </summary>
        private int _selectionProcessorIndex;

        /// <summary>
        /// Filled on first access to Processors and reused after that.
        /// </summary>
        private IProcessor[] _processors;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Called at most once per instance, from the Processors getter.
        /// </summary>
        protected abstract IProcessor[] GenProcessors();

        protected abstract T1 Process(T1 value, IProcessor processor, object argument);

        protected abstract T1 GetValue(ShopyyProduct product);

        protected abstract void SetValue(ref ShopyyProduct product, T1 value);

        /// <summary>
        /// 选中处理器索引
        /// </summary>
        public int SelectedProcessorIndex
        {
            get { return _selectionProcessorIndex; }
            set
            {
                // An assignment of the same index raises no PropertyChanged event.
                if (_selectionProcessorIndex != value)
                {
                    this._selectionProcessorIndex = value;
                    OnPropertyChanged("SelectedProcessorIndex");
                }
            }     
        }

        public IProcessor GetSelectedProcessor()
        {
            // No bounds check: an index outside the processor array throws
            // IndexOutOfRangeException.
            return Processors[SelectedProcessorIndex];
        }

        /// <summary>
        /// 获取是否唯一
        /// </summary>
        public virtual bool IsUnique
        {
            get { return false; }
        }
        /// <summary>
        /// 获取是否用于设置最上层数据
        /// </summary>
        public virtual bool IsTop
        {
            get { return false; }
        }

        /// <summary>
        /// 本Model所支持的处理器集合
        /// </summary>
        public IProcessor[] Processors 
        { 
            get
            {
                // Lazy creation keeps GenProcessors out of the constructor, so subclasses can use
                // their own fields (for example a shop or a decimal count) when they build
                // processors.
                if (_processors == null)
                {
                    _processors = GenProcessors(); 
                }
                return _processors;
            }
        }

        private IProcessor GetSelectedProcessor(int selectedProcessorIndex)
        {
            return Processors[selectedProcessorIndex];
        }

        public void Process(ref ShopyyProduct product, int selectedProcessorIndex, object argument)
        {
            // The order is fixed: GetValue reads the current value, Process transforms it with the
            // processor at the given index (not the SelectedProcessorIndex property), and SetValue
            // writes the result back through the ref product.
            this.SetValue(ref product, Process(GetValue(product), GetSelectedProcessor(selectedProcessorIndex), argument));
        }
    }
}
