using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace JSON.GTA.Verification
{
    /// <summary>
    /// Base of the entities checked by their validation attributes: IDataErrorInfo answers one
    /// property (this[name]) or the whole object (Error), an empty string meaning valid.
    /// </summary>
    public abstract class VerifyObject<T> : INotifyPropertyChanged, IDataErrorInfo where T : VerifyObject<T>
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// All messages of the object, one per line.
        /// </summary>
        public virtual string Error
        {
            get
            {
                var results = new List<ValidationResult>();
                Validator.TryValidateObject(this, new ValidationContext(this, null, null), results, true);
                return string.Join(Environment.NewLine, results.Select(r => r.ErrorMessage).Where(m => !string.IsNullOrWhiteSpace(m)));
            }
        }

        public virtual string this[string columnName]
        {
            get
            {
                var property = typeof(T).GetProperty(columnName);
                if (property == null)
                    return string.Empty;
                var results = new List<ValidationResult>();
                Validator.TryValidateProperty(property.GetValue(this, null), new ValidationContext(this, null, null) { MemberName = columnName }, results);
                return string.Join(Environment.NewLine, results.Select(r => r.ErrorMessage));
            }
        }
    }
}
