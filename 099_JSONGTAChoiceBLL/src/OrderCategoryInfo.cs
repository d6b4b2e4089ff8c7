/*
 * Describes one order category with a display count. The constructor maps a category name to a
 * title, an optional local state and a group, and Filter decides whether an order belongs to the
 * category. The category name is fixed at construction, and Filter reads it together with
 * LocalState, so those two values set the membership rule. Title and Count are settable, and both
 * raise change notices for TitleCount, which is rebuilt from them on every read. CreateCategories
 * returns a new array of seven categories in display order on each call.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BLL
{
    public class OrderCategoryInfo : NotifyPropertyBase
    {
        /// <summary>
        /// Names the switch does not handle leave Title null, LocalState null and Group at its
        /// default value. AllInvoices and BackupInvoics set no LocalState, so Filter must recognise
        /// them by name before it falls back to the state check.
        /// </summary>
        public OrderCategoryInfo(JSON.GTA.Choice.Entity.ChoiceCategoryName name)
        {
            CategoryName = name;
            switch (name)
            {
                case Choice.Entity.ChoiceCategoryName.AllInvoices:
                    this.Title = Lang.OrderCategoryForAllTitle;
                    Group = Choice.Entity.OrderGroup.All;
                    break;
                case JSON.GTA.Choice.Entity.ChoiceCategoryName.PendingInvoices:
                    this.Title = ("待确认");
                    this.LocalState = Choice.Entity.OrderLocalState.PendingInvoices;
                    Group = Choice.Entity.OrderGroup.InLocal;
                    break;
                case JSON.GTA.Choice.Entity.ChoiceCategoryName.PendingDelivery:
                    this.Title = ("待发货");
                    this.LocalState = Choice.Entity.OrderLocalState.PendingDelivery;
                    Group = Choice.Entity.OrderGroup.InLocal;
                    break;
                case JSON.GTA.Choice.Entity.ChoiceCategoryName.PendingReceipt:
                    this.Title = ("待仓库收货");
                    this.LocalState = Choice.Entity.OrderLocalState.PendingReceipt;
                    Group = Choice.Entity.OrderGroup.InLocal;
                    break;
                case JSON.GTA.Choice.Entity.ChoiceCategoryName.AcceptTaskCompleted:
                    this.Title = ("收货完成");
                    this.LocalState = Choice.Entity.OrderLocalState.AcceptTaskCompleted;
                    Group = Choice.Entity.OrderGroup.InLocal;
                    break;
                // NoneLocal gets a state and the Default group, but CreateCategories does not
                // include it, so it only appears when it is constructed directly.
                case JSON.GTA.Choice.Entity.ChoiceCategoryName.NoneLocal:
                    this.Title = (Lang.OrderCategoryForNoneTitle);
                    this.LocalState = JSON.GTA.Choice.Entity.OrderLocalState.NoneLocal;
                    Group = Choice.Entity.OrderGroup.Default;
                    break;
                case JSON.GTA.Choice.Entity.ChoiceCategoryName.BackupInvoics:
                    this.Title = ("备仓订单");
                    Group = Choice.Entity.OrderGroup.Default;
                    break;
                case JSON.GTA.Choice.Entity.ChoiceCategoryName.Canceled:
                    this.Title = ("已取消");
                    this.LocalState = JSON.GTA.Choice.Entity.OrderLocalState.Canceled;
                    Group = Choice.Entity.OrderGroup.Default;
                    break;
            }
        }
        public Choice.Entity.OrderGroup Group { get; private set; }
        //分类名称(唯一标识)
        public Choice.Entity.ChoiceCategoryName CategoryName { get; private set; }

        /// <summary>
        /// The Title setter notifies both Title and TitleCount because TitleCount is computed from
        /// it; assigning an equal string raises nothing.
        /// </summary>
        string mTitle;
        //显示标题
        public string Title { get { return mTitle; } set { if (mTitle != value) { mTitle = value; OnPropertyChanged(() => Title); OnPropertyChanged(() => TitleCount); } } }
        //本地状态
        public Choice.Entity.OrderLocalState? LocalState { get; private set; }
        /// <summary>
        /// Count also notifies TitleCount, so a bound label showing the combined text refreshes
        /// when only the number changes.
        /// </summary>
        int mCount;
        //数目
        public int Count { get { return mCount; } set { if (mCount != value) { mCount = value; OnPropertyChanged(() => Count); OnPropertyChanged(() => TitleCount); } } }
        /// <summary>
        /// TitleCount reads as Title followed by the count in parentheses. For example, Count 3
        /// gives the title text and then (3), so it changes whenever Title or Count does.
        /// </summary>
        string mTitleCount;
        //标题+数目
        public string TitleCount { get { return string.Format("{0}({1})", Title, Count); } set { if (mTitleCount != value) { mTitleCount = value; OnPropertyChanged(() => TitleCount); } } }

        #region 过滤

        /// <summary>
        /// Checks run in a fixed order. A null order never matches, AllInvoices accepts any order,
        /// and BackupInvoics matches on the backup order type alone. Any other category with a
        /// LocalState needs both the same local state and the general invoice type, so a backup
        /// order never falls into a state category. A category with neither rule returns false.
        /// </summary>
        public bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
        {
            if (order != null)
            {
                if (CategoryName== Entity.ChoiceCategoryName.AllInvoices)//全部入库单
                {
                    return true;
                }
                if (CategoryName== Entity.ChoiceCategoryName.BackupInvoics)//备仓订单
                {
                    return order.OrderType == Choice.Entity.ChoiceOrderType.BackupOrder;
                }
                if (LocalState != null)
                {
                    return order.LocalState == LocalState.Value && order.OrderType == Choice.Entity.ChoiceOrderType.GeneralInvoice;
                }
            }
            return false;
        }

        #endregion
        public static OrderCategoryInfo[] CreateCategories()
        {
            return new OrderCategoryInfo[]{
                new OrderCategoryInfo(Choice.Entity.ChoiceCategoryName.AllInvoices),//全部订单
                new OrderCategoryInfo(Choice.Entity.ChoiceCategoryName.PendingInvoices),//待确认
                new OrderCategoryInfo(Choice.Entity.ChoiceCategoryName.PendingDelivery),//待发货
                new OrderCategoryInfo(Choice.Entity.ChoiceCategoryName.PendingReceipt),//待仓库收货
                new OrderCategoryInfo(Choice.Entity.ChoiceCategoryName.AcceptTaskCompleted),//收货完成
                new OrderCategoryInfo(Choice.Entity.ChoiceCategoryName.BackupInvoics),//备仓订单
                new OrderCategoryInfo(Choice.Entity.ChoiceCategoryName.Canceled),//已取消
            };
        }
    }
}
