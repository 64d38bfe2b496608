/*
 * Finds the newest numbered version folder under a "versions" directory. RemoveVersionSubFolder
 * first strips any "Remote Support\versions\a.b.c.d" segment, so a path inside a version folder
 * maps back to its root. TryGetLatestVersionFolder then picks the highest parseable folder name.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Common.Client.Helpers
{
    internal static class PathHelper
    {
        internal static string RemoveVersionSubFolder(string path)
        {
            var regex = new Regex(@"(Remote Support)\\versions\\\d+\.\d+\.\d+\.\d+", RegexOptions.IgnoreCase);
            return regex.IsMatch(path) ? regex.Replace(path, "$1") : path;
        }

        internal static bool TryGetLatestVersionFolder(string rootPath, out string latestVersionFolderPath)
        {
            // On any false return the out value is the unmodified input path.
            latestVersionFolderPath = rootPath;
            // Version() is 0.0, so any parsed name above it wins, while non-version names are
            // skipped.
            Version latestVersion = new Version();
            rootPath = RemoveVersionSubFolder(rootPath);
            string versionsPath = Path.Combine(rootPath, "versions");

            if (!Directory.Exists(versionsPath))
            {
                return false;
            }

            bool foundVersionSubFolder = false;
            foreach (string dirPath in Directory.EnumerateDirectories(versionsPath))
            {
                Version version;
                if (Version.TryParse(Path.GetFileName(dirPath), out version) && version > latestVersion)
                {
                    latestVersion = version;
                    foundVersionSubFolder = true;
                }
            }

            if (foundVersionSubFolder)
            {
                latestVersionFolderPath = Path.Combine(versionsPath, latestVersion.ToString());
            }

            return foundVersionSubFolder;
        }
    }
}
