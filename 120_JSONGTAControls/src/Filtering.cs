using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Controls
{
    /// <summary>Asks whether <see cref="Item"/> stays in the list; Accepted starts true.</summary>
    public class FilterEventArgs : EventArgs
    {
        public FilterEventArgs(object item)
        {
            Item = item;
            Accepted = true;
        }

        public object Item { get; private set; }

        public bool Accepted { get; set; }
    }

    /// <summary>One value of a column filter; ticked values are the ones the column lets through.</summary>
    public class FilterItem : INotifyPropertyChanged
    {
        bool isSelected;

        public FilterItem(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>The column filters of a list: a column with ticked values keeps only the rows whose
    /// value at the column's property path is one of them.</summary>
    public static class ColumnFilter
    {
        public static bool Accepts(object item, string path, IEnumerable<FilterItem> filterItems)
        {
            var ticked = filterItems == null ? new List<FilterItem>() : filterItems.Where(f => f.IsSelected).ToList();
            if (ticked.Count == 0 || string.IsNullOrEmpty(path))
                return true;
            var value = ReadPath(item, path);
            return ticked.Any(f => Equals(f.Value, value) || (f.Value != null && value != null && f.Value.ToString() == value.ToString()));
        }

        static object ReadPath(object item, string path)
        {
            foreach (var name in path.Split('.'))
            {
                if (item == null)
                    return null;
                var property = item.GetType().GetProperty(name);
                item = property == null ? null : property.GetValue(item, null);
            }
            return item;
        }
    }
}
