/*
 * One platform (ShopType) with its unread count. UnreadCount raises PropertyChanged only when the
 * value actually changes, so bound views refresh once per real change.
 */
using System.ComponentModel;
using JSON.GTA.API.Contract;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 平台及其未读数
    /// </summary>
    public class PlatformInfo : INotifyPropertyChanged
    {
        private int _unreadCount;

        public event PropertyChangedEventHandler PropertyChanged;

        public ShopType ShopType { get; set; }

        public int UnreadCount
        {
            get { return _unreadCount; }
            set { if (_unreadCount != value) { _unreadCount = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("UnreadCount")); } }
        }
    }
}
