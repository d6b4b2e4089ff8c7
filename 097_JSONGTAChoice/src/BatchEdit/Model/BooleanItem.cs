/*
 * Represents one choice of a true/false combo as a bool plus its display text. There are exactly
 * two shared instances, and both fields round-trip through JSON.
 */
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    class BooleanItem : ProcessorConvert
    {
        private BooleanItem(bool value, string text)
        {
            this.Value = value;
            this.Text = text;
        }

        /// <summary>
        /// Leaves Value false and Text null until DeserializeObject fills them.
        /// </summary>
        public BooleanItem() { }

        public bool Value { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return this.Text;
        }

        public static BooleanItem[] Items = new BooleanItem[] { new BooleanItem(true, "是"), new BooleanItem(false, "否") };


        /// <summary>
        /// Maps true to Items[0] and false to Items[1], so callers always get one of the two shared
        /// instances rather than a new object.
        /// </summary>
        public static BooleanItem CreateInstance(bool value)
        {
            return value ? Items[0] : Items[1];
        }



        public override string SerializeObject()
        {
            return base.SerializeObject(new { Value = this.Value, Text = this.Text });
        }

        public override void DeserializeObject(string Data)
        {
            var value = JObject.Parse(Data);
            this.Value = value.Value<bool>("Value");
            this.Text = value.Value<string>("Text");
        }
    }
}
