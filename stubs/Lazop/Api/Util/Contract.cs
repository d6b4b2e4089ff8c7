// Stand-in for the Lazop (Lazada Open Platform) gateway SDK: this piece came with the Lazada part.
using System;
using System.IO;

namespace Lazop.Api.Util
{
    /// <summary>
    /// 文件类接口
    /// </summary>
    interface Contract
    {
        /// <summary>
        /// Checked before upload; an invalid file should not be written.
        /// </summary>
        bool IsValid();

        String GetFileName();

        String GetMimeType();

        long GetFileLength();

        /// <summary>
        /// Writes the file content to the request stream.
        /// </summary>
        void Write(Stream output);
    }
}
