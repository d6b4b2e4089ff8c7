/*
 * Names one yearly archive file: the year it covers, its path, and whether it holds orders or
 * order archive records. The constructor sets all three.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A yearly archive file.
    /// </summary>
    public class ArchiveDBInfo
    {
        public ArchiveDBInfo(int year, string filePath, ArchiveDbType dbType)
        {
            Year = year;
            FilePath = filePath;
            DbType = dbType;
        }

        public int Year { get; set; }

        public string FilePath { get; set; }

        public ArchiveDbType DbType { get; set; }
    }
}
