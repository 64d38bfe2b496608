/*
 * These tests check the launcher by running it as a real process. Each test copies Launcher.exe
 * from the test output folder into a new temporary folder, sometimes adds version subfolders
 * holding RemoteSupport.exe, starts it with standard output redirected and checks the printed
 * text.
 */
using System;
using System.Diagnostics;
using System.IO;
using Common.Client.Helpers;
using Xunit;

namespace Launcher.Tests
{
    public class LauncherTests
    {
        private static readonly string OutputDirectory = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void StartsRemoteSupportInTheLatestVersionFolder()
        {
            string rootPath = CreateLauncherFolder();
            foreach (string folder in new[] { "9.0.0.0", "10.0.0.1" })
            {
                string versionPath = Directory.CreateDirectory(Path.Combine(rootPath, "versions", folder)).FullName;
                File.Copy(Path.Combine(OutputDirectory, "RemoteSupport.exe"), Path.Combine(versionPath, "RemoteSupport.exe"));
            }
            Directory.CreateDirectory(Path.Combine(rootPath, "versions", "latest"));

            // Windows argument parsing turns the doubled backslash before the closing quote into
            // one backslash, so the second argument is C:\Remote Support\ with its spaces kept.
            string output = StartLauncher(rootPath, @"first ""C:\Remote Support\\""").StandardOutput.ReadToEnd();

            Assert.Contains(Path.Combine("versions", "10.0.0.1") + @" with arguments: [first] [C:\Remote Support\]", output);
        }

        [Fact]
        public void ReportsMissingVersionFolder()
        {
            string message = "An error occurred while starting Remote Support: No Remote Support version folder found";
            Process launcher = StartLauncher(CreateLauncherFolder(), "");
            string line;
            // Reading stops at the expected message or at end of stream, where line is null and
            // the assertion fails.
            do
            {
                line = launcher.StandardOutput.ReadLine();
            }
            while (line != null && line != message);
            try
            {
                // Kill throws InvalidOperationException if the process has already exited, and
                // that case is ignored.
                launcher.Kill(); // Where a display exists the error box waits for a click
            }
            catch (InvalidOperationException)
            {
            }

            Assert.Equal(message, line);
        }

        [Fact]
        public void RemovesOnlyVersionSubFolder()
        {
            string path = @"C:\Program Files\Remote Support";
            Assert.Equal(path, PathHelper.RemoveVersionSubFolder(path + @"\versions\1.2.3.4"));
            Assert.Equal(path, PathHelper.RemoveVersionSubFolder(path));
        }

        private static string CreateLauncherFolder()
        {
            // A GUID folder name keeps each test run apart from the others.
            string rootPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            File.Copy(Path.Combine(OutputDirectory, "Launcher.exe"), Path.Combine(rootPath, "Launcher.exe"));
            return rootPath;
        }

        private static Process StartLauncher(string rootPath, string arguments)
        {
            var startInfo = new ProcessStartInfo(Path.Combine(rootPath, "Launcher.exe"), arguments);
            // Redirecting standard output requires UseShellExecute to be false.
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            return Process.Start(startInfo);
        }
    }
}
