using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The marks set on one item.
    /// </summary>
    public class MarkCollection : ReadOnlyCollection<MemberMark>
    {
        public MarkCollection(IEnumerable<MemberMark> marks) : base(marks == null ? new List<MemberMark>() : marks.ToList())
        {
        }
    }
}
