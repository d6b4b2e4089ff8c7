#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Model
#else
namespace GTA.Collect.BatchEdit.Model
#endif
{
    class BooleanItem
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
            if (value)
            {
                return Items[0];
            }
            else
            {
                return Items[1];
            }
        }

        /// <summary>
        /// 布尔值
        /// </summary>
        public static BooleanItem[] Items = new BooleanItem[] {
            new BooleanItem(true,"是"),
            new BooleanItem(false,"否")
        };
    }
}
