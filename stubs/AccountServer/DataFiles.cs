// Stand-in for the vendor's download folder (openUri, and apiUri for LazadaCascade.bin): the files under Data/
// beside the program, shipped with it (the README says what each holds), sent as they are.
using System;
using System.IO;
using System.Net;

namespace AccountServer
{
    public sealed partial class Server
    {
        /// <summary>Sends the file the request names under Data/; false when there is none.</summary>
        private static bool ServeDataFile(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            if (!path.StartsWith("Data/", StringComparison.OrdinalIgnoreCase) || !File.Exists(file))
                return false;
            var bytes = File.ReadAllBytes(file);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            return true;
        }
    }
}
