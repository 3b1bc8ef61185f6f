using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// NorneNo.exe runs from app/ in a new folder, with the key driver's stand-in, which finds no
    /// key. The licence file is looked for in app/ and then in the folder above.
    /// </summary>
    public class NorneNoTests
    {
        readonly string dir = Child.NewFolder();

        string Run()
        {
            string app = Path.Combine(dir, "app");
            Directory.CreateDirectory(app);
            File.Copy(Path.Combine(Child.OutputDir, "NorneNo.exe"), Path.Combine(app, "NorneNo.exe"), true);
            string output;
            Child.Run(Path.Combine(app, "NorneNo.exe"), "", out output);
            return output;
        }

        [Fact]
        public void No_licence_file_or_two_of_them_are_refused()
        {
            Assert.Equal("LCC file is missing!\n", Run());
            File.WriteAllText(Path.Combine(dir, "app", "a.lcc"), "");
            File.WriteAllText(Path.Combine(dir, "app", "b.lcc"), "");
            Assert.StartsWith("Too many LCC licence files found", Run());
        }

        [Fact]
        public void A_file_that_is_not_a_licence_loads_and_is_refused_without_a_key()
        {
            File.WriteAllText(Path.Combine(dir, "some.lcc"), "xyzzy");
            Assert.Equal("Wrong license type\n", Run());
        }
    }
}
