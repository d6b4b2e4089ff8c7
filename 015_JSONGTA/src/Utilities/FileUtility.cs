using System;
using System.IO;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// File helpers of the image and Excel jobs.
    /// </summary>
    public static class FileUtility
    {
        /// <summary>
        /// The type told by the first two bytes, written as their decimal numbers one after the other
        /// (JPEG 255,216 gives 255216); None when the data is too short or the pair is unknown.
        /// </summary>
        public static FileType GetFileType(byte[] datas)
        {
            if (datas == null || datas.Length < 2)
                return FileType.None;
            int code = int.Parse(datas[0].ToString() + datas[1].ToString());
            return Enum.IsDefined(typeof(FileType), code) ? (FileType)code : FileType.None;
        }

        public static void BytesToFile(byte[] bytes, string destFile)
        {
            var folder = Path.GetDirectoryName(destFile);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.WriteAllBytes(destFile, bytes);
        }
    }
}
