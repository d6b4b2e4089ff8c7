/*
 * Defines the template for one batch-editable product property, where T1 is the value type moved
 * between product and processor. Subclasses say how to read the value (GetValue), write it
 * (SetValue) and apply a processor to it (Process). The public Process(ref product, index,
 * argument) chains these: it reads the value, runs the processor at that index and stores the
 * result. Processors are generated on first access and cached, and the selected index is a
 * bindable property that raises PropertyChanged.
 */
using JSON.GTA.Jumia.Entity;
using System.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BatchEditBase;
namespace JSON.GTA.Jumia.BatchEdit.Model
{
    /// <summary>
    /// 一个产品属性批量修改模型
    /// </summary>
    public abstract class ModelBase<T1, T2> : IModel, INotifyPropertyChanged
    {
        /// <summary>
        /// 用来显示的标题
        /// </summary>
        public abstract string Title { get; }
        /// <summary>
        /// 生成该属性对应的修改处理器
        /// </summary>
        protected abstract IProcessor[] GenProcessors();

        /// <summary>
        /// 处理属性值
        /// </summary>
        protected abstract T1 Process(T1 value, IProcessor processor, object argument);

        /// <summary>
        /// 从产品详情中获取属性值
        /// </summary>
        protected abstract T1 GetValue(JumiaProduct product);

        /// <summary>
        /// 设置一个值到产品详情中
        /// </summary>
        protected abstract void SetValue(ref JumiaProduct product, T1 value);

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private int _selectionProcessorIndex;
        /// <summary>
        /// Raises PropertyChanged only when the index really changes; the value is not
        /// range-checked, so an index outside Processors makes GetSelectedProcessor throw.
        /// </summary>
        public int SelectedProcessorIndex
        {
            get { return _selectionProcessorIndex; }
            set
            {
                if (_selectionProcessorIndex != value)
                {
                    _selectionProcessorIndex = value;
                    OnPropertyChanged("SelectedProcessorIndex");
                }
            }
        }

        public IProcessor GetSelectedProcessor()
        {
            return Processors[SelectedProcessorIndex];
        }

        private IProcessor[] _processors;

        public virtual bool IsUnique { get { return false; } }

        public virtual bool IsTop { get { return false; } }

        /// <summary>
        /// GenProcessors runs on the first read only; later reads return the same array, so the
        /// same processor instances are reused across runs.
        /// </summary>
        public IProcessor[] Processors { get { if (_processors == null) _processors = this.GenProcessors(); return _processors; } }

        private IProcessor GetSelectedProcessor(int selectedProcessorIndex)
        {
            return Processors[selectedProcessorIndex];
        }

        /// <summary>
        /// Uses the index passed in rather than SelectedProcessorIndex, and takes the product by
        /// ref so that SetValue can replace it as a whole.
        /// </summary>
        public void Process(ref JumiaProduct product, int selectedProcessorIndex, object argument)
        {
            var processed = this.Process(GetValue(product), GetSelectedProcessor(selectedProcessorIndex), argument);
            SetValue(ref product, processed);
        }
    }
}
