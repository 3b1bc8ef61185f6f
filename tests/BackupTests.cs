/*
 * Runs DIBackup and DIRestore against real files in a fresh folder. The tests check the zip's
 * entries, its manifest and version list, the files that come back on restore, and the error codes
 * raised for bad input, missing archives and paths that escape the app folder. Error callbacks are
 * collected as "code message" strings.
 */
using BackupDLL;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class BackupTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder.
        /// </summary>
        readonly string root = Child.NewFolder();
        readonly List<string> errors = new List<string>();

        string Path_(params string[] parts)
        {
            return Path.Combine(new[] { root }.Concat(parts).ToArray());
        }

        void Write(string text, params string[] parts)
        {
            // WriteAllText does not create folders, so the parent folder is made first.
            Directory.CreateDirectory(Path.GetDirectoryName(Path_(parts)));
            File.WriteAllText(Path_(parts), text);
        }

        static string Input(string apps, string types)
        {
            // DongleNumber, Customer and InstallItem come back in APPsVersions.DI, which the first
            // test checks.
            return "<?xml version='1.0' encoding='utf-8'?><Input><DongleNumber>77</DongleNumber><Customer>Acme</Customer><InstallItem>Press 1</InstallItem>" +
                "<Apps>" + apps + "</Apps><FileType>" + types + "</FileType></Input>";
        }

        static string App(string name, string path, string options = "")
        {
            // The options text is inserted as raw attributes, for example Subfolders='true'.
            return string.Format("<App Name='{0}' Path='{1}' {2}/>", name, path, options);
        }

        /// <summary>
        /// DI_Batch (xml files, with subfolders) and Liquid (all files, no subfolders), in a folder
        /// whose name also holds "DI_Batch", backed up into save/; returns the zip path that Result
        /// reported.
        /// </summary>
        string Backup()
        {
            // The source folder's name also contains "DI_Batch", a second place where the app name
            // appears in the path.
            Write("control", "DI_Batch_src", "DI_Batch", "Control.xml");
            Write("notes", "DI_Batch_src", "DI_Batch", "notes.log");
            Write("config", "DI_Batch_src", "DI_Batch", "Config", "Config.xml");
            Write("", "DI_Batch_src", "DI_Batch", "AppVersion_2.2.0.1.txt");
            Write("data", "DI_Batch_src", "Liquid", "data.bin");
            Write("deep", "DI_Batch_src", "Liquid", "Sub", "deep.xml");
            Write("", "DI_Batch_src", "Liquid", "AppVersion_1.0.txt");
            Directory.CreateDirectory(Path_("save"));
            string zip = null;
            // Only the success callback sets zip, so the value stays null when Create reports an
            // error.
            new DIBackup(z => zip = z, (c, m) => errors.Add(c + " " + m)).Create(
                Input(App("DI_Batch", Path_("DI_Batch_src", "DI_Batch"), "Subfolders='true'") + App("Liquid", Path_("DI_Batch_src", "Liquid"), "AllFiles='True'"), "<Type Ext='.xml'/>"),
                Path_("save"));
            return zip;
        }

        /// <summary>
        /// The versions text that DIRestore passed to its success callback.
        /// </summary>
        string reported;

        string Restore(string zip, string input, out bool result)
        {
            string versions;
            result = new DIRestore(v => reported = v, (c, m) => errors.Add(c + " " + m)).Start(zip, input, out versions);
            return versions;
        }

        [Fact]
        public void Backup_zips_the_listed_files_with_the_manifest_and_the_version_list()
        {
            string zip = Backup();

            Assert.Empty(errors);
            Assert.Equal(new[] { zip }, Directory.GetFiles(Path_("save")));
            // The zip name is an eight-digit and a six-digit number followed by _Backup.zip.
            Assert.Matches(@"^\d{8}_\d{6}_Backup\.zip$", Path.GetFileName(zip));
            using (ZipArchive archive = ZipFile.OpenRead(zip))
            {
                // Stored names carry a numeric suffix, which the regex strips. The comparison is
                // ordinal, so "APPs..." sorts before "AppV...". notes.log (not .xml) and deep.xml
                // (no subfolders for Liquid) are absent.
                Assert.Equal(new[] { "APPsVersions.DI", "AppVersion_1.0.txt", "BackupConfigFiles.DI", "Config.xml", "Control.xml", "data.bin" },
                    archive.Entries.Select(x => Regex.Replace(x.FullName, @"_\d+$", "")).OrderBy(x => x, System.StringComparer.Ordinal));
                XElement manifest = XElement.Load(archive.GetEntry("BackupConfigFiles.DI").Open());
                XElement config = manifest.Elements("File").Single(x => (string)x.Element("OrgName") == "Config.xml");
                Assert.Equal("DI_Batch", (string)config.Element("AppName"));
                // Subfolder is stored relative to the app folder with a leading separator.
                Assert.Equal(Path.DirectorySeparatorChar + "Config", (string)config.Element("Subfolder"));
                XElement versions = XElement.Load(archive.GetEntry("APPsVersions.DI").Open());
                Assert.Equal("77", (string)versions.Element("DongleNumber"));
                Assert.Equal("Acme", (string)versions.Element("Customer"));
                Assert.Equal("Press 1", (string)versions.Element("InstallItem"));
                Assert.Equal(new[] { "DI_Batch 2.2.0.1", "Liquid 1.0" },
                    versions.Element("Apps").Elements("App").Select(x => x.Attribute("Name").Value + " " + x.Attribute("Version").Value).OrderBy(x => x));
            }
        }

        [Fact]
        public void Restore_puts_the_files_of_the_listed_apps_back_overwriting_and_deletes_the_archive()
        {
            string zip = Backup();
            // An existing file that the restore must overwrite.
            Write("old", "dst", "Control.xml");
            bool result;

            // A leading XML comment must be accepted. Only DI_Batch is listed, so Liquid's files
            // are not restored.
            string versions = Restore(zip, "<!-- DI_Batch only --><Input><Apps>" + App("DI_Batch", Path_("dst")) + "</Apps></Input>", out result);

            Assert.True(result);
            Assert.Empty(errors);
            // The returned text is the whole version list, Liquid included, serialized with double
            // quotes.
            Assert.Contains("<App Name=\"Liquid\" Version=\"1.0\" />", versions);
            Assert.Equal(versions, reported);
            Assert.Equal("control", File.ReadAllText(Path_("dst", "Control.xml")));
            Assert.Equal("config", File.ReadAllText(Path_("dst", "Config", "Config.xml")));
            // Only Control.xml and Config/Config.xml arrive. notes.log was never zipped, and
            // Liquid was not asked for.
            Assert.Equal(2, Directory.GetFiles(Path_("dst"), "*", SearchOption.AllDirectories).Length);
            // A successful restore deletes the archive.
            Assert.False(File.Exists(zip));
        }

        [Fact]
        public void Backup_reports_config_errors_by_code()
        {
            // Codes: 1 for XML that cannot be parsed (any message), 2 for an empty app or
            // file-type list, 3 for a wrong root element.
            string types = "<Type Ext='.xml'/>", apps = App("A", root);
            foreach (var input in new[] {
                new { xml = "<Input>", error = "1 " },
                new { xml = Input("", types), error = "2 No application to backup!" },
                new { xml = Input(apps, ""), error = "2 No file type for backup!" },
                new { xml = "<Other/>", error = "3 Wrong input param format!" } })
            {
                errors.Clear();
                string zip = null;
                new DIBackup(z => zip = z, (c, m) => errors.Add(c + " " + m)).Create(input.xml, root);
                Assert.Null(zip);
                // Exactly one error is reported for each input.
                Assert.StartsWith(input.error, errors.Single());
            }
        }

        [Fact]
        public void Restore_refuses_a_missing_archive_one_without_manifest_and_entries_leading_outside_the_app_folder()
        {
            bool result;
            string input = "<Input><Apps>" + App("A", Path_("app")) + "</Apps></Input>";
            // A missing archive fails with code 0.
            Restore(Path_("none.zip"), input, out result);
            Assert.False(result);
            Assert.Equal("0 Missing archive file!", errors.Single());

            errors.Clear();
            // A zip without BackupConfigFiles.DI fails with code 2.
            using (ZipArchive archive = ZipFile.Open(Path_("empty.zip"), ZipArchiveMode.Create))
                archive.CreateEntry("other.txt");
            Restore(Path_("empty.zip"), input, out result);
            Assert.Equal("2 Missing backup config file!", errors.Single());

            errors.Clear();
            using (ZipArchive archive = ZipFile.Open(Path_("evil.zip"), ZipArchiveMode.Create))
            {
                // The app folder is root/app. "/../out" would land in root/out and "../y" in
                // root/y, so both entries are refused, each naming x_1.
                using (StreamWriter w = new StreamWriter(archive.CreateEntry("BackupConfigFiles.DI").Open()))
                    w.Write("<ConfigFiles><File><AppName>A</AppName><Subfolder>/../out</Subfolder><ZipName>x_1</ZipName><OrgName>x</OrgName></File>" +
                        "<File><AppName>A</AppName><ZipName>x_1</ZipName><OrgName>../y</OrgName></File></ConfigFiles>");
                using (StreamWriter w = new StreamWriter(archive.CreateEntry("x_1").Open()))
                    w.Write("evil");
                // An empty version list is present too, so both files the restore reads exist.
                archive.CreateEntry("APPsVersions.DI");
            }
            Restore(Path_("evil.zip"), input, out result);
            Assert.Equal(new[] { "0 Invalid file location: x_1", "0 Invalid file location: x_1" }, errors);
            Assert.False(File.Exists(Path_("out", "x")));
            Assert.False(File.Exists(Path_("y")));
        }
    }
}
