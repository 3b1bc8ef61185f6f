/*
 * Names of the two metadata entries that backup writes and restore reads.
 */
using System;

namespace BackupDLL
{
    internal static class Constants
    {
        public const string Version = "1.1";
        public const string BackupConfigFileName = "BackupConfigFiles.DI";
        public const string AppVersionFileName = "APPsVersions.DI";
    }
}
