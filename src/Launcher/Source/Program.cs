using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Common.Client.Helpers;

namespace Launcher
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            // We need to ensure the current working directory is the same as the directory that contains this executable
            string currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Directory.SetCurrentDirectory(currentDirectory);

            Console.WriteLine("Try starting Remote Support");
            try
            {
                string targetDirectory;
                if (PathHelper.TryGetLatestVersionFolder(currentDirectory, out targetDirectory))
                {
                    string remoteSupportPath = Path.Combine(targetDirectory, "RemoteSupport.exe");
                    var startInfo = new ProcessStartInfo();
                    startInfo.WorkingDirectory = targetDirectory;
                    startInfo.FileName = remoteSupportPath;
                    // Each argument is quoted as needed, so the started program receives the same
                    // arguments.
                    startInfo.Arguments = String.Join(" ", Array.ConvertAll(args, QuoteArgument));
                    startInfo.UseShellExecute = true; // True to ensure process is started outside any job created by the launching application

                    Console.WriteLine("Starting " + remoteSupportPath);
                    // WaitForInputIdle throws InvalidOperationException when the process has no
                    // message loop or has exited. That exception is caught and ignored below.
                    Process.Start(startInfo).WaitForInputIdle();
                }
                else
                {
                    ShowError("No Remote Support version folder found");
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
        }

        private static string QuoteArgument(string argument)
        {
            // An empty argument is quoted as "" so that it isn't lost.
            if (argument.Length > 0 && argument.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
            {
                return argument;
            }

            // Backslashes are doubled where they come before a quote, as the started program reads them there as escapes
            string escaped = Regex.Replace(argument, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so that the closing quote isn't read as escaped.
            // For example, a b\ becomes "a b\\".
            return "\"" + Regex.Replace(escaped, @"(\\+)$", "$1$1") + "\"";
        }

        private static void ShowError(string errorMessage)
        {
            string message = "An error occurred while starting Remote Support: " + errorMessage;
            Console.WriteLine(message);
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
