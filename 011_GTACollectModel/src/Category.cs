/*
 * Loads the category tree from a local binary file and downloads a fresh copy first when the file
 * is missing or more than a day old. GetCategoryList reads flat records from the file with the
 * private Get* readers. FindChildCategoryList then links those records into nested arrays,
 * starting from parent ID 0. A shared static lock keeps two callers in this process from
 * downloading and reading the file at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace GTA.Collect.Model
{
    /// <summary>
    /// Tree node: ChildCategories is null for a leaf and holds the array that FindChildCategoryList
    /// built otherwise.
    /// </summary>
    public class Category
    {
        /// <summary>
        /// 父类目
        /// </summary>
        public long ParentCategoryId { get; set; }
        /// <summary>
        /// 是否为叶节点
        /// </summary>
        public bool Isleaf { get; set; }
        /// <summary>
        /// 宝贝类目唯一ID 
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// 英文名
        /// </summary>
        public string EnName { get; set; }
        /// <summary>
        /// 中文名
        /// </summary>
        public string CnName { get; set; }
        /// <summary>
        /// 类目下的子类目
        /// </summary>
        public Category[] ChildCategories { get; set; }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static FileStream OpenFile(string fileName)
        {
            return new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }
        /// <summary>
        /// 读取value数据
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        private static string GetString(FileStream stream)
        {
            if (stream.CanRead)
            {
                // One byte gives the byte count, so a string can be at most 255 bytes, and that
                // many UTF-8 bytes follow. A count of 0, or -1 at end of stream, returns null
                // rather than an empty string.
                int count = stream.ReadByte();
                if (count > 0)
                {
                    byte[] buffer = new byte[count];
                    stream.Read(buffer, 0, buffer.Length);
                    return Encoding.UTF8.GetString(buffer);
                }
                return null;
            }
            return null;
        }
        /// <summary>
        /// 读取64位数字
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        private static Int64 GetInt64(FileStream stream)
        {
            // Reads 8 bytes as a signed 64-bit integer in the machine's byte order, as
            // BitConverter does.
            byte[] buffer = new byte[8];
            stream.Read(buffer, 0, buffer.Length);
            return BitConverter.ToInt64(buffer, 0);
        }
        /// <summary>
        /// 读取布尔
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        private static Boolean GetBoolean(FileStream stream)
        {
            // Any nonzero byte reads as true.
            byte[] buffer = new byte[1];
            stream.Read(buffer, 0, buffer.Length);
            return BitConverter.ToBoolean(buffer, 0);
        }
        /// <summary>
        /// Every GetCategoryList call locks on this shared object, so downloads and reads run one
        /// at a time.
        /// </summary>
        public static readonly object locks = new object();
        /// <summary>
        /// 获取类目表
        /// </summary>
        /// <returns></returns>
        public static Category[] GetCategoryList(string categoryPath)
        {
            lock (locks)
            {
                if (!File.Exists(categoryPath))
                {
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadFile("http://api.t04.example/Data/Category.bin", categoryPath);
                    }
                }
                else
                {
                    FileInfo info = new FileInfo(categoryPath);
                    // The file is refreshed when its last write is over one day old. Written 25
                    // hours ago gives TotalDays of about 1.04, so it is downloaded again; written
                    // 23 hours ago, it is not.
                    if ((DateTime.Now - info.LastWriteTime).TotalDays > 1d)
                    {
                        using (WebClient client = new WebClient())
                        {
                            client.DownloadFile("http://api.t04.example/Data/Category.bin", categoryPath);
                        }
                    }
                }
                List<Category> source = new List<Category>();
                using (FileStream stream = OpenFile(categoryPath))
                {
                    while (stream.Position < stream.Length)
                    {
                        // Each record holds, in order, an 8-byte ID, an 8-byte parent ID, a 1-byte
                        // leaf flag, then the Chinese and English names as length-prefixed
                        // strings. Reading these fields in another order would misalign every
                        // later record.
                        Category cat = new Category();
                        long id = GetInt64(stream);
                        long parentId = GetInt64(stream);
                        bool isleaf = GetBoolean(stream);
                        string cnname = GetString(stream);
                        string enname = GetString(stream);

                        cat.CnName = cnname;
                        cat.EnName = enname;
                        cat.Isleaf = isleaf;
                        cat.ID = id;
                        cat.ParentCategoryId = parentId;
                        source.Add(cat);
                    }
                }
                // Roots are the records whose parent ID is 0. A record whose parent chain never
                // reaches 0 is left out of the result.
                return FindChildCategoryList(source, 0).ToArray();
            }
        }
        /// <summary>
        /// 循环查找子类目
        /// </summary>
        /// <param name="source"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        private static Category[] FindChildCategoryList(List<Category> source, long parentId)
        {
            // Scans the whole list once for each level it visits, so children keep their file
            // order. A leaf gets null. A non-leaf with no matching children gets an empty array.
            List<Category> lists = new List<Category>();
            foreach (Category cat in source)
            {
                if (cat.ParentCategoryId == parentId)
                {
                    if (cat.Isleaf)
                    {
                        cat.ChildCategories = null;
                    }
                    else
                    {
                        cat.ChildCategories = FindChildCategoryList(source, cat.ID);
                    }
                    lists.Add(cat);
                }
            }
            return lists.ToArray();
        }
    }
}
