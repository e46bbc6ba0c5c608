/*
 * Opens an existing directory in Windows Explorer and does nothing for any path that is not a
 * directory.
 */
using System.Diagnostics;
using System.IO;

namespace DataUnit.Windows
{
    class UICommon
    {
        internal static void ShowExplorer(string path)
        {
            if (Directory.Exists(path))
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = "explorer.exe";
                    // Quoting the path keeps a path with spaces as one argument.
                    p.StartInfo.Arguments = "/e,\"" + path + "\"";
                    p.Start();
                }
            }
        }
    }
}
