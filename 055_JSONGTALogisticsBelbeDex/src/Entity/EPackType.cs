/*
 * Plain holder pairing a pack type's name with its value, both set through the constructor.
 */
namespace JSON.GTA.Logistics.BelbeDex.Entity
{
    public class EPackType
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public EPackType(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
}
