/*
 * Holds a name, a value and an optional code; ToString returns Name, so list controls bound to
 * these objects display the name.
 */
namespace JSON.GTA.Logistics.QUATAVIA
{
    public class QUATAVIABusiness
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Code { get; set; }

        /// <summary>
        /// The two-argument form leaves Code null.
        /// </summary>
        public QUATAVIABusiness(string name, string value)
        {
            Name = name;
            Value = value;
        }
        public QUATAVIABusiness(string name, string value, string code)
        {
            Name = name;
            Value = value;
            Code = code;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
