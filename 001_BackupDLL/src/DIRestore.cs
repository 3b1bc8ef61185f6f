/*
 * Restores files from an archive made by the backup side: the caller's input XML maps each
 * application name to a destination folder, and the archive's config entry lists each stored
 * file's app, subfolder, entry name and original name. Start checks that the archive exists, runs
 * Start_Restore and then deletes the archive. Start_Restore fills m_InputParam, extracts files
 * through RestoreFile, and passes the version entry's text to the Result callback and the out
 * parameter. Problems go to the Error callback with a numeric code instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace BackupDLL
{
    public class DIRestore
    {
        /// <summary>
        /// Receives the whole text of the application version entry as one string.
        /// </summary>
        public delegate void Result(string _appVersionContent);
        /// <summary>
        /// Codes depend on the method: Start uses 0 for a missing archive; Start_Restore uses 1 to
        /// 3 for archive and entry problems and 0 for exceptions; FillConfigStruct uses 3 and 4;
        /// RestoreFile uses 0.
        /// </summary>
        public delegate void Error(int _code, string _message);
        private Error g_udtError;
        private Result g_udtResult;

        private struct stApp
        {
            public string appName;   // application name
            public string path;      // path string
        }

        private struct stInput
        {
            public List<stApp> arApps; // app information from input config file
        }

        /// <summary>
        /// Destination folder for each app name, refilled from the input XML on every Start_Restore
        /// call.
        /// </summary>
        private stInput m_InputParam;
      
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_callbackResult"></param>
        /// <param name="_callbackError"></param>
        public DIRestore(Result _callbackResult, Error _callbackError)
        {
            g_udtResult = _callbackResult;
            g_udtError = _callbackError;

            // The struct's list field starts out null, so it must be created here before Clear or
            // Add is called on it.
            m_InputParam.arApps = new List<stApp>();
        }

        /// <summary>
        /// read xml config file and fill data to structure.
        /// Only read valid attributes. If not valid, it has default value.
        /// </summary>
        /// <param name="_configXML"></param>
        private bool FillConfigStruct(string _configXML)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                // load xml string
                doc.LoadXml(_configXML);

                XmlNode mainnode = null;
                XmlNode node = null;

                // get root node; an xml declaration or a comment may come before it
                if (doc.DocumentElement != null && doc.DocumentElement.Name == "Input")
                    mainnode = doc.DocumentElement;

                // Only a root element named exactly Input is accepted; any other root gives error
                // 3.
                if (mainnode != null)
                {
                    // get application names and paths
                    m_InputParam.arApps.Clear();
                    node = mainnode["Apps"];
                    if (node != null)
                    {
                        foreach (XmlNode application in node.ChildNodes)
                        {
                            // Matched without regard to case, so app, App and APP all count; other
                            // children, comments included, are skipped.
                            if (application.Name.ToUpper() != "APP") continue;

                            // An App without Name or Path is dropped silently, and an empty Apps
                            // list is no error; then RestoreFile matches no files.
                            if (application.Attributes["Name"] != null && application.Attributes["Path"] != null)
                            {
                                stApp udt = new stApp();
                                udt.appName = application.Attributes["Name"].InnerText;
                                udt.path = application.Attributes["Path"].InnerText;

                                // Duplicate names are kept, but RestoreFile's FindIndex only ever
                                // uses the first.
                                m_InputParam.arApps.Add(udt);
                            }
                        }
                    }
                }
                else
                {
                    // callback error event
                    g_udtError(3, "Wrong input param format!");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // callback error event
                g_udtError(4, ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Start restoring files from the archive, then delete the archive
        /// </summary>
        /// <param name="_zipPath"></param>
        /// <param name="_configXML"></param>
        /// <param name="_paramsXml"></param>
        public bool Start(string _zipPath, string _configXML, out string _paramsXml)
        {
            // check zip file.
            bool result = false;
            _paramsXml = string.Empty;

            // The archive is deleted and true is returned whenever it existed, whatever
            // Start_Restore returns; its failures reach the caller only through the Error
            // callback.
            if (File.Exists(_zipPath))
            {
                Start_Restore(_zipPath, _configXML, out _paramsXml);
                File.Delete(_zipPath);

                result = true;
            }
            else
            {
                // callback error event
                g_udtError(0, "Missing archive file!");
            }

            return result;
        }

        /// <summary>
        /// Start restore, auto installer call this function
        /// </summary>
        /// <param name="_zipPath"></param>
        /// <param name="_configXML"></param>
        /// <param name="_paramsXml"></param>
        bool Start_Restore(string _zipPath, string _configXML, out string _paramsXml)
        {
            _paramsXml = string.Empty;
            ZipArchive zip = null;

            try
            {
                m_InputParam.arApps.Clear();

                // Get input config informations first; an error there is already reported
                if (!FillConfigStruct(_configXML))
                    return false;

                // Open zip file
                zip = ZipFile.Open(_zipPath, ZipArchiveMode.Read);
                if (zip != null)
                {
                    // Read backup config file content first
                    // Read content of <Constants.BackupConfigFileName>
                    ZipArchiveEntry entry = zip.GetEntry(Constants.BackupConfigFileName);
                    if (entry != null)
                    {
                        // RestoreFile reports its own failures and returns normally, so the
                        // version entry below is still read after a partial restore.
                        StreamReader reader = new StreamReader(entry.Open());

                        // Restore files using descript of backup config file
                        RestoreFile(reader.ReadToEnd(), zip);
                    }
                    else
                    {
                        // callback error event
                        g_udtError(2, "Missing backup config file!");
                        // Disposed before each early return, because the catch block is not
                        // reached on these paths.
                        zip.Dispose();
                        return false;
                    }
                    
                    // Files are already extracted by the time this entry is looked up, so a
                    // missing version entry returns false after the restore has taken effect.
                    entry = zip.GetEntry(Constants.AppVersionFileName);
                    if (entry != null)
                    {
                        StreamReader reader = new StreamReader(entry.Open());

                        _paramsXml = reader.ReadToEnd();
                        g_udtResult(_paramsXml);
                    }
                    else
                    {
                        // callback error event
                        g_udtError(3, "Missing application version file!");
                        zip.Dispose();
                        return false;
                    }
                }
                else
                {
                    // callback error event
                    g_udtError(1, "Invalid archive!");
                    return false;
                }
                zip.Dispose();
            }
            catch (Exception ex)
            {
                // callback error event
                g_udtError(0, ex.Message);
                // closed here too, so that Start can delete the archive
                if (zip != null)
                    zip.Dispose();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tells whether _path is _basePath itself or lies below it, once both are absolute with .
        /// and .. resolved. Example: base C:\DI_Batch and path C:\DI_Batch\..\Other\a.xml resolves
        /// to C:\Other\a.xml, which does not start with C:\DI_Batch\, so the result is false. The
        /// separator is appended before the prefix test so that C:\DI_Batch2 does not count as
        /// inside C:\DI_Batch. Case is ignored.
        /// </summary>
        private static bool IsInsideFolder(string _basePath, string _path)
        {
            string basePath = Path.GetFullPath(Path.Combine(_basePath, "."));
            string fullPath = Path.GetFullPath(_path);
            if (string.Equals(fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                return true;
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Walks every File element of the archive's config entry, finds its app in m_InputParam
        /// and extracts the named zip entry into that app's folder plus the stored subfolder, under
        /// the original name. A file with a missing field, no matching zip entry or an unknown app
        /// name is skipped without an error.
        /// </summary>
        private void RestoreFile(string _BackupConfigContent, ZipArchive _zip)
        {
            try
            {
                string sAppName;
                    
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(_BackupConfigContent);

                // Finds File elements at any depth below the root, not only direct children.
                XmlNodeList nodeList = doc.DocumentElement.GetElementsByTagName("File");
                if (nodeList != null)
                {
                    string sSubfolder, sZipName, sOrgName, sDestPath;
                    int idx = -1;
                    ZipArchiveEntry entry = null;
                    foreach (XmlNode childNode in nodeList)
                    {
                        sAppName = string.Empty;
                        sSubfolder = string.Empty;
                        sZipName = string.Empty;
                        sOrgName = string.Empty;
                        entry = null;
                        
                        foreach (XmlNode childrenNode in childNode.ChildNodes)
                        {
                            if (childrenNode.Name == "AppName")
                                sAppName = childrenNode.InnerText;
                            else if (childrenNode.Name == "Subfolder")
                                sSubfolder = childrenNode.InnerText;
                            else if (childrenNode.Name == "ZipName")
                                sZipName = childrenNode.InnerText;
                            else if (childrenNode.Name == "OrgName")
                                sOrgName = childrenNode.InnerText;
                        }

                        // get entry in zip file
                        if (sZipName != string.Empty)
                        {
                            entry = _zip.GetEntry(sZipName);
                        }

                        // restore file
                        if (sAppName != string.Empty && sZipName != string.Empty &&
                            sOrgName != string.Empty && entry != null)
                        {
                            // The name must match exactly, case included; the first app with that
                            // name is used.
                            idx = m_InputParam.arApps.FindIndex(x => x.appName == sAppName);
                            if (idx >= 0)
                            {
                                // The backup stores the subfolder with a leading separator, e.g.
                                // \Config; stripping it gives Config. If it stayed, Path.Combine
                                // would treat \Config as rooted and drop the app path.
                                string subFolder = sSubfolder == string.Empty ? "" : sSubfolder.Substring(1); // remove front slash - subfolder
                                string sAppPath = m_InputParam.arApps[idx].path;
                                // Example: app path C:\Apps\Batch with Config and Config.xml gives
                                // folder C:\Apps\Batch\Config and file
                                // C:\Apps\Batch\Config\Config.xml.
                                sDestPath = Path.Combine(sAppPath, subFolder);
                                string sFilePath = Path.Combine(sDestPath, sOrgName);
                                // Both are checked because either the stored subfolder or the
                                // original name may contain .. or a rooted path; such a file is
                                // reported and skipped while the others go on.
                                if (!IsInsideFolder(sAppPath, sDestPath) || !IsInsideFolder(sAppPath, sFilePath))
                                {
                                    // callback error event
                                    g_udtError(0, string.Format("Invalid file location: {0}", sZipName));
                                    continue;
                                }
                                if (!Directory.Exists(sDestPath))
                                {
                                    Directory.CreateDirectory(sDestPath);
                                }
                                // An existing file at the target is overwritten.
                                entry.ExtractToFile(sFilePath, true);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // callback error event
                g_udtError(0, ex.Message);

                // An exception ends the whole loop, so later files are not restored; the message
                // is also written to the console.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
