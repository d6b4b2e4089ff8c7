/*
 * Base for batch-edit models. A model reads one value from a ChoiceProductInfo, runs the processor
 * chosen by index with a caller-supplied argument, and writes the result back. Subclasses supply
 * GetValue, Process, SetValue and the processor list. The list is built on first access to
 * Processors and then cached per instance. SelectedProcessorIndex and IsCommon raise
 * PropertyChanged only when their value actually changes.
 */
using JSON.GTA.Choice.Entity;
using JSON.GTA.BatchEditBase;
using System.ComponentModel;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 唯一且普通的批量编辑数据提供者。
    /// <typeparamref name="T1"/>表示当前数据类型。
    /// <typeparamref name="T2"/>表示编辑类型。
    /// </summary>
    public abstract class ModelBase<T1, T2> : IModel, INotifyPropertyChanged
    {
        /// <summary>
        /// 当前数据类型的名称。
        /// 
        /// 如“标题”。
        /// </summary>
        public abstract string Title { get; }
        public abstract string Category { get; set; }

        /// <summary>
        /// 产生处理器。
        /// </summary>
        /// <returns>处理器。</returns>
        protected abstract IProcessor[] GenProcessors();

        /// <summary>
        /// 处理一个值。
        /// </summary>
        /// <param name="value">初始值。</param>
        /// <param name="processor">处理指令。</param>
        /// <param name="argument">处理参数。</param>
        /// <returns>结果值。</returns>
        protected abstract T1 Process(T1 value, IProcessor processor, object argument);

        /// <summary>
        /// 获取值。
        /// </summary>
        /// <param name="product">产品。</param>
        protected abstract T1 GetValue(ChoiceProductInfo product);

        /// <summary>
        /// 设置值。
        /// </summary>
        /// <param name="product">产品。</param>
        /// <param name="value">值。</param>
        protected abstract void SetValue(ref ChoiceProductInfo product, T1 value);

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Defaults to 0, so the first processor is selected until the index is set; the setter
        /// does not check it against the array length.
        /// </summary>
        int _selectionProcessorIndex;
        IProcessor[] _processors;

        public int SelectedProcessorIndex
        {
            get { return _selectionProcessorIndex; }
            set
            {
                // Assigning the current value raises no notification.
                if (_selectionProcessorIndex != value)
                {
                    _selectionProcessorIndex = value;
                    OnPropertyChanged("SelectedProcessorIndex");
                }
            }
        }

        /// <summary>
        /// An index outside Processors throws IndexOutOfRangeException.
        /// </summary>
        public IProcessor GetSelectedProcessor()
        {
            return Processors[SelectedProcessorIndex];
        }

        IProcessor GetSelectedProcessor(int selectedProcessorIndex)
        {
            return Processors[selectedProcessorIndex];
        }

        bool _isCommon;

        public virtual bool IsMultilingual
        {
            get { return false; }
        }

        public virtual bool IsUnique
        {
            get { return false; }
        }

        public bool IsCommon
        {
            get { return _isCommon; }
            set
            {
                if (_isCommon != value)
                {
                    _isCommon = value;
                    OnPropertyChanged("IsCommon");
                }
            }
        }

        public virtual bool IsTop
        {
            get { return false; }
        }

        public IProcessor[] Processors
        {
            get
            {
                // GenProcessors runs once per instance; if it returns null, it is called again on
                // the next access.
                if (_processors == null)
                {
                    _processors = GenProcessors();
                }

                return _processors;
            }
        }

        /// <summary>
        /// Uses the index passed in, not SelectedProcessorIndex. The value is read first,
        /// transformed by that processor, and only then stored, so SetValue is skipped when
        /// GetValue or the processor throws.
        /// </summary>
        public void Process(ref ChoiceProductInfo product, int selectedProcessorIndex, object argument)
        {
            SetValue(ref product, Process(GetValue(product), GetSelectedProcessor(selectedProcessorIndex), argument));
        }
    }
}
