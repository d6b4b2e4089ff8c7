/*
 * Base for batch-edit models that run one product field through one processor: Process reads the
 * field with GetValue, hands it to the processor chosen by index, and writes the result back with
 * SetValue. The processor array is built on first access to Processors and then cached. The
 * selected index is stored separately and raises PropertyChanged only when it actually changes, so
 * bound views can follow it.
 */
using System.ComponentModel;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.BatchEdit.Processor;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    public abstract class ModelBase<T1, T2> : IModel, INotifyPropertyChanged
    {
        #region Protected Methods

        protected abstract IProcessor[] GenProcessors();

        protected abstract T1 Process(T1 value, IProcessor processor, object argument);

        #region Abstract Methods

        protected abstract T1 GetValue(LazadaProduct product);
        protected abstract void SetValue(ref LazadaProduct product, T1 value);

        #endregion

        #endregion

        #region Methods

        public int SelectedProcessorIndex
        {
            get { return _selectionProcessorIndex; }
            set
            {
                if (_selectionProcessorIndex != value)
                {
                    _selectionProcessorIndex = value;
                    this.OnPropertyChanged("SelectedProcessorIndex");
                }
            }
        }

        public IProcessor GetSelectedProcessor()
        {
            // An index outside the array throws IndexOutOfRangeException; the backing field starts
            // at 0, the first processor.
            return this.Processors[this.SelectedProcessorIndex];
        }

        public virtual bool IsUnique
        {
            get { return false; }
        }

        public virtual bool IsTop
        {
            get { return false; }
        }

        public IProcessor[] Processors
        {
            get
            {
                // GenProcessors runs only while the cache is null, so each instance keeps the
                // first array it generated.
                if (this._processors == null)
                {
                    this._processors = this.GenProcessors();
                }
                return this._processors;
            }
        }

        private IProcessor GetSelectedProcessor(int selectedProcessorIndex)
        {
            return this.Processors[selectedProcessorIndex];
        }

        public void Process(ref LazadaProduct product, int selectedProcessorIndex, object argument)
        {
            // Uses the index argument, not SelectedProcessorIndex; the product is passed by ref so
            // SetValue may replace the caller's instance.
            this.SetValue(ref product, this.Process(this.GetValue(product), this.GetSelectedProcessor(selectedProcessorIndex), argument));
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private int _selectionProcessorIndex;
        private IProcessor[] _processors;

        public abstract string Title { get; }
    }
}
