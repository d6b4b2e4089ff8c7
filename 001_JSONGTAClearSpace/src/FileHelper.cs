using JSON.GTA.ClearSpace.Entity;
using System;
using System.IO;
using System.Linq;

namespace JSON.GTA.ClearSpace
{
    /// <summary>
    /// Lists and deletes cache files, raising an event with the sender set beforehand for each one.
    /// </summary>
    public class FileHelper
    {
        public event EventHandler<FileConfig> eventLoadFile;

        public event EventHandler<FileConfig> eventDeleteFile;

        public object LoadFileSender { get; set; }

        public object DeleteFileSender { get; set; }

        /// <summary>
        /// Raises eventLoadFile for each file under path, subfolders included, whose name ends with
        /// one of the suffixes (any file when there are none). A missing folder gives no files.
        /// </summary>
        public void ReadFile(string path, string[] suffixs)
        {
            if (!Directory.Exists(path))
            {
                return;
            }
            foreach (var file in new DirectoryInfo(path).EnumerateFiles("*", SearchOption.AllDirectories))
            {
                if (suffixs.Length == 0 || suffixs.Any(s => file.Name.EndsWith(s, StringComparison.OrdinalIgnoreCase)))
                {
                    eventLoadFile?.Invoke(LoadFileSender, ToConfig(file));
                }
            }
        }

        /// <summary>
        /// Deletes the files one by one, raising eventDeleteFile after each. A file already gone is
        /// passed over; any other failure is thrown to the caller.
        /// </summary>
        public void ClearFiles(string[] paths)
        {
            foreach (var path in paths)
            {
                var file = new FileInfo(path);
                if (!file.Exists)
                {
                    continue;
                }
                var config = ToConfig(file);
                file.Delete();
                eventDeleteFile?.Invoke(DeleteFileSender, config);
            }
        }

        private static FileConfig ToConfig(FileInfo file)
        {
            return new FileConfig { Path = file.FullName, Size = file.Length, UpdateTime = file.LastWriteTime };
        }
    }
}
