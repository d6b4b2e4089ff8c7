// Stand-in for the Lazop (Lazada Open Platform) gateway SDK: a file sent with a call.
using System;
using System.IO;

namespace Lazop.Api.Util
{
    public class FileItem : Contract
    {
        private readonly string fileName;
        private readonly byte[] content;

        public FileItem(string fileName, byte[] content)
        {
            this.fileName = fileName;
            this.content = content;
        }

        public bool IsValid()
        {
            return content != null && !string.IsNullOrEmpty(fileName);
        }

        public String GetFileName()
        {
            return Path.GetFileName(fileName);
        }

        public String GetMimeType()
        {
            // Always octet-stream in this stub, whereas the SDK works out the type from the
            // content's leading bytes.
            return "application/octet-stream";
        }

        public long GetFileLength()
        {
            return content.Length;
        }

        public void Write(Stream output)
        {
            output.Write(content, 0, content.Length);
        }
    }
}
