using System.Collections.Generic;
using System.Collections.ObjectModel;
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
    }
}
