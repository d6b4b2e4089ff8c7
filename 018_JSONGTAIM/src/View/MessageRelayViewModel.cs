/*
 * Holds the state of the relay dialog and turns the relayed message into one send request, which
 * is repeated for each chosen session. The constructor copies the owning MessageViewModel's Datas
 * into an array for the source list. It also keeps that view model so SendMessage can hand each
 * send to its Send method. SelectSessions is filled from outside by the dialog's selection handler
 * and read only when sending, and WaitMessage is updated per session to show progress.
 */
using JSON.GTA.Utilities;
using JSON.GTA.IM.BLL;
using JSON.GTA.IM.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.IM.ViewModel;

namespace JSON.GTA.IM.View
{
    public class MessageRelayViewModel : ViewModelBase
    {
        private MessageViewModel _messageViewModel;
        private SessionInfo[] _sourceSessions;
        private IList<SessionInfo> _selectSession;

        public MessageRelayViewModel(MessageViewModel messageViewModel, MessageContent message)
        {
            // ToArray copies the sequence at construction, so sessions added to Datas later do not
            // appear in SourceSessions.
            SourceSessions = messageViewModel.Datas.ToArray();
            RelayContent = message;
            _messageViewModel = messageViewModel;
        }

        /// <summary>
        /// 要转发的消息内容
        /// </summary>
        public MessageContent RelayContent { get; private set; }

        /// <summary>
        /// 源会话列表
        /// </summary>
        public SessionInfo[] SourceSessions
        {
            get
            {
                return _sourceSessions;
            }
            set
            {
                // Reference comparison: notification is raised only when a different array
                // instance is assigned, and SelectSessions below follows the same rule.
                if (_sourceSessions != value)
                {
                    _sourceSessions = value;
                    OnPropertyChanged("SourceSessions");
                }
            }
        }

        /// <summary>
        /// 选择的会话列表
        /// </summary>
        public IList<SessionInfo> SelectSessions
        {
            get
            {
                return _selectSession;
            }
            set
            {
                if (_selectSession != value)
                {
                    _selectSession = value;
                    OnPropertyChanged("SelectSessions");
                }
            }
        }


        public void SendMessage()
        {
            // SelectSessions must be set before this runs; its count is the denominator of the
            // progress text.
            int total = SelectSessions.Count;
            int count = 0;
            SendMessage sender = null;
            // Only Txt and Img build a request. For any other type, sender stays null and the loop
            // below is skipped, so nothing is sent.
            switch (RelayContent.Type)
            {
                case MessageTemplate.Txt:
                    // The text case casts the content to MessageForContent and copies only its
                    // text.
                    sender = new SendMessage()
                    {
                        TemplateId = RelayContent.Type,
                        Txt = (RelayContent as MessageForContent).Txt
                    };
                    break;
                case MessageTemplate.Img:
                    // The image request carries the URL plus Height and Width converted by
                    // ToInt32.
                    MessageForImg img = RelayContent as MessageForImg;
                    sender = new SendMessage()
                    {
                        TemplateId = RelayContent.Type,
                        ImgUrl = img.ImgUrl,
                        Height = img.Height.ToInt32(),
                        Width = img.Width.ToInt32()
                    };
                    break;
                case MessageTemplate.SysMsg:
                    break;
                case MessageTemplate.Emoji:
                    break;
                case MessageTemplate.Item:
                    break;
                case MessageTemplate.Order:
                    break;
                case MessageTemplate.Discounts:
                    break;
                case MessageTemplate.ShipInfo:
                    break;
                case MessageTemplate.Follow:
                    break;
                case MessageTemplate.Refund:
                    break;
                case MessageTemplate.ItemQA:
                    break;
                case MessageTemplate.Coupon:
                    break;
                case MessageTemplate.GoodsReview:
                    break;
                case MessageTemplate.AutoReply:
                    break;
            }

            if (sender != null)
            {
                foreach (SessionInfo item in SelectSessions)
                {
                    // count is increased before formatting, so with three sessions the text reads
                    // 1/3, 2/3 and 3/3 as each send starts.
                    count++;
                    WaitMessage = string.Format("正在转发消息，请稍后...{0}/{1}", count, total);
                    
                    _messageViewModel.Send(item, sender);
                }
            }
        }
    }
}
