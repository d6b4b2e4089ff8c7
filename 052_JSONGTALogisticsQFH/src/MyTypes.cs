/*
 * Name/value pair whose display text, through ToString, is its Name.
 */
namespace JSON.GTA.Logistics.QFH {
    public class MyTypes {
        public string Name { get; set; }
        public string Value { get; set; }
        public override string ToString() {
            return Name;
        }
    }
}
