// Stand-in for the Windows API Code Pack shell (Microsoft.WindowsAPICodePack.Shell), which asks the
// Windows shell for a file's thumbnail. No package serves it here; rendering a video frame is not
// rebuilt, so the thumbnail is a blank 256x256 image of the size the shell gives as extra large.
using System.Drawing;
using System.IO;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class ShellFile
    {
        public string Path { get; private set; }

        public ShellThumbnail Thumbnail { get; private set; }

        public static ShellFile FromFilePath(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException(path);
            return new ShellFile { Path = path, Thumbnail = new ShellThumbnail() };
        }
    }

    public class ShellThumbnail
    {
        public Bitmap ExtraLargeBitmap
        {
            get { return new Bitmap(256, 256); }
        }
    }
}
