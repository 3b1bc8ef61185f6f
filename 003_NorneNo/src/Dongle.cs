/*
 * Checks a software licence by finding a single .lcc file in the application folder (or its
 * parent), decoding it into named settings, and then comparing those settings with the clock and
 * with the hardware keys attached to the machine. Callers set g_strApplicationPath, either
 * directly or through SetApplicationPath, and call Load to find and decode the file. They then
 * call IsLcEligible to run the time, protection and key checks. Every step reports through the
 * shared m_intError field, where -1 means no problem and any other value is an enmError code that
 * GetError turns into text. Key enumeration goes through one static Superpro instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;

namespace NorneNo
{
    class Dongle
    {
        #region private properties
        /// <summary>
        /// Read from PROTECTION_LEVEL; an empty value makes IsLcEligible record OLD_LCC_VERSION.
        /// </summary>
        private string m_strProtectionLevel;
        /// <summary>
        /// Filled by IsLcEligible; set to an empty string when the licence has no seconds limit.
        /// </summary>
        private string m_strRemainDays;
        /// <summary>
        /// When not empty, IsLcEligible cuts this by fixed character positions, so it must be at
        /// least ten characters long.
        /// </summary>
        private string m_strLastDate;
        /// <summary>
        /// Same fixed-position layout as m_strLastDate; an empty value skips the elapsed-time
        /// check.
        /// </summary>
        private string m_strInstallationDate;
        private string m_strExpirationDate;
        private int m_intFirstUse;
        private int m_intActualSecondsNo;
        /// <summary>
        /// Allowed lifetime in seconds counted from the installation date; zero turns the time
        /// check off.
        /// </summary>
        private int m_intSecondsNo;
        /// <summary>
        /// Compared with the values read from attached keys. TryParse leaves 0 when DONGLE NO is
        /// missing or not a number, and zero key values are never collected, so a zero here always
        /// ends in DONGLE_MISSING.
        /// </summary>
        private double m_dblDongleNo;
        private string m_strVersion;
        private int m_intChinese;
        private string m_strEnableOutputs;
        private string m_strFileName;
        /// <summary>
        /// -1 means no error. SetFile, ReadFile and IsLcEligible reset it to -1 on entry, and later
        /// checks overwrite earlier codes, so the last failing check decides the reported error.
        /// </summary>
        public int m_intError;
        private int m_intSystem;
        /// <summary>
        /// Static and replaced by every constructor call, so all Dongle objects use the most
        /// recently created instance.
        /// </summary>
        private static Superpro dng;
        #endregion private properties

        /// <summary>
        /// These numeric values are what m_intError stores and what GetError switches on.
        /// </summary>
        private enum enmError
        {
            PATH_MISSING = 0,
            LCC_MISSING = 1,
            MANY_LCC_FILE = 2,
            LCC_CANNOT_BE_OPENED = 3,
            LCC_EXPIRED = 4,
            TIME_CHANGED = 5,
            OLD_LCC_VERSION = 6,
            WRONG_LCCTYPE_BY_DONGLENO = 7,
            DONGLE_MISSING = 8
        }

        private enum enmSystem
        {
            IZDG = 0,
            IZDTS = 1
        }

        public string g_strApplicationPath;
        public bool IsDemo;

        public Dongle()
        {
            IsDemo = false;
            m_intError = -1;
            m_dblDongleNo = 0;
            dng = new Superpro();
        }

        /// <summary>
        /// Passing -1 selects the stored m_intError. Unknown codes, and -1 when no error is stored,
        /// return an empty string.
        /// </summary>
        public string GetError(int _ErrorCode)
        {
            string strErrorMessage = string.Empty;
            if (_ErrorCode == -1)
            {
                _ErrorCode = m_intError;
            }
            switch (_ErrorCode)
            {
                case (int)enmError.PATH_MISSING:
                    strErrorMessage = "Application Path missing!";
                    break;
                case (int)enmError.LCC_MISSING:
                    strErrorMessage = "LCC file is missing!";
                    break;
                case (int)enmError.MANY_LCC_FILE:
                    strErrorMessage = "Too many LCC licence files found in the current software directory. \r\nPlease check or contact the supplier of this software.";
                    break;
                case (int)enmError.LCC_CANNOT_BE_OPENED:
                    strErrorMessage = "The LCC licence file can be opened! \r\nPlease contact the supplier of this software.";
                    break;
                case (int)enmError.LCC_EXPIRED:
                    strErrorMessage = "Eligibility period expired!";
                    break;
                case (int)enmError.TIME_CHANGED:
                    strErrorMessage = "Local time has change!";
                    break;
                case (int)enmError.OLD_LCC_VERSION:
                    strErrorMessage = "You are using an old LCC version. Please contact the supplier of this software.";
                    break;
                case (int)enmError.WRONG_LCCTYPE_BY_DONGLENO:
                    strErrorMessage = "Wrong license type";
                    break;
                case (int)enmError.DONGLE_MISSING:
                    strErrorMessage = "Dongle is missing!";
                    break;
            }
            return strErrorMessage;
        }

        /// <summary>
        /// Returns false only when an error code was recorded; true means exactly one licence file
        /// was found and decoded.
        /// </summary>
        public bool Load()
        {
            if (SetFile() == true)
            {
                ReadFile();
                if (m_intError >= 0)
                {
                    return false;
                }
            }
            else
            {
                if (m_intError >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Searches the application folder first and falls back to its parent only when nothing
        /// matched. It records LCC_MISSING for no file and MANY_LCC_FILE for several; with exactly
        /// one it stores that path for ReadFile.
        /// </summary>
        private bool SetFile()
        {
            m_intError = -1;
            // Directory.GetFiles throws when the path is null or does not exist, so
            // g_strApplicationPath must be set before Load.
            string[] arrFiles = Directory.GetFiles(g_strApplicationPath, "*.lcc");

            if (arrFiles.Count() == 0)
            {
                arrFiles = Directory.GetFiles(Directory.GetParent(g_strApplicationPath).FullName, "*.lcc");
            }

            List<string> lstFiles = new List<string>(arrFiles);

            for (int index = 0; index < lstFiles.Count; index++)
            {
                // A three-letter extension pattern such as "*.lcc" can also match longer
                // extensions starting with those letters, so each name is checked again, ignoring
                // case.
                if (Path.GetExtension(lstFiles[index]).ToUpper() != ".LCC")
                {
                    lstFiles.RemoveAt(index);
                }
                if (index >= lstFiles.Count)
                {
                    break;
                }
            }

            if (lstFiles.Count() == 0)
            {
                m_intError = (int)enmError.LCC_MISSING;
            }
            else if (lstFiles.Count() > 1)
            {
                m_intError = (int)enmError.MANY_LCC_FILE;
            }
            else
            {
                m_strFileName = lstFiles[0];
            }
            return m_intError == -1;
        }

        /// <summary>
        /// Settings are stored as NAME=value followed by the "#&amp;#&amp;" marker. For example,
        /// with source "A=5#&amp;#&amp;" and item "A", start is 0 and end is 3, so Substring(2, 1)
        /// returns "5". Only the first occurrence is used, and a missing name or marker gives an
        /// empty string.
        /// </summary>
        private string GetFileItemValue(string _Source, string _Item)
        {
            int intStartIndex, intEndIndex, intItemLenth;
            string strResult = string.Empty;

            if (_Source == string.Empty || _Item == string.Empty)
            {
                return strResult;
            }
            intItemLenth = _Item.Length;
            intStartIndex = _Source.IndexOf(_Item + "=", 0);

            if (intStartIndex != -1)
            {
                intEndIndex = _Source.IndexOf("#&#&", intStartIndex);
                if (intEndIndex != -1)
                {
                    strResult = _Source.Substring(intStartIndex + intItemLenth + 1, intEndIndex - intStartIndex - intItemLenth - 1);
                }
            }
            return strResult;
        }

        /// <summary>
        /// Decodes the file by walking its bytes from last to first and lowering each one by 101,
        /// so the decoded text is the file reversed. The ReadAllText result is discarded. Numeric
        /// settings go through TryParse, which leaves 0 when a value is missing or invalid.
        /// </summary>
        private void ReadFile()
        {
            string strContents = "";
            string strReverse = "";

            m_intError = -1;
            strContents = File.ReadAllText(m_strFileName);
            byte[] bBuffer = File.ReadAllBytes(m_strFileName);

            for (int i = bBuffer.Length - 1; i >= 0; i--)
            {
                if (bBuffer[i] < 295)
                {
                    strReverse += Convert.ToChar(bBuffer[i] - 101).ToString();
                }
                else
                {
                    strReverse += Convert.ToChar(bBuffer[i]).ToString();
                }
            }
            strContents = strReverse;
            m_strEnableOutputs = GetFileItemValue(strContents, "ENABLED OUTPUTS");
            // Any STYLE other than "0", including a missing entry, selects IZDTS.
            m_intSystem = GetFileItemValue(strContents, "STYLE") == "0" ? (int)enmSystem.IZDG : (int)enmSystem.IZDTS;
            int.TryParse(GetFileItemValue(strContents, "CHINESE"), out m_intChinese);
            m_strVersion = GetFileItemValue(strContents, "ENABLED VERSION");
            double.TryParse(GetFileItemValue(strContents, "DONGLE NO"), out m_dblDongleNo);
            int.TryParse(GetFileItemValue(strContents, "SECONDS NO"), out m_intSecondsNo);
            int.TryParse(GetFileItemValue(strContents, "ACTUAL SECONDS NO"), out m_intActualSecondsNo);
            int.TryParse(GetFileItemValue(strContents, "FIRST USE"), out m_intFirstUse);
            m_strExpirationDate = GetFileItemValue(strContents, "EXPIRATION DATE");
            m_strInstallationDate = GetFileItemValue(strContents, "FIRST DATE");
            m_strLastDate = GetFileItemValue(strContents, "LAST DATE");
            m_strProtectionLevel = GetFileItemValue(strContents, "PROTECTION_LEVEL");
        }

        /// <summary>
        /// Appends to the caller's list without clearing it. Each setup step runs only if the
        /// previous one returned status 0. Status 3 makes the method return false with an empty
        /// _Error, other failures are translated by GetDongleErrMessage, and exceptions are
        /// returned as text.
        /// </summary>
        public bool GetDongleKeys(ref List<double> _arDongles, out string _Error)
        {
            _Error = string.Empty;
            bool moreKeys = true;
            bool failed = false;
            UInt16 response = 0;
            int error = 0;

            try
            {
                error = dng.RNBOsproFormatPacket(Superpro.SPRO_APIPACKET_SIZE);
                if (error == 0)
                {
                    error = dng.RNBOsproInitialize();
                }
                if (error == 0)
                {
                    error = dng.RNBOsproSetContactServer("RNBO_STANDALONE");
                }
                if (error == 0)
                {
                    // Passes a fixed developer id to start the enumeration of attached units.
                    error = dng.RNBOsproFindFirstUnit(1834);
                }
                failed = error != 0;

                while (failed == false && moreKeys == true)
                {
                    // Reads the word at address 0 of the current unit. A zero value is skipped, so
                    // it can never match a licence's dongle number.
                    error = dng.RNBOsproRead(0, ref response);
                    if (error != 0)
                    {
                        failed = true;
                    }
                    else
                    {
                        if (response > 0)
                        {
                            _arDongles.Add(response);
                        }

                        // A nonzero status here ends the loop as "no more keys" rather than as a
                        // failure, so running out of keys still returns true.
                        error = dng.RNBOsproFindNextUnit();
                        if (error != 0)
                        {
                            moreKeys = false;
                        }
                    }
                }

                if (failed == false)
                {
                    UInt16 license = 1;
                    // Runs only after a successful scan; its status is not checked afterwards.
                    error = dng.RNBOsproReleaseLicense(8, ref license);
                }
            }
            catch (Exception ex)
            {
                _Error = ex.ToString();
                return false;
            }

            if (failed == true)
            {
                if (error != 3)
                {
                    _Error = GetDongleErrMessage(error);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the time check, the protection-level check and the key check in that order, and
        /// each may overwrite m_intError.
        /// </summary>
        public bool IsLcEligible()
        {
            m_intError = -1;
            DateTime installationDate, lastDate;
            DateTime today = System.DateTime.Now;

            if (m_strInstallationDate != string.Empty && m_intSecondsNo != 0)
            {
                // Characters 6-9 are taken as the year, 0-1 as the month and 3-4 as the day, and
                // joined as year/month/day before parsing.
                DateTime.TryParse(string.Format("{0}/{1}/{2}", m_strInstallationDate.Substring(6, 4), m_strInstallationDate.Substring(0, 2), m_strInstallationDate.Substring(3, 2)), out installationDate);
                // More seconds elapsed than allowed gives LCC_EXPIRED. Otherwise, a last date or
                // installation date that lies in the future gives TIME_CHANGED.
                if ((today - installationDate).TotalSeconds > m_intSecondsNo)
                {
                    m_intError = (int)enmError.LCC_EXPIRED;
                }
                else
                {
                    if (m_strLastDate != "")
                    {
                        DateTime.TryParse(string.Format("{0}/{1}/{2}", m_strLastDate.Substring(6, 4), m_strLastDate.Substring(0, 2), m_strLastDate.Substring(3, 2)), out lastDate);
                        if ((lastDate - today).TotalSeconds > 0 || (installationDate - today).TotalSeconds > 0)
                        {
                            m_intError = (int)enmError.TIME_CHANGED;
                        }
                    }
                }
                m_strRemainDays = string.Format("{0:0.0}", m_intSecondsNo - (today.Subtract(installationDate).Seconds / 86400));
                if (m_strRemainDays == "0")
                {
                    m_strRemainDays = "1";
                }
            }
            else if (m_intSecondsNo != 0)
            {
                // With no installation date, the full allowance is shown in days using integer
                // division. For example, 2592000 / 86400 = 30 is formatted as "30.0".
                m_strRemainDays = string.Format("{0:0.0}", m_intSecondsNo / 86400);
            }
            else
            {
                m_strRemainDays = "";
            }

            // Lowercased here, so GetVersionLCC returns lowercase text only after this method has
            // run.
            m_strVersion = m_strVersion.ToLower();

            if (m_strProtectionLevel == string.Empty)
            {
                m_intError = (int)enmError.OLD_LCC_VERSION;
            }

            List<double> arDongles = new List<double>();
            arDongles.Clear();
            string _Err;

            // If enumerating keys fails, WRONG_LCCTYPE_BY_DONGLENO is recorded. If enumeration
            // succeeds but no key's address-0 value equals DONGLE NO, DONGLE_MISSING is recorded.
            // A UInt16 value converts to double exactly, so "1234" in the file matches a key word
            // of 1234.
            if (GetDongleKeys(ref arDongles, out _Err) == true)
            {
                bool _exist = false;
                for (int i = 0; i < arDongles.Count; i++)
                {
                    if (GetDongleNo() == arDongles[i])
                    {
                        _exist = true;
                        break;
                    }
                }
                if (_exist == false)
                {
                    m_intError = (int)enmError.DONGLE_MISSING;
                }
            }
            else
            {
                m_intError = (int)enmError.WRONG_LCCTYPE_BY_DONGLENO;
            }

            if (m_intError >= 0)
            {
                return false;
            }
            return true;
        }

        private double GetDongleNo()
        {
            return m_dblDongleNo;
        }

        /// <summary>
        /// An empty string keeps the previous path, but null is still assigned because it differs
        /// from string.Empty.
        /// </summary>
        public void SetApplicationPath(string _Path)
        {
            if (_Path != string.Empty)
            {
                g_strApplicationPath = _Path;
            }
        }

        /// <summary>
        /// Maps status codes returned by the key calls to text; unlisted codes give an empty
        /// string.
        /// </summary>
        private string GetDongleErrMessage(int _ErrorCode)
        {
            string strErrMessage = string.Empty;
            switch (_ErrorCode)
            {
                case 3:
                    strErrMessage = "Either RNBOsproFindFirstUnit or RNBOsproFindNextUnit could not find the specified SentinelSuperPro key. ";
                    break;
                case 12:
                    strErrMessage = " The system device driver was not installed or detected. Communication to the unit was not possible. ";
                    break;
                case 13:
                    strErrMessage = "The system device driver is having problems communicating with the unit or the network server. Verify the device driver is correctly installed.";
                    break;
                case 18:
                    strErrMessage = " The current system device driver is outdated. Update the driver.";
                    break;
                case 30:
                    strErrMessage = "The system driver is busy. Try the function again";
                    break;
                case 57:
                    strErrMessage = " The key is not initialized. Call the RNBOsproInitialize function before calling the function that generated this error.";
                    break;
                case 58:
                    strErrMessage = "The type of driver access, either direct I/O or system driver, is not supported for the defined operating system and client library.";
                    break;
                case 68:
                    strErrMessage = "Unable to talk to the specified host. Network communication problems encountered.";
                    break;
                case 71:
                    strErrMessage = "License is no longer valid. License expired due to time-out";
                    break;
                case 75:
                    strErrMessage = " The packet being initialized was already initialized.";
                    break;
                case 255:
                    strErrMessage = "An invalid status code was returned.";
                    break;
                case 300:
                    strErrMessage = "Key is missing!";
                    break;
            }
            return strErrMessage;
        }

        public string GetVersionLCC()
        {
            return m_strVersion;
        }

        /// <summary>
        /// Builds a four-character marker (one character repeated three times, then the control
        /// character 0x0F) and reports whether it appears anywhere in ENABLED OUTPUTS. Load must
        /// have run first, because the field stays null until ReadFile sets it.
        /// </summary>
        public bool  Is_PPI()
        {
            string _fc = "";
            _fc = string.Format("{0}{0}{0}{1}", Convert.ToChar(0x57), (char)0x0F);
            if (m_strEnableOutputs.IndexOf(_fc, 0) == -1)
            {
                return false;
            }
            return true;
        }
    }
}
