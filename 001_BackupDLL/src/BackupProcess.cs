using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Xml;

namespace BackupDLL
{
    // Implement backup process
    internal class BackupProcess
    {
        /// <summary>
        /// One file picked for backup; zipName keeps entries unique when the same file name is
        /// found in several folders.
        /// </summary>
        private struct stFile
        {
            public string fileName; // file original name
            public string zipName;  // file name in zip archive
            public string appName;  // application name
            public string subfolder;// subfolder name
            public string path;     // path string
        }

        private struct stAppVersion
        {
            public string name;     // application name
            public string version;  // version string
        }

        DIBackup.Error cb_udtError;
        private string g_strError;
        private List<stFile> g_arFiles;
        private List<string> g_arType;
        private List<stAppVersion> g_arAppVersion;
        private int g_iFileCount;
        private string g_strAppPath; // path of the app being read, the root of its subfolders, with no trailing separator

        private BackupParam g_udtParam = new BackupParam();

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_param"></param>
        /// <param name="_udtError"></param>
        public BackupProcess(BackupParam _param, DIBackup.Error _udtError)
        {
            g_strError = String.Empty;
            g_udtParam = _param;
            cb_udtError = _udtError;
        }

        /// <summary>
        /// return error
        /// </summary>
        /// <returns></returns>
        public string Error()
        {
            return g_strError;
        }

        /// <summary>
        /// Start backuping files
        /// 1. fill file list
        /// 2. write backup config and application version files to _savePath
        /// 3. zip them together with the listed files into an archive in _savePath
        /// </summary>
        /// <param name="_savePath"></param>
        public string Start(string _savePath)
        {
            // The counter is reset for each run, so zip entry suffixes start at 1 in every
            // archive.
            g_iFileCount = 0;
            g_strError = String.Empty;
            g_arFiles = new List<stFile>();
            g_arType = new List<string>(g_udtParam.FileType_Get()); // Copy File Types
            g_arAppVersion = new List<stAppVersion>();

            FillFileListFromStruct(g_udtParam.AppName_Get());

            return CopyFilesAndZip(g_arFiles, _savePath);
        }

        /// <summary>
        /// Read directory and its sub-directories (optional) in DI Layer file system, and add the files to file list
        /// </summary>
        /// <param name="_mainName"></param>
        /// <param name="_DirectoryPath"></param>
        /// <param name="_subfolders"></param>
        private void FillFileListFromDirectory(string _mainName, string _DirectoryPath, bool _subfolders, bool _allFiles)
        {
            // Adds matching files under one folder to g_arFiles and records any AppVersion_*.txt
            // it finds. A folder that does not exist is skipped without error.
            int idx = -1;

            // check directory
            if (!Directory.Exists(_DirectoryPath))
                return;

            // read files and fill array
            string[] files = Directory.GetFiles(_DirectoryPath);
            foreach (string s in files)
            {
                // AppVersion_x.x.x.x.txt
                if (Path.GetExtension(s).ToUpper() == ".TXT" &&
                    Path.GetFileNameWithoutExtension(s).StartsWith("AppVersion_"))
                {
                    stAppVersion appver = new stAppVersion();
                    // The app name is taken from the containing folder's name, not from _mainName.
                    appver.name = (new DirectoryInfo(Path.GetDirectoryName(s))).Name;
                    appver.version = Path.GetFileNameWithoutExtension(s).Remove(0, 11);

                    g_arAppVersion.Add(appver);
                }

                if (_allFiles)
                {
                    // Any non-negative value means the file is included; 0 does not point to a
                    // file type here.
                    idx = 0; // All files
                }
                else
                {
                    // find file type
                    idx = g_arType.FindIndex(x => x.ToUpper() == Path.GetExtension(s).ToUpper());
                }

                if (idx >= 0)
                {
                    stFile udt = new stFile();

                    g_iFileCount++;
                    udt.appName = _mainName;
                    udt.fileName = Path.GetFileName(s);
                    // E.g. the 2nd file found, Control.xml, becomes "Control.xml_2".
                    udt.zipName = string.Format("{0}_{1}", Path.GetFileName(s), g_iFileCount);
                    udt.path = Path.GetFullPath(s);
                    // The subfolder is whatever follows the app's path in the folder path, e.g.
                    // app path "C:\DI_Batch" and folder "C:\DI_Batch\Config" give "\Config".
                    // Restore expects this leading separator and strips it.
                    udt.subfolder = _DirectoryPath.Substring(g_strAppPath.Length);

                    // save to file list
                    g_arFiles.Add(udt);
                }
            }

            // sub-folder
            if (_subfolders)
            {
                string[] subf = Directory.GetDirectories(_DirectoryPath);
                foreach (string f in subf)
                {
                    // An unreadable subfolder is skipped so the rest of the tree is still scanned.
                    try
                    {
                        FillFileListFromDirectory(_mainName, f, _subfolders, _allFiles); // recursive call
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Read directory and its sub-directories (optional) in DI Layer file system using struct array, and add the files to file list
        /// </summary>
        /// <param name="_arApps"></param>
        private void FillFileListFromStruct(BackupParam.stApp[] _arApps)
        {
            foreach (BackupParam.stApp app in _arApps)
            {
                // read file infomation
                g_strAppPath = app.path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                FillFileListFromDirectory(app.name, app.path, app.subfolders, app.allfiles);
            }
        }

        /// <summary>
        /// The manifest and version files are written to _savePath first, because
        /// CreateEntryFromFile reads them from disk. They are deleted after zipping.
        /// </summary>
        private string CopyFilesAndZip(List<stFile> arFiles, string _savePath)
        {
            string zipName = String.Empty;
            string zipPath = String.Empty;
            ZipArchive zip = null;

            try
            {
                string backupXmlPath = Path.Combine(_savePath, Constants.BackupConfigFileName);
                string appVerPath = Path.Combine(_savePath, Constants.AppVersionFileName);

                // Create backup config file (xml) and save at save path
                CreateBackupConfigFile(backupXmlPath);

                // Create file for application version list
                CreateAppVersionsFile(appVerPath);

                // create name for backupzip
                zipName = DateTime.Now.ToString("yyyyMMdd_HHmmss_") + "Backup.zip";
                // The name has a one-second resolution, so two backups in the same second target
                // the same path.
                zipPath = Path.Combine(_savePath, zipName);

                // Create zip file
                zip = ZipFile.Open(zipPath, ZipArchiveMode.Create);

                // zip backup config file (xml)
                zip.CreateEntryFromFile(backupXmlPath, Constants.BackupConfigFileName);

                // zip application version file (xml)
                zip.CreateEntryFromFile(appVerPath, Constants.AppVersionFileName);

                // zip other files
                foreach (stFile file in arFiles)
                {
                    try
                    {
                        // Files that cannot be read are still listed in the manifest; restore
                        // skips entries missing from the zip.
                        zip.CreateEntryFromFile(file.path, file.zipName);
                    }
                    catch { }
                }

                Thread.Sleep(300);

                // delete temporary files
                File.Delete(backupXmlPath);
                File.Delete(appVerPath);
            }
            catch (Exception ex)
            {
                // A non-empty error makes DIBackup report failure even though zipPath is returned.
                g_strError = string.Format("cca: {0}", ex.Message);
            }

            // Disposing writes the zip's central directory; the archive is not complete until this
            // runs.
            if (zip != null)
                zip.Dispose();

            return zipPath;
        }

        private void CreateBackupConfigFile(string _fullPath)
        {
            XmlDocument doc = new XmlDocument();

            XmlElement root = doc.CreateElement("ConfigFiles");

            XmlAttribute attrib = doc.CreateAttribute("Count");
            // Count includes every listed file, including any that failed to zip.
            attrib.Value = string.Format("{0}", g_arFiles.Count);
            root.Attributes.Append(attrib);

            doc.AppendChild(root);

            /* xml format 
             * 
            <ConfigFiles Count="2">
                <File>
                    <AppName>DI_Batch</AppName>
                    <Subfolder>\Config</Subfolder>
                    <ZipName>Config.xml_1</ZipName>
                    <OrgName>Config.xml</OrgName>
                </File>
                <File>
                    <AppName>DI_Batch</AppName>
                    <Subfolder>\Config</Subfolder>
                    <ZipName>Control.xml_2</ZipName>
                    <OrgName>Control.xml</OrgName>
                </File>
            </ConfigFiles>
            */

            foreach (stFile file in g_arFiles)
            {
                try
                {
                    XmlElement child = doc.CreateElement("File");
                    root.AppendChild(child);

                    XmlElement node0 = doc.CreateElement("AppName");
                    XmlText t0 = doc.CreateTextNode(file.appName);
                    node0.AppendChild(t0);
                    child.AppendChild(node0);

                    // Files directly in the app folder get no Subfolder element; restore then
                    // treats the subfolder as empty.
                    if (file.subfolder.Trim() != string.Empty)
                    {
                        XmlElement node1 = doc.CreateElement("Subfolder");

                        XmlText t1 = doc.CreateTextNode(file.subfolder);
                        node1.AppendChild(t1);
                        child.AppendChild(node1);
                    }

                    XmlElement node2 = doc.CreateElement("ZipName");
                    XmlText t2 = doc.CreateTextNode(file.zipName);
                    node2.AppendChild(t2);
                    child.AppendChild(node2);

                    XmlElement node3 = doc.CreateElement("OrgName");
                    XmlText t3 = doc.CreateTextNode(file.fileName);
                    node3.AppendChild(t3);
                    child.AppendChild(node3);
                }
                catch (Exception ex)
                {
                    cb_udtError(0, ex.Message);
                }
            }

            // save
            doc.Save(_fullPath);
        }

        private void CreateAppVersionsFile(string _fullPath)
        {
            XmlDocument doc = new XmlDocument();

            XmlElement root = doc.CreateElement("APPsVersions");
            doc.AppendChild(root);

            XmlElement node = doc.CreateElement("DongleNumber");
            XmlText t = doc.CreateTextNode(g_udtParam.DongleNumber);
            node.AppendChild(t);
            root.AppendChild(node);

            node = doc.CreateElement("Customer");
            t = doc.CreateTextNode(g_udtParam.Customer);
            node.AppendChild(t);
            root.AppendChild(node);

            node = doc.CreateElement("InstallItem");
            t = doc.CreateTextNode(g_udtParam.InstallItem);
            node.AppendChild(t);
            root.AppendChild(node);

            XmlElement childRoot = null;
            XmlElement child = null;
            XmlAttribute attrib = null;
            childRoot = doc.CreateElement("Apps");

            foreach (stAppVersion app in g_arAppVersion)
            {
                try
                {
                    /* xml format 
                     * 
                    <APPsVersions>
                        <DongleNumber> Dong_Number </DongleNumber>
                        <Customer> Customer_Name </Customer>
                        <InstallItem>Installed_Item</InstallItem>
                        <Apps>
                            <App Name="DI_Batch" Version="2.2.0.1"/> 
                            <App Name="Liquid_Instr" Version="2.1.0.5"/> 
                            <App Name="Liquid_Daymaintain" Version="2.1.0.7"/> 
                            <App Name="Liquid_Induced" Version="2.1.0.8"/> 
                            <App Name="Liquid_Logon" Version="2.2.0.4"/> 
                        </Apps>
                    </APPsVersions>
                     * */

                    child = doc.CreateElement("App");

                    attrib = doc.CreateAttribute("Name");
                    attrib.Value = app.name;
                    child.Attributes.Append(attrib);
                    attrib = doc.CreateAttribute("Version");
                    attrib.Value = app.version;
                    child.Attributes.Append(attrib);

                    childRoot.AppendChild(child);
                }
                catch { }
            }

            root.AppendChild(childRoot);

            // save
            doc.Save(_fullPath);
        }
    }
}
