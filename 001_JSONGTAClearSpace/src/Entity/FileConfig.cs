using System;

namespace JSON.GTA.ClearSpace.Entity
{
    /// <summary>
    /// One file found in a cache folder.
    /// </summary>
    public class FileConfig
    {
        public string Path { get; set; }

        public long Size { get; set; }

        /// <summary>Last write time; the file's age is counted from it.</summary>
        public DateTime UpdateTime { get; set; }
    }
}
