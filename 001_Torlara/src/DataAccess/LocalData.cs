/*
 * Reads and appends the local session backup, appends logs, and deletes stored files, using paths
 * from LocalPaths, which must be initialised through EnsureLocalStructure first.
 */
using System.IO;
using UnityEngine;
using Torlara.DataAccess;
using Torlara;

namespace Torlara.DataAccess
{
    internal class LocalData
    {
        //reads the stored session data of previous sessions
        public static BackupReadResult ReadBackup()
        {
            // The split on newlines matches the one-JSON-per-line format written by
            // WriteSessionJSON, and the trailing newline leaves an empty last element: writing a
            // and then b gives the lines a, b and an empty one. Any exception while reading
            // becomes ReadFailure.
            string filepath = LocalPaths.dataPath;

            if (File.Exists(filepath))
            {
                try
                {
                    return BackupReadResult.CreateFrom(File.ReadAllText(filepath).Split('\n'));
                }
                catch
                {
                    return BackupReadResult.ReadFailure();
                }
            }
            else
            {
                return BackupReadResult.FileNotFound();
            }
        }

        internal static void WriteSessionJSON(string sessionInfoJSON)
        {
            File.AppendAllText(LocalPaths.dataPath, sessionInfoJSON + "\n");
        }

        internal static void WriteLogs()
        {
            // Appends whatever the Console builder holds at the moment of the call.
            File.AppendAllText(LocalPaths.logPath, Console.GetBuilderContents());
        }

        internal static void ClearBackup()
        {
            if (File.Exists(LocalPaths.dataPath))
            {
                File.Delete(LocalPaths.dataPath);
            }
        }

        internal static void ClearStoredCampaign()
        {
            string[] files = Directory.GetFiles(LocalPaths.hermesDirectory);

            for (int i = 0; i < files.Length; i++)
            {
                // Attributes are reset to Normal first so read-only files can be deleted too.
                File.SetAttributes(files[i], FileAttributes.Normal);
                File.Delete(files[i]);
            }
        }
    }
}
