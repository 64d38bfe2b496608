// Stand-in for the Remote Support application, a separate product that the launcher starts: it only reports how it was started.
using System;
using System.IO;

namespace RemoteSupport
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            Console.WriteLine("Remote Support stand-in started in " + Directory.GetCurrentDirectory() + " with arguments: [" + String.Join("] [", args) + "]");
        }
    }
}
