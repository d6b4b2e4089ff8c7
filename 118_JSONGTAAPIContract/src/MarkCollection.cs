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

        /// <summary>
        /// Adds the mark unless one of the same id is already set; a missing collection is made first.
        /// </summary>
        public static bool TryAddMark(ref MarkCollection collection, MemberMark mark)
        {
            if (collection == null)
            {
                collection = new MarkCollection();
            }
            foreach (var item in collection)
            {
                if (item.SeqId == mark.SeqId)
                {
                    return false;
                }
            }
            collection.Add(mark);
            return true;
        }
    }
}
