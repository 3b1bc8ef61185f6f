/*
 * A command-line demo of DIBackup, DIRestore and ProcessLimit. The first argument picks the
 * action, and the other arguments are file paths. Backup and restore print their result through
 * the callbacks, and errors go to PrintError.
 */
using BackupDLL;
using MelroTec.Classes;
using System;
using System.IO;

namespace Examples
{
    /// <summary>
    /// Examples.exe backup INPUT.xml SAVEFOLDER
    /// Examples.exe restore BACKUP.zip INPUT.xml
    /// Examples.exe limit
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            // With no arguments args[0] throws. An unknown action does nothing.
            switch (args[0])
            {
                case "backup":
                    new DIBackup(zip => Console.WriteLine("Backup: {0}", zip), PrintError).Create(File.ReadAllText(args[1]), args[2]);
                    break;
                case "restore":
                    string versions;
                    new DIRestore(list => Console.WriteLine("Restored, versions:\n{0}", list), PrintError).Start(args[1], File.ReadAllText(args[2]), out versions);
                    break;
                case "limit":
                    // Limit of 1 running copy named "Examples". ExceedLimit is true only when more
                    // copies than that are running.
                    ProcessLimit limit = new ProcessLimit("Examples", 1);
                    Console.WriteLine(limit.ExceedLimit ? "Limit exceeded" : "Limit not exceeded");
                    // Keeps this process alive until Enter is pressed, so a copy started meanwhile
                    // counts it.
                    Console.ReadLine();
                    break;
            }
        }

        static void PrintError(int _code, string _message)
        {
            Console.WriteLine("Error {0}: {1}", _code, _message);
        }
    }
}
