// Stand-in for the IOP gateway SDK: a file sent as one multipart part.
namespace Iop.Api.Util
{
    public class FileItem
    {
        public FileItem(string fileName, byte[] content)
        {
            FileName = fileName;
            Content = content;
        }

        public string FileName { get; }
        public byte[] Content { get; }
    }
}
