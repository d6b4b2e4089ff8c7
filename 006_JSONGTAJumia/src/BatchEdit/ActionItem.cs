/*
 * Records one batch edit when it is added. The constructor reads the model's selected processor
 * index, that processor, its argument, display text and title, and keeps them fixed. Process later
 * passes the stored index and argument to the model, not the model's current selection. IsEditing
 * is the only property that raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.BatchEdit
{
    /// <summary>
    /// One edit of the batch-edit list: the model, its processor and the argument taken when it was added.
    /// </summary>
    public class ActionItem : INotifyPropertyChanged
    {
        private bool _isEditing;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ActionItem(Model.IModel model)
        {
            if (model == null)
            {
                // A null model is refused at once, before any of its members is read.
                throw new ArgumentNullException("model");
            }
            Model = model;
            SelectedProcessorIndex = model.SelectedProcessorIndex;
            Processor = model.GetSelectedProcessor();
            Argument = Processor.GetArgument();
            DisplayArgumnet = Processor.GetDisplayArgumnet();
            ProcessorTitle = Processor.Title;
        }

        public string ProcessorTitle { get; private set; }

        public Model.IModel Model { get; private set; }

        public int SelectedProcessorIndex { get; private set; }

        public object Argument { get; private set; }

        public string DisplayArgumnet { get; private set; }

        public IProcessor Processor { get; private set; }

        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                // The event fires only when the value actually changes.
                if (_isEditing != value)
                {
                    _isEditing = value;
                    OnPropertyChanged("IsEditing");
                }
            }
        }

        /// <summary>
        /// Runs the stored processor with the stored argument on the product.
        /// </summary>
        public void Process(JumiaProduct product)
        {
            // The product is passed by ref, but only this local copy of the reference can change,
            // so a product that Model.Process replaces is not seen by the caller.
            Model.Process(ref product, SelectedProcessorIndex, Argument);
        }
    }
}
