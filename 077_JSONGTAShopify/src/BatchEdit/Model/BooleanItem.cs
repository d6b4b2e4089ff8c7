/*
 * Holds the two display choices for a bool as shared instances: true is shown as 是 and false as 否.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    internal class BooleanItem
    {
        private BooleanItem(bool value, string text)
        {
            Value = value;
            Text = text;
        }



        public bool Value { get; private set; }


        public string Text { get; private set; }



        public override string ToString()
        {
            return Text;
        }



        public static BooleanItem CreateInstance(bool value)
        {
            // Index 0 holds true and index 1 holds false, so CreateInstance(false) returns
            // Items[1]. The order of Items must stay in step with this line.
            return value ? Items[0] : Items[1];
        }

        public static BooleanItem[] Items = new[] { new BooleanItem(true, "是"), new BooleanItem(false, "否") };
    }
}
