using System.Drawing;
using Imazen.WebP;

namespace JSON.GTA.Utilities
{
    public class Watermarker
    {
        /// <summary>
        /// Decodes WebP data (which GDI+ cannot read) into a bitmap.
        /// </summary>
        public static Image WebpConvrtJpg(byte[] data)
        {
            return new SimpleDecoder().DecodeFromBytes(data, data.Length);
        }
    }
}
