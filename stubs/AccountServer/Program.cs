// Stand-in for the vendor's account and chat servers: starts the server on the address given as the first
// argument (default http://127.0.0.1:8124/), its data kept in AccountServer.json beside the program.
using System;
using System.IO;
using System.Threading;

namespace AccountServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://127.0.0.1:8124/";
            using (var server = new Server(address, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AccountServer.json")))
            {
                Console.WriteLine("Account and chat server stand-in on " + server.Address + "; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
