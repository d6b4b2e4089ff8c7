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

        /// <summary>
        /// Zips the folder's files (its sub-folders kept) into packetFile, replacing it.
        /// </summary>
        public static void PackFiles(string packetFile, string folder)
        {
            if (File.Exists(packetFile))
                File.Delete(packetFile);
            System.IO.Compression.ZipFile.CreateFromDirectory(folder, packetFile);
        }

        /// <summary>
        /// Unzips the whole packet into folder.
        /// </summary>
        public static void UnpackFiles(string packetFile, string folder)
        {
            System.IO.Compression.ZipFile.ExtractToDirectory(packetFile, folder);
        }

        /// <summary>
        /// Unzips only the named entries into folder; false when the packet is no zip or holds none of them.
        /// </summary>
        public static bool UnpackSpecifiedFiles(string packetFile, string folder, params string[] entryNames)
        {
            try
            {
                bool found = false;
                using (var zip = System.IO.Compression.ZipFile.OpenRead(packetFile))
                {
                    foreach (var entry in zip.Entries)
                    {
                        if (Array.IndexOf(entryNames, entry.FullName.Replace('\\', '/')) < 0)
                            continue;
                        var target = Path.Combine(folder, entry.FullName);
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        System.IO.Compression.ZipFileExtensions.ExtractToFile(entry, target, true);
                        found = true;
                    }
                }
                return found;
            }
            catch (InvalidDataException)
            {
                return false;
            }
        }
    }
}
