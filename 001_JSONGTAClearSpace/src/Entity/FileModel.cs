using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.ClearSpace.Entity
{
    /// <summary>
    /// One cache folder of Config.xml with the files found in it.
    /// </summary>
    public class FileModel : NotifyPropertyBase
    {
        private int _selectItem;
        private long _fileSize;
        private int _fileCount;

        public string Name { get; set; }

        /// <summary>The folder, relative to the program folder.</summary>
        public string FilePath { get; set; }

        public bool IsSelect { get; set; }

        /// <summary>The age choices: display text and days.</summary>
        public List<KeyValuePair<string, int>> OptionAl { get; set; }

        public bool IsOption { get; set; }

        /// <summary>File name endings to look for; empty for every file.</summary>
        public List<string> Suffixs { get; set; }

        /// <summary>Every file found, whatever its age.</summary>
        public List<FileConfig> FileList { get; } = new List<FileConfig>();

        /// <summary>
        /// The chosen age in days (0 for any age). Setting it counts the files again.
        /// </summary>
        public int SelectItem
        {
            get { return _selectItem; }
            set
            {
                _selectItem = value;
                var files = GetFileList();
                FileCount = files.Length;
                FileSize = files.Sum(f => f.Size);
                OnPropertyChanged(nameof(SelectItem));
            }
        }

        public long FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; OnPropertyChanged(nameof(FileSize)); }
        }

        public int FileCount
        {
            get { return _fileCount; }
            set { _fileCount = value; OnPropertyChanged(nameof(FileCount)); }
        }

        /// <summary>
        /// The files at least SelectItem days old: the ones counted and deleted.
        /// </summary>
        public FileConfig[] GetFileList()
        {
            return FileList.ToArray()
                .Where(f => SelectItem <= 0 || DateTime.Now.Subtract(f.UpdateTime).TotalDays >= SelectItem)
                .ToArray();
        }
    }
}
