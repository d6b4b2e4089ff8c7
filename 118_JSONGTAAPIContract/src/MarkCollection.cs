using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The marks set on one record (product, order...).
    /// </summary>
    public class MarkCollection : ObservableCollection<MemberMark>
    {
        public MarkCollection()
        {
        }

        public MarkCollection(IEnumerable<MemberMark> marks) : base(marks ?? new MemberMark[0])
        {
        }
    }
}
