/*
 * Holds message settings and reply templates in one shared instance: the notification-tone flag, a
 * busy flag and an observable template list, each raising property-change notices for bound views.
 * The tone flag is read from SettingBLL when the instance is built and written back on every
 * change; LazadaIMBLL checks it before playing its alert. The template methods call the remote
 * template client, then reload or edit MessageTemps. A routed command for the recall-and-edit
 * message action is also declared here.
 */
using System.Linq;
using JSON.GTA.IM.Model;
using JSON.GTA.BLL;
using JSON.GTA.BLL.Base;
using System.Collections.ObjectModel;
using JSON.GTA.Entity;

namespace JSON.GTA.IM.BLL
{
    public class MessageSetterBLL : BLLBase
    {
        /// <summary>
        /// Created during type initialization, so the constructor's settings read happens the first
        /// time the class is used.
        /// </summary>
        private static readonly MessageSetterBLL setterBLL = new MessageSetterBLL();
        private MessageSetterBLL()
        {
            var isOpen= SettingBLL.CreateInstance().GetSetting(SettingKeys.IsOpenMsgTips);
            try
            {
                // A setting that cannot be read as a boolean leaves the flag false. Because this
                // assignment goes through the setter, a stored true differs from the default false
                // and is saved back once.
                IsPayTones = isOpen.ToBoolean(false);
            }
            catch
            {

            }
        }
        public static MessageSetterBLL MsgSetterBLL
        {
            get
            {
                return setterBLL;
            }
        }
        private bool _isWait;
        /// <summary>
        /// 是否等待
        /// </summary>
        public bool IsWait
        {
            get { return _isWait; }
            // Raises a notice only on a real change, like the other setters here.
            set { if (_isWait != value) { _isWait = value; OnPropertyChanged("IsWait"); } }
        }

        private ObservableCollection<MessageTemp> _messageTemps;
        public ObservableCollection<MessageTemp> MessageTemps
        {
            get { return _messageTemps; }
            // The whole collection is replaced rather than edited, so bindings get a new instance
            // after GetList.
            set { if (_messageTemps != value) { _messageTemps = value; OnPropertyChanged("MessageTemps"); } }
        }

        private bool _isPayTones;
        /// <summary>
        /// 是否开启消息提示音
        /// </summary>
        public bool IsPayTones
        {
            get { return _isPayTones; }
            set
            {
                if (_isPayTones != value)
                {
                    _isPayTones = value;
                    OnPropertyChanged("IsPayTones");
                    // Saving sits inside the change check, so setting the same value again writes
                    // nothing.
                    SettingBLL.CreateInstance().SaveSetting(SettingKeys.IsOpenMsgTips, value.ToString());
                }
            }
        }
        /// <summary>
        /// 获取消息模版列表
        /// </summary>
        public void GetList()
        {
            var temps = ApiClient.GetGtaTemplateInfoClient().GetMessageTemls();
            if (temps.IsEmptyAndGreaterThanZero())
            {
                // Maps server templates to the local model; an empty result gives an empty
                // collection rather than null.
                var list = temps.Select(s => new MessageTemp()
                {
                    MessageId = s.Id,
                    MessageContext = s.Message,
                    ShopType = s.PlatformType,
                    Site = s.Site
                }).ToList();
                MessageTemps = new ObservableCollection<MessageTemp>(list);
            }
            else
            {
                MessageTemps = new ObservableCollection<MessageTemp>();
            }
        }
        /// <summary>
        /// 添加消息模版
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        public bool AddTemp(MessageTemp temp)
        {
            bool success = ApiClient.GetGtaTemplateInfoClient().SaveMessageTeml(new JSON.GTA.API.Contract.MessageTemp()
            {
                Message = temp.MessageContext,
                PlatformType = temp.ShopType,
                Site = temp.Site
            });
            if (success)
            {
                // After adding, the list is reloaded from the server rather than having temp
                // inserted locally.
                GetList();
            }
            return success;
        }
        /// <summary>
        /// 更新消息模版
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        public bool UpdateTemp(MessageTemp temp)
        {
            // Only the id and text are sent, so platform and site keep their stored values, and
            // MessageTemps is not refreshed.
            bool success = ApiClient.GetGtaTemplateInfoClient().UpdateMessageTeml(new JSON.GTA.API.Contract.MessageTemp()
            {
                Id = temp.MessageId,
                Message = temp.MessageContext
            });
            return success;
        }
        /// <summary>
        /// 删除消息模版
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        public bool DeleteTemp(MessageTemp temp)
        {
            bool success = ApiClient.GetGtaTemplateInfoClient().DeleteMessage(temp.MessageId);
            if (success)
            {
                // On success the item is removed from the bound collection through RemoveForThread
                // instead of reloading the list.
                MessageTemps.RemoveForThread(temp);
            }
            return success;

        }
    }
    /// <summary>
    /// 消息右击操作
    /// </summary>
    public static class MsgOperateCommands
    {
        /// <summary>
        /// Routed command for the recall-and-edit action in a message's right-click menu.
        /// </summary>
        public static System.Windows.Input.RoutedUICommand RecallEdit = new System.Windows.Input.RoutedUICommand("RecallEdit", "RecallEdit", typeof(JSON.GTA.IM.BLL.MsgOperateCommands));
    }
}
