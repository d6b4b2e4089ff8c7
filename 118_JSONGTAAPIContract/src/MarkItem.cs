namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// What a mark menu entry does to the selected items.
    /// </summary>
    public enum MarkItemType
    {
        /// <summary>Opens the mark editor.</summary>
        Modify,
        /// <summary>Puts its parent's mark on the items, or takes it off where all of them carry it.</summary>
        AddOrCancel,
        /// <summary>Takes its parent's mark off the items.</summary>
        Cancel,
        /// <summary>Takes every mark off the items.</summary>
        CustomCancel,
        /// <summary>Sets the mark in Value on the items.</summary>
        Custom
    }

    /// <summary>
    /// A mark menu entry or hot-key target: its mark (Value), its kind, and the entry it hangs under.
    /// </summary>
    public class MarkItem
    {
        public string Name { get; set; }

        public MarkItemType Type { get; set; }

        public MemberMark Value { get; set; }

        public MarkItem Parent { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The program's pages that answer the mark hot-keys.
    /// </summary>
    public enum GTAWindowTab
    {
        Product
    }

    /// <summary>
    /// A hot-key hit: the page it was meant for and what it stands for (a MarkItem).
    /// </summary>
    public class GTAKeyHookNode
    {
        public GTAWindowTab GTATab { get; set; }

        public object Sender { get; set; }
    }
}
