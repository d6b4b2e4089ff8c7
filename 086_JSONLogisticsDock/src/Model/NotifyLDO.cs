/*
 * Base class for editable objects. Set stores a new value and raises PropertyChanged under the
 * calling property's name. It does neither when the new value equals the current one under the
 * type's default equality.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JSON.LogisticsDock
{
    /// <summary>
    /// 界面上可编辑的数据对象的基类，属性改变时通知界面
    /// </summary>
    public abstract class NotifyLDO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
