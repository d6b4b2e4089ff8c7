using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A name in several languages, keyed by language code ("zh", "en").
    /// </summary>
    public class AliNames2
    {
        public AliNames2(Dictionary<string, string> names)
        {
            Names = names;
        }

        public Dictionary<string, string> Names { get; }

        public string this[string language] => Names != null && Names.TryGetValue(language, out var name) ? name : null;

        public string NameCn => this["zh"];

        public string NameEn => this["en"];

        /// <summary>
        /// The Chinese name, which lists and saved mappings show (as the attribute's DisplayName).
        /// </summary>
        public override string ToString() => NameCn;
    }
}
