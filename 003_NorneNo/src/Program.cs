/*
 * Loads the dongle from the folder holding the running executable, prints its error and stops when
 * loading fails or IsLcEligible returns false, and otherwise prints the licensed version and the
 * PPI flag.
 */
using System;
using System.IO;
using System.Reflection;

namespace NorneNo
{
    static class Program
    {
        static void Main()
        {
            Dongle dongle = new Dongle();
            dongle.SetApplicationPath(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
            if (!dongle.Load() || !dongle.IsLcEligible())
            {
                Console.WriteLine(dongle.GetError(-1));
                return;
            }
            Console.WriteLine("Licensed version: {0}", dongle.GetVersionLCC());
            Console.WriteLine("PPI outputs enabled: {0}", dongle.Is_PPI());
        }
    }
}
