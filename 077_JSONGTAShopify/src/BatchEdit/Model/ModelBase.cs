/*
 * Base for every batch-edit model: it holds the processor list and the selected index, and turns
 * one Process call into a read, a transform and a write on one product. Subclasses supply the
 * title, the processors, and how to read, transform and write back their value. PropertyChanged is
 * raised when the selected index changes, so a bound view can follow it.
 */
using System.ComponentModel;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    /// <summary>
    /// 模块父类
    /// </summary>
    /// <typeparam name="T1">业务类型</typeparam>
    /// <typeparam name="T2">处理类型</typeparam>
    public abstract class ModelBase<T1, T2> : IModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts at 0, so the first processor is selected until the index is set.
        /// </summary>
        private int _selectionProcessorIndex = 0;
        public abstract string Title { get; }
        private IProcessor[] _processors;
        protected abstract IProcessor[] GenProcessors();
        protected abstract T1 Process(T1 value, IProcessor processor, dynamic argument);
        protected abstract T1 GetValue(ShopifyProduct product);
        protected abstract void SetValue(ref ShopifyProduct product, T1 value);

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 当前所选择的处理器下标
        /// </summary>
        public int SelectedProcessorIndex
        {
            get
            {
                return this._selectionProcessorIndex;
            }
            set
            {
                // Setting the same index again raises no PropertyChanged.
                if (this._selectionProcessorIndex != value)
                {
                    this._selectionProcessorIndex = value;
                    OnPropertyChanged("SelectedProcessorIndex");                    
                }
            }
        }

        public IProcessor GetSelectedProcessor()
        {
            // The index is not range-checked here, so an index outside Processors throws from the
            // array access.
            return Processors[SelectedProcessorIndex];
        }

        /// <summary>
        /// 是否唯一识别的Model，true：创建独立UI分支
        /// </summary>
        public virtual bool IsUnique
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 是否位于集合头部
        /// </summary>
        public virtual bool IsTop
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 处理器数组
        /// </summary>
        public IProcessor[] Processors
        {
            get
            {
                // GenProcessors runs on first access only, and its array is cached for the life of
                // the model.
                if (this._processors == null)
                    this._processors = GenProcessors();
                return this._processors;
            }
        }

        /// <summary>
        /// 获取指定下标的处理器
        /// </summary>
        /// <param name="selectedProcessorIndex">指定的处理器下标</param>
        /// <returns></returns>
        private IProcessor GetSelectedProcessor(int selectedProcessorIndex)
        {
            return this.Processors[selectedProcessorIndex];
        }

        /// <summary>
        /// 处理方法
        /// </summary>
        /// <param name="product">处理的产品</param>
        /// <param name="selectedProcessorIndex">指定的处理器下标</param>
        /// <param name="argument">参数</param>
        public void Process(ref ShopifyProduct product, int selectedProcessorIndex, dynamic argument)
        {
            // This uses the index parameter, not SelectedProcessorIndex. The steps run as
            // GetValue, then the subclass Process, then SetValue, and product is passed by ref so
            // SetValue may replace the caller's reference.
            this.SetValue(ref product, Process(this.GetValue(product), this.GetSelectedProcessor(selectedProcessorIndex), argument));
        }
    }
}
