/*
 * Pairs a shipping channel code with its name; ToString returns the name, so controls that list
 * Channel objects show it directly.
 */
namespace JSON.GTA.Logistics.FourPXNew
{
    public class Channel
    {

        public Channel(string code, string name)
        {
            Code = code;
            Name = name;
        }
        public Channel()
        {

        }
        public string Code { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
