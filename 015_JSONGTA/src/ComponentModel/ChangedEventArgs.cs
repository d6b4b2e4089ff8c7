using System;

namespace JSON.GTA.ComponentModel
{
    /// <summary>A value that changed: its new and its old value.</summary>
    public class ChangedEventArgs<T> : EventArgs
    {
        public ChangedEventArgs(T newValue, T oldValue)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }

        public T NewValue { get; private set; }

        public T OldValue { get; private set; }
    }
}
