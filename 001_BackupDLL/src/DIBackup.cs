using System;
using System.IO;
using System.Xml;

namespace BackupDLL
{
    /// <summary>
    /// Public backup entry point. Outcomes are reported only through the callbacks: Result with the
    /// zip path, or Error with a code.
    /// </summary>
    public class DIBackup
    {
        public delegate void Result(string _zipName);
        public delegate void Error(int _code, string _message);
        private Error g_udtError;
        private Result g_udtResult;

        private BackupParam g_udtParam = new BackupParam();

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_callbackResult"></param>
        /// <param name="_callbackError"></param>
        public DIBackup(Result _callbackResult, Error _callbackError)
        {
            g_udtResult = _callbackResult;
            g_udtError = _callbackError;
        }

        /// <summary>
        /// create backup from config file
        /// </summary>
        /// <param name="_configXML">config file xml string</param>
        /// <param name="_savePath">zipped file save path</param>
        public void Create(string _configXML, string _savePath)
        {
            // Parse failures are already reported by FillConfigStruct, so nothing more is done
            // when it returns false.
            if (FillConfigStruct(_configXML)) // read xml
            {
                // start backup
                BackupProcess prc = new BackupProcess(g_udtParam, g_udtError);
                // Start returns the zip path even when it fails, so success is judged from Error()
                // being empty as well.
                string zipfile = prc.Start(_savePath);
                // check result
                if (zipfile == String.Empty || prc.Error() != String.Empty)
                {
                    // Code 4 is a failure during the backup itself; codes 1 to 3 come from reading
                    // the config.
                    g_udtError(4, prc.Error());
                    return;
                }

                // callback event
                g_udtResult(zipfile);
            }
        }

        /// <summary>
        /// read xml config file and fill data to structure.
        /// Only read valid attributes. If not valid, it has default value.
        /// </summary>
        /// <param name="_configXML"></param>
        private bool FillConfigStruct(string _configXML)
        {
            // Error codes: 1 for unparseable xml or another exception, 2 for no apps or no file
            // types, 3 for a wrong root element.
            XmlDocument doc = new XmlDocument();
            try
            {
                // load xml string
                doc.LoadXml(_configXML);

                XmlNode mainnode = null;
                XmlNode node= null;

                // get root node; an xml declaration or a comment may come before it
                if (doc.DocumentElement != null && doc.DocumentElement.Name == "Input")
                    mainnode = doc.DocumentElement;

                if (mainnode != null)
                {
                    // get dongle number
                    node = mainnode["DongleNumber"];
                    if (node != null) g_udtParam.DongleNumber = node.InnerText;

                    // get customer string
                    node = mainnode["Customer"];
                    if (node != null) g_udtParam.Customer = node.InnerText;

                    // get install item
                    node = mainnode["InstallItem"];
                    if (node != null) g_udtParam.InstallItem = node.InnerText;

                    // get application names and paths
                    g_udtParam.AppName_Clear();
                    node = mainnode["Apps"];
                    if (node != null)
                    {
                        foreach (XmlNode application in node.ChildNodes)
                        {
                            if (application.Name.ToUpper() != "APP") continue;

                            // App elements missing Name or Path are skipped without any error
                            // being reported.
                            if (application.Attributes["Name"] != null && application.Attributes["Path"] != null)
                            {
                                // Subfolders and AllFiles count as true only for the text "true"
                                // in any case; they are false when absent or for any other value.
                                bool bSubfolder = (application.Attributes["Subfolders"] != null) ? (application.Attributes["Subfolders"].InnerText.ToUpper() == "TRUE") : false;
                                bool bAllfiles = (application.Attributes["AllFiles"] != null) ? (application.Attributes["AllFiles"].InnerText.ToUpper() == "TRUE") : false;
                                g_udtParam.AppName_Add(application.Attributes["Name"].InnerText,
                                    application.Attributes["Path"].InnerText, bSubfolder, bAllfiles);
                            }
                        }
                    }

                    // get file types
                    g_udtParam.FileType_Clear();
                    node = mainnode["FileType"];
                    if (node != null)
                    {
                        foreach (XmlNode type in node.ChildNodes)
                        {
                            if (type.Name.ToUpper() != "TYPE") continue;

                            if (type.Attributes["Ext"] != null)
                                g_udtParam.FileType_Add(type.Attributes["Ext"].InnerText);
                        }
                    }

                    // check error
                    string strError = string.Empty;
                    if (g_udtParam.GetError(out strError))
                    {
                        // callback error event
                        g_udtError(2, strError);
                        return false;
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
                g_udtError(1, ex.Message);
                return false;
            }
            return true;
        }
    }
}
