using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Starts a built program as a user does, "mono PROGRAM ARGS", with the native stand-ins of
    /// stubs/bin on LD_LIBRARY_PATH.
    /// </summary>
    static class Child
    {
        public static readonly string OutputDir = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string StubsDir = Path.GetFullPath(Path.Combine(OutputDir, "..", "..", "..", "..", "stubs", "bin"));

        /// <summary>
        /// Returns the exit code; output holds what the program wrote to stdout and stderr.
        /// env entries are "NAME=value".
        /// </summary>
        public static int Run(string program, string args, out string output, params string[] env)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + program + "\" " + args);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.WorkingDirectory = Path.GetDirectoryName(program);
            psi.EnvironmentVariables["LD_LIBRARY_PATH"] = StubsDir;
            foreach (string e in env)
            {
                string[] pair = e.Split(new[] { '=' }, 2);
                psi.EnvironmentVariables[pair[0]] = pair[1];
            }
            using (Process p = Process.Start(psi))
            {
                var stdout = p.StandardOutput.ReadToEndAsync();
                var stderr = p.StandardError.ReadToEndAsync();
                if (!p.WaitForExit(120000))
                    p.Kill();
                output = stdout.Result + stderr.Result;
                return p.ExitCode;
            }
        }

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
