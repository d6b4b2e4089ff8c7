/*
 * Writes a binary header made of an 8-byte length, a 256-byte UTF-16 filename field padded with
 * zeros, and any extra strings as raw UTF-16 bytes. ReadFrom reads back the length and the
 * filename.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 文件头。
    /// </summary>
    class FileHeader
    {
        /// <summary>
        /// 文件大小。
        /// </summary>
        public Int64 length;

        /// <summary>
        /// 文件名。
        /// </summary>
        public string filename;

        /// <summary>
        /// 其他信息。
        /// </summary>
        public string[] otherInfos;

        /// <summary>
        /// 写入文件流中。
        /// </summary>
        /// <param name="fs"></param>
        public void WriteTo(Stream fs)
        {
            // BitConverter uses the machine's byte order, so the writer and the reader must share
            // it.
            byte[] lengthbuff = BitConverter.GetBytes(length);
            byte[] filenamebuff = new byte[256];
            // Each UTF-16 character takes two bytes, so a name of up to 128 characters fits. A
            // longer name makes CopyTo throw.
            System.Text.Encoding.Unicode.GetBytes(filename).CopyTo(filenamebuff, 0);

            fs.Write(lengthbuff, 0, lengthbuff.Length);
            fs.Write(filenamebuff, 0, filenamebuff.Length);
            if (otherInfos != null && otherInfos.Length > 0)
            {
                // Extra strings are written back to back, with no length or separator.
                foreach (string item in otherInfos)
                {
                    byte[] bytes = System.Text.Encoding.Unicode.GetBytes(item);
                    fs.Write(bytes, 0, bytes.Length);
                }
            }
        }

        /// <summary>
        /// 读取文件。
        /// </summary>
        /// <param name="fs">文件流。</param>
        public bool ReadFrom(Stream fs)
        {
            // Only the 8-byte size of this buffer matters, because the read overwrites its
            // contents.
            byte[] lengthbuff = BitConverter.GetBytes(length);
            byte[] filenamebuff = new byte[256];

            // A short read from either Read returns false and leaves the fields unchanged.
            // Stream.Read may return fewer bytes than requested, and that also counts as failure.
            if (lengthbuff.Length != fs.Read(lengthbuff, 0, lengthbuff.Length))
            {
                return false;
            }
            if (filenamebuff.Length != fs.Read(filenamebuff, 0, filenamebuff.Length))
            {
                return false;
            }

            length = BitConverter.ToInt64(lengthbuff, 0);
            // The zero padding is trimmed, so a name shorter than 128 characters comes back
            // exactly.
            filename = System.Text.Encoding.Unicode.GetString(filenamebuff).Trim('\0');
            return true;
        }
    }
}
