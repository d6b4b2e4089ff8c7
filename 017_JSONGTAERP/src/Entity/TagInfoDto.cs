/*
 * Describes how a tag is shown: its names, colors, sort order and bit value.
 */
namespace JSON.GTA.ERP.Entity
{
    public class TagInfoDto
    {
        public string Name { get; set; }
        public string BackColor { get; set; }
        public string FontColor { get; set; }

        public string ShortName { get; set; }

        public int Sort { get; set; }

        public int BitValue { get; set; }
    }
}
