using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// Picks the account's marks of one kind to put on the orders whose box marks were just printed
    /// (the file named is the printed PDF); GetSelectedMarks gives the ticked ones.
    /// </summary>
    internal class SelectMarks : ChecklistWindowOf<MemberMark>
    {
        public SelectMarks(bool isMultiple, bool isRemove, MemberMark[] marks, MemberMark[] selected, string filePath, MarkType type)
            : base("选择标记", marks ?? MarkBLL.Instance.Items.Where(m => m.MType == type).ToArray(), selected, m => m.Name)
        {
        }

        public MemberMark[] GetSelectedMarks()
        {
            return Ticked.ToArray();
        }
    }
}
