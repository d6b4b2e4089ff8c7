using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The account's marks, read once from the account server; items store the numbers of
    /// their marks and are matched against these.
    /// </summary>
    public class MarkBLL
    {
        private static MarkBLL _instance;
        private static readonly object _lock = new object();

        private MarkBLL()
        {
            var marks = ApiClient.Post<List<MemberMark>>("Member", "GetMarks", new { MemberId = AppContext.AccountId });
            Items = new ObservableCollection<MemberMark>(marks ?? new List<MemberMark>());
        }

        public static MarkBLL Instance
        {
            get
            {
                lock (_lock)
                    return _instance ?? (_instance = new MarkBLL());
            }
        }

        public ObservableCollection<MemberMark> Items { get; private set; }

        /// <summary>
        /// The product mark menu: each product mark with its add and remove entries, then remove
        /// all and the mark editor.
        /// </summary>
        public List<MarkItem> ProductMarks => Menu(MarkType.Product);

        /// <summary>The order mark menu of the label print window, built as the product one.</summary>
        public List<MarkItem> OrderMarks => Menu(MarkType.EachSingle);

        private List<MarkItem> Menu(MarkType type)
        {
            var menu = new List<MarkItem>();
            foreach (var mark in Items.Where(m => m.MType == type))
            {
                var item = new MarkItem(mark.Name, MarkItemType.Mark, mark);
                item.Items.Add(new MarkItem("添加", MarkItemType.Add, mark, item));
                item.Items.Add(new MarkItem("移除", MarkItemType.Remove, mark, item));
                menu.Add(item);
            }
            menu.Add(new MarkItem("移除所有标记", MarkItemType.RemoveAll));
            menu.Add(new MarkItem("编辑标记", MarkItemType.AddMark));
            return menu;
        }

        /// <summary>Adds a mark to the account on the account server; the server numbers it.</summary>
        public MemberMark AddMark(string name, MarkType type)
        {
            var mark = ApiClient.Post<MemberMark>("Member", "AddMark", new { MemberId = AppContext.AccountId, Name = name, MType = type });
            if (mark != null)
                Items.Add(mark);
            return mark;
        }

        /// <summary>Deletes a mark of the account on the account server.</summary>
        public bool DeleteMark(MemberMark mark)
        {
            var deleted = ApiClient.Post<bool>("Member", "DeleteMark", new { MemberId = AppContext.AccountId, mark.SeqId });
            if (deleted)
                Items.Remove(mark);
            return deleted;
        }
    }
}
