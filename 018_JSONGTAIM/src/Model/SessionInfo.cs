/*
 * A chat session with its buyer: header data plus the messages loaded for it. Only UnreadCount,
 * Messages and SessionRank raise PropertyChanged, through OnPropertyChanged, and only when set to
 * a different value. Changing any other property after binding does not refresh the view.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 会话及其消息
    /// </summary>
    public class SessionInfo : INotifyPropertyChanged
    {
        private int _unreadCount;
        /// <summary>
        /// Starts empty, so adding needs no null check. Adding items raises the collection's own
        /// events; only replacing the whole collection raises "Messages".
        /// </summary>
        private ObservableCollection<MessageInfo> _messages = new ObservableCollection<MessageInfo>();
        /// <summary>
        /// Null means no rank has been set.
        /// </summary>
        private MsgRank? _sessionRank;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// MessageManage's session filter compares ShopId with the chosen shop.
        /// </summary>
        public string SessionId { get; set; }
        public int ShopId { get; set; }
        public string SiteId { get; set; }
        public DateTime? SelfPosition { get; set; }
        public DateTime? ToPosition { get; set; }
        public string HeadUrl { get; set; }
        public string Summary { get; set; }
        public string LastMessageId { get; set; }
        public DateTime? LastMessageTime { get; set; }
        public string Title { get; set; }
        public string[] Tags { get; set; }
        public string BuyerId { get; set; }

        public int UnreadCount
        {
            get { return _unreadCount; }
            set { if (_unreadCount != value) { _unreadCount = value; OnPropertyChanged("UnreadCount"); } }
        }

        public ObservableCollection<MessageInfo> Messages
        {
            get { return _messages; }
            // Compares by reference, so assigning the same collection again raises nothing.
            set { if (_messages != value) { _messages = value; OnPropertyChanged("Messages"); } }
        }

        public MsgRank? SessionRank
        {
            get { return _sessionRank; }
            set { if (_sessionRank != value) { _sessionRank = value; OnPropertyChanged("SessionRank"); } }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
