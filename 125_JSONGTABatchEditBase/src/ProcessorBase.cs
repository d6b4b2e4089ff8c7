using System;
using System.ComponentModel;
using System.Globalization;

namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// A processor of a field of type <typeparamref name="TValue"/> whose edit takes an argument of type
    /// <typeparamref name="TArgument"/>.
    /// </summary>
    public abstract class ProcessorBase<TValue, TArgument> : IProcessor, INotifyPropertyChanged
    {
        private TArgument _argument;
        private bool _hasArgument;

        public abstract string Title { get; }

        public abstract string DataTemplateKey { get; }

        protected abstract TArgument GetArgumentDefault();

        protected abstract TValue Process(TValue value, TArgument argument);

        /// <summary>Returns an error message, or an empty string when the argument can be used.</summary>
        protected virtual string VerifyArgument(TArgument argument)
        {
            var info = argument as IDataErrorInfo;
            return info != null ? info.Error : string.Empty;
        }

        /// <summary>
        /// The argument being edited; made from <see cref="GetArgumentDefault"/> on first use, after the
        /// derived constructor has run.
        /// </summary>
        public TArgument Argument
        {
            get
            {
                if (!_hasArgument)
                {
                    _argument = GetArgumentDefault();
                    _hasArgument = true;
                }
                return _argument;
            }
            set
            {
                _argument = value;
                _hasArgument = true;
                OnPropertyChanged("Argument");
            }
        }

        public string Error
        {
            get { return VerifyArgument(Argument); }
        }

        public bool HasError
        {
            get { return !string.IsNullOrWhiteSpace(Error); }
        }

        dynamic IProcessor.Process(object value, object argument)
        {
            return Process(ConvertTo<TValue>(value), ConvertTo<TArgument>(argument));
        }

        public object GetArgument()
        {
            return Argument;
        }

        public virtual void SetArgument(object argument)
        {
            Argument = ConvertTo<TArgument>(argument);
        }

        public virtual void ResetArgument()
        {
            Argument = GetArgumentDefault();
        }

        public virtual string GetDisplayArgumnet()
        {
            return ToString();
        }

        public Type GetTypes()
        {
            object argument = Argument;
            return argument != null ? argument.GetType() : typeof(TArgument);
        }

        /// <summary>The argument's own text, which the queue of edits shows.</summary>
        public override string ToString()
        {
            object argument = Argument;
            return argument != null ? argument.ToString() : string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Fields and restored arguments may come as another number type than the processor's (an int
        /// stock to a number processor, an int argument read back from a template): those are converted.
        /// </summary>
        private static T ConvertTo<T>(object value)
        {
            if (value is T)
                return (T)value;
            if (value == null)
                return default(T);
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target) && !target.IsEnum)
                return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            return (T)value;
        }
    }
}
