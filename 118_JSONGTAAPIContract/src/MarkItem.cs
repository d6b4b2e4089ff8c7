using System.Collections.Generic;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// What a mark menu entry does. The platforms' versions name the same entries differently;
    /// the names of one entry stand side by side.
    /// </summary>
    public enum MarkItemType
    {
        /// <summary>A mark itself (Value): clicking it puts it on the selection.</summary>
        Mark = 0,
        Function = Mark,
        Custom = Mark,

        /// <summary>Opens the mark editor (MarkView).</summary>
        AddMark = 1,
        Empty = AddMark,
        Modify = AddMark,
        Specify = AddMark,
        SelectMark = AddMark,

        /// <summary>Puts the parent's mark on the selection.</summary>
        Add = 2,
        AddItem = Add,
        MarkAdd = Add,
        AddOrCancel = Add,

        /// <summary>Takes the parent's mark off the selection.</summary>
        Remove = 3,
        DeleteItem = Remove,
        MarkRemove = Remove,
        Cancel = Remove,

        /// <summary>Takes every mark off the selection.</summary>
        RemoveAll = 4,
        DeleteAll = RemoveAll,
        CustomCancel = RemoveAll,
        // The names the Choice part uses: its product page takes a mark off (SubMark) or all of them
        // (ClearMark), its order page puts one on (ChildMark).
        SubMark = Remove,
        ChildMark = Add,
        FavoriteMark = AddMark,
        ClearMark = RemoveAll,
        RemoveMark = Remove,
        RemoveAllMark = RemoveAll
    }

    /// <summary>
    /// An entry of a mark menu: a mark (Value) with its add and remove entries, or one of the
    /// menu's own entries (remove all, edit marks).
    /// </summary>
    public class MarkItem
    {
        public MarkItem(string text, MarkItemType type, MemberMark value = null, MarkItem parent = null)
        {
            Text = text;
            Type = type;
            Value = value;
            Parent = parent;
        }

        public string Text { get; set; }

        public MarkItemType Type { get; set; }

        public MemberMark Value { get; set; }

        /// <summary>The mark entry an add or remove entry belongs to.</summary>
        public MarkItem Parent { get; set; }

        public List<MarkItem> Items { get; } = new List<MarkItem>();
    }
}
