/*
 * Base class for the field models. Process reads a T1 value from the product with GetValue, passes
 * it through the processor at the given index, and writes the result back with SetValue. The
 * processor array comes from GenProcessors on first use and is cached. SelectedProcessorIndex
 * records the editor's choice, and GetSelectedProcessor resolves it against that cached array.
 */
using System.ComponentModel;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.BatchEdit.Model
{
    /// <summary>
    /// Base of the field models: reads T1 from a product, runs the chosen processor on it and writes it back.
    /// </summary>
    public abstract class ModelBase<T1, T2> : IModel, INotifyPropertyChanged
    {
        private int _selectedProcessorIndex;
        /// <summary>
        /// Filled by GenProcessors on first access; if GenProcessors returns null, it is generated
        /// again on the next read.
        /// </summary>
        private IProcessor[] _processors;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public abstract string Title { get; }

        public virtual bool IsShow
        {
            get { return true; }
        }

        public virtual bool IsUnique
        {
            get { return false; }
        }

        public virtual bool IsTop
        {
            get { return false; }
        }

        protected abstract IProcessor[] GenProcessors();

        protected abstract T1 Process(T1 value, IProcessor processor, object argument);

        protected abstract T1 GetValue(ShopeeProduct product);

        protected abstract void SetValue(ref ShopeeProduct product, T1 value);

        public int SelectedProcessorIndex
        {
            get { return _selectedProcessorIndex; }
            set
            {
                // Notifies only when the value actually changes.
                if (_selectedProcessorIndex != value)
                {
                    _selectedProcessorIndex = value;
                    OnPropertyChanged("SelectedProcessorIndex");
                }
            }
        }

        public IProcessor[] Processors
        {
            get { return _processors ?? (_processors = GenProcessors()); }
        }

        public IProcessor GetSelectedProcessor()
        {
            // SelectedProcessorIndex must lie within Processors, or the array access throws
            // IndexOutOfRangeException.
            return Processors[SelectedProcessorIndex];
        }

        /// <summary>
        /// Uses the index passed in rather than SelectedProcessorIndex, so a stored step runs with
        /// its own processor whatever the editor now shows. The ref parameter lets SetValue replace
        /// the product object itself.
        /// </summary>
        public void Process(ref ShopeeProduct product, int selectedProcessorIndex, object argument)
        {
            SetValue(ref product, Process(GetValue(product), Processors[selectedProcessorIndex], argument));
        }
    }
}
