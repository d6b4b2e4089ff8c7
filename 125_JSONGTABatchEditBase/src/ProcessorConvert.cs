using System.ComponentModel;
using Newtonsoft.Json;

namespace JSON.GTA
{
    /// <summary>
    /// An argument of a batch-edit processor that saves itself in a batch-edit template as JSON and
    /// reads itself back.
    /// </summary>
    public abstract class ProcessorConvert : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual string SerializeObject()
        {
            return SerializeObject(this);
        }

        protected string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>Fills this argument from the JSON that <see cref="SerializeObject()"/> wrote.</summary>
        public virtual void DeserializeObject(string Data)
        {
            JsonConvert.PopulateObject(Data, this);
        }
    }
}
