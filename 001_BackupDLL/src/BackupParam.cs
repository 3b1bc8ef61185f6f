/*
 * Holds the backup settings read from the input XML: three text values that the backup writes into
 * its application version file, the list of application folders to scan, and the list of file
 * extensions to pick. DIBackup clears and refills both lists from the config, then calls GetError
 * before any backup starts. BackupProcess reads the lists only through the _Get methods, which
 * return arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BackupDLL
{
    internal class BackupParam
    {
        ////////////////////////////
        // members
        private string m_strDongleNumber;
        private string m_strCustomer;
        private string m_strInstallItem;
        private List<stApp> m_arAppName;
        private List<string> m_arFileType;

        /// <summary>
        /// One application folder to back up; subfolders makes the scan recurse into child folders,
        /// and allfiles takes every file whatever its extension.
        /// </summary>
        public struct stApp
        {
            public string name;
            public string path;
            public bool subfolders;
            public bool allfiles;
        }

        public BackupParam()
        {
            m_strDongleNumber = String.Empty;
            m_strCustomer = String.Empty;
            m_strInstallItem = String.Empty;
            m_arAppName = new List<stApp>();
            m_arFileType = new List<string>();
        }
        ////////////////////////////
        // getters and setters
        public string DongleNumber
        {
            get { return m_strDongleNumber; }
            set { m_strDongleNumber = value; }
        }

        public string Customer
        {
            get { return m_strCustomer; }
            set { m_strCustomer = value; }
        }

        public string InstallItem
        {
            get { return m_strInstallItem; }
            set { m_strInstallItem = value; }
        }

        ////////////////////////////
        // public member functions
        public void AppName_Clear()
        {
            m_arAppName.Clear();
        }

        public void AppName_Add(string _name, string _path, bool _subfolders, bool _allfiles)
        {
            stApp udt = new stApp();
            udt.name = _name;
            udt.path = _path;
            udt.subfolders = _subfolders;
            udt.allfiles = _allfiles;

            m_arAppName.Add(udt);
        }

        /// <summary>
        /// Returns a new array each call, and stApp is a struct, so changing its elements leaves
        /// the stored list unchanged.
        /// </summary>
        public stApp[] AppName_Get()
        {
            return m_arAppName.ToArray();
        }

        public void FileType_Clear()
        {
            m_arFileType.Clear();
        }

        /// <summary>
        /// No check for duplicates or format; BackupProcess compares the value to each file's
        /// extension including the dot, such as .xml, ignoring case.
        /// </summary>
        public void FileType_Add(string _values)
        {
            m_arFileType.Add(_values);
        }

        public string[] FileType_Get()
        {
            return m_arFileType.ToArray();
        }

        /// <summary>
        /// Returns true when something is wrong, with the message in strError. Apps are checked
        /// first, so if both lists are empty only the application message is given.
        /// </summary>
        internal bool GetError(out string strError)
        {
            strError = string.Empty;
            if (m_arAppName.Count == 0)
            {
                strError = "No application to backup!";
                return true;
            }

            if (m_arFileType.Count == 0)
            {
                strError = "No file type for backup!";
                return true;
            }

            return false;
        }
    }
}
