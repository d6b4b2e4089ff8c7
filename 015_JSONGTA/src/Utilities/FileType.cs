/*
 * File kinds keyed by numeric codes. XLSX shares 8075 with ZIP, and Jpeg, Jpg, Gif and Png alias
 * existing members.
 */
namespace JSON.GTA.Utilities
{
    public enum FileType
    {
        None = 0,
        JPG = 255216,
        GIF = 7173,
        PNG = 13780,
        SWF = 6787,
        RAR = 8297,
        ZIP = 8075,
        _7Z = 55122,
        XLS = 208207,

        /// <summary>
        /// Excel(与ZIP文件头相同)
        /// </summary>
        XLSX = 8075,

        bmp = 6677,

        Jpeg = JPG,
        Jpg = JPG,
        Gif = GIF,
        Png = PNG
    }
}
