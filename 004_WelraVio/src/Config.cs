/*
 * Holds the program's settings as static state, loaded from an INI-style file and written back to
 * it. LoadFile parses every non-empty line, upper-cased, into a table keyed by section and key,
 * then LoadItems copies each known GENERAL entry into a typed field, inserting the Const default
 * into the table for each missing key. The public properties read those fields, and most setters
 * also mirror the new value into the table. SaveFile rebuilds the file from the fields, not from
 * the table, at the path the last LoadFile used, so LoadFile must run before SaveFile or ReLoad.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;


namespace WelraVio
{
    class Config
    {

        /// <summary>
        /// Maps a SectionPair to its raw string value, which is null for a line without '='.
        /// SectionPair is a struct of two strings, so two keys are equal when both upper-cased
        /// strings match.
        /// </summary>
        static private Hashtable keyPairs = new Hashtable();
        private struct SectionPair
        {
            public string Section;
            public string Key;
        }
        /// <summary>
        /// Set by LoadFile and reused by ReLoad and SaveFile; empty after the constructor.
        /// </summary>
        static private string m_strCfgPathFile;

       /// <summary>
       /// Field initialisers apply before any load; LoadItems overwrites them, and the constructor
       /// resets them to the Const defaults, with MouseMoveType becoming TOUCHSCREEN there rather
       /// than RELATIVE.
       /// </summary>
       static private int m_iVersion = Const.intVersion;
       static private string m_strPathDorleVo = "";
        static private string m_strPathConsoleImage = "";
        static private int m_iComPort_DorleVo = Const.intComPort_DorleVo;
        static private bool m_bMouseClick = true;
        static private string m_strMouseMoveType = Const.MMT_RELATIVE;
        static private int m_iMouseClickTimeout = Const.intMouseClickTimeout;
        static private int m_iActionTimeout = Const.intActionTimeout;
        static private int m_iDuctorSetupTimeout = 150;
        static private int m_iDuctorMousePressDelay = 0;
        static private int m_iDuctorValueGoto0 = Const.intDuctorValueGoto0;
        static private string m_strDoubleResetDuctorForUnits = "";
        static private int m_intScreenX = Const.intScreenX;
        static private int m_intScreenY = Const.intScreenY;
        static private string m_strIPAddress = Const.strIPAddress;
        static private int m_iIPPort = Const.intPort;
        static private int m_iCloseMessageTimeout = Const.intCloseMessageTimeout;
        /// <summary>
        /// Held only in memory: it is neither read from nor written to the file.
        /// </summary>
        static private int iErrorState;
        /// <summary>
        /// Public fields, so code can bypass the Monitor1 and Monitor1Width setters and leave the
        /// table unchanged.
        /// </summary>
        public static bool m_bMonitor1 = false;
        public static int m_iMonitor1Width = 0;
        static private bool m_bTestMode = false;
        static private bool m_bLogs = false;

        public static string LastTSPointsFile { get; set; }
        /// <summary>
        /// Defaults to the process working directory at type initialisation. It is also the base
        /// for info.ini and the default PathDorleVo.
        /// </summary>
        public static string CurrentDirectory { get; set; } = Directory.GetCurrentDirectory();

        /// <summary>
        /// Resets the static fields only; the key table and anything loaded into it stay as they
        /// were until the next LoadFile.
        /// </summary>
        public Config()
        {
            m_strCfgPathFile = "";
            m_intScreenX = Const.intScreenX;
            m_intScreenY = Const.intScreenY;
            m_strIPAddress = Const.strIPAddress;
            m_iIPPort = Const.intPort;
            m_strPathDorleVo = CurrentDirectory;
            m_strPathConsoleImage = "";
            m_iVersion = Const.intVersion;
            m_iComPort_DorleVo = Const.intComPort_DorleVo;
            m_bMouseClick = true;
            m_strMouseMoveType = Const.MMT_TOUCHSCREEN;
             m_iMouseClickTimeout = Const.intMouseClickTimeout;
            m_iActionTimeout = Const.intActionTimeout;
            m_iDuctorSetupTimeout = 150;
            m_iDuctorValueGoto0 = Const.intDuctorValueGoto0;
            m_strDoubleResetDuctorForUnits = "";
            m_iCloseMessageTimeout = Const.intCloseMessageTimeout;
            m_bMonitor1 = false;
            m_iMonitor1Width = 0;
            m_bTestMode = false;
            m_bLogs = false;
        }

        /// <summary>
        /// Returns an empty string on success or LoadItems' message for an invalid MouseMoveType. A
        /// missing file is not an error: the table is cleared and every setting falls back to its
        /// Const default. Read failures are rethrown after the reader is closed.
        /// </summary>
        public static string LoadFile(string _FilePath)
        {

            TextReader reader = null;
            string line;
            string currentSection = null;

            keyPairs.Clear();
            m_strCfgPathFile = _FilePath;
            if (File.Exists(m_strCfgPathFile))
            {
                try
                {
                    reader = new StreamReader(m_strCfgPathFile);
                    line = reader.ReadLine();
                    while (line != null)
                    {
                        // Upper-casing the whole line makes section and key names
                        // case-insensitive, but it also upper-cases values, so a path or address
                        // read back here is in capitals.
                        line = line.Trim().ToUpper();

                        if (line != "")
                        {
                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                // "[general]" gives section GENERAL.
                                currentSection = line.Substring(1, line.Length - 2);
                            }
                            else
                            {
                                // Split at the first '=' only, so "PATH=A=B" gives key PATH and
                                // value A=B; neither part is trimmed, so spaces around '=' become
                                // part of the key or the value.
                                string[] keyPair = line.Split(new char[] { '=' }, 2);
                                SectionPair sectionPair;
                                string value = null;

                                // Entries before any section header go under ROOT, which LoadItems
                                // never reads.
                                if (currentSection == null)
                                    currentSection = "ROOT";

                                sectionPair.Section = currentSection;
                                sectionPair.Key = keyPair[0];



                                if (keyPair.Length > 1)
                                    value = keyPair[1];

                                // Hashtable.Add throws ArgumentException for a key repeated within
                                // the same section, which the catch below rethrows.
                                keyPairs.Add(sectionPair, value);
                            }
                        }

                        line = reader.ReadLine();
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }
            }
            // Runs even when the file is missing, so defaults are applied after every completed
            // load.
            return LoadItems();
        }

        internal static void ReLoad()
        {
            LoadFile(m_strCfgPathFile);
        }

        /// <summary>
        /// Returns the stored string, upper-cased by LoadFile; when the key is absent it returns
        /// the default as given and records it in the table, so the next lookup finds it.
        /// </summary>
        static private string GetSetting(string sectionName, string settingName, string Default)
        {
            SectionPair sectionPair;
            sectionPair.Section = sectionName.ToUpper();
            sectionPair.Key = settingName.ToUpper();
            string value = "";

            if (keyPairs.ContainsKey(sectionPair))
            {
                value = (string)keyPairs[sectionPair];
            }
            else
            {
                value = Default;
                AddSetting(sectionName, settingName, value);
            }


            return value;
        }
        /// <summary>
        /// A present but non-numeric value, such as "12A", or a key without '=', yields 0 from
        /// TryParse rather than the default. A missing key yields the default and records it as
        /// text.
        /// </summary>
        static private int GetSetting(string sectionName, string settingName, int Default)
        {
            SectionPair sectionPair;
            sectionPair.Section = sectionName.ToUpper();
            sectionPair.Key = settingName.ToUpper();
            int value = 0;

            if (keyPairs.ContainsKey(sectionPair))
            {
                int.TryParse((string)keyPairs[sectionPair], out value);
            }
            else
            {
                value = Default;
                AddSetting(sectionName, settingName, value.ToString());
            }
            return value;
        }
        /// <summary>
        /// Inserts or overwrites the entry for the upper-cased section and key, keeping the table
        /// in step with the typed fields when a property setter runs.
        /// </summary>
        static private void AddSetting(string sectionName, string settingName, string settingValue)
        {
            SectionPair sectionPair;
            sectionPair.Section = sectionName.ToUpper();
            sectionPair.Key = settingName.ToUpper();

            if (keyPairs.ContainsKey(sectionPair))
            {
                keyPairs[sectionPair] = settingValue;
            }
            else
            {
                keyPairs.Add(sectionPair, settingValue);
            }
        }
        /// <summary>
        /// Removes the entry if present and does nothing otherwise.
        /// </summary>
        static private void DeleteSetting(string sectionName, string settingName)
        {
            SectionPair sectionPair;
            sectionPair.Section = sectionName.ToUpper();
            sectionPair.Key = settingName.ToUpper();

            if (keyPairs.ContainsKey(sectionPair))
            {
                keyPairs.Remove(sectionPair);
            }
        }
        /// <summary>
        /// Copies each GENERAL setting from the table into its field in a fixed order. Returns a
        /// message and stops at the MouseMoveType check, so settings after it keep their earlier
        /// values when that check fails; otherwise returns an empty string.
        /// </summary>
        static private string LoadItems()
        {
            // Any stored text other than TRUE in any case counts as false, so "1" or "yes" give
            // false.
            m_bTestMode = (GetSetting(Const.GENERAL, Const.TESTMODE, Const.bTestMode ? "True" : "False")).ToUpper().CompareTo("TRUE") == 0;

            m_iVersion = GetSetting(Const.GENERAL, Const.VERSION, Const.intVersion);
            // Only 7 and IZPVersion.InkzonePerfect8 are accepted; any other number, including the
            // 0 from an unparsable value, becomes 7.
            if (m_iVersion != 7 && m_iVersion != IZPVersion.InkzonePerfect8)
                m_iVersion = 7;
            m_intScreenX = GetSetting(Const.GENERAL, Const.SCREENRESOLUTIONX, Const.intScreenX);
            m_intScreenY = GetSetting(Const.GENERAL, Const.SCREENRESOLUTIONY, Const.intScreenY);
            m_strIPAddress = GetSetting(Const.GENERAL, Const.IPADDRESS, Const.strIPAddress);
            m_iIPPort = GetSetting(Const.GENERAL, Const.PORT, Const.intPort);

            // The default is CurrentDirectory as it stands at the time of the load.
            m_strPathDorleVo = GetSetting(Const.GENERAL, Const.PATHDORLEVOAPPLICATION, CurrentDirectory);
            m_iComPort_DorleVo = GetSetting(Const.GENERAL, Const.SERIALPORT_DorleVo, Const.intComPort_DorleVo);
            m_bMouseClick = (GetSetting(Const.GENERAL, Const.MOUSECLICK, Const.bMouseClick ? "True" : "False")).ToUpper().CompareTo("TRUE") == 0;
            m_strMouseMoveType = GetSetting(Const.GENERAL, Const.MOUSEMOVETYPE, Const.strMouseMoveType);
            // Compared after LoadFile has upper-cased the value, so "Relative" in the file matches
            // RELATIVE.
            if (m_strMouseMoveType.CompareTo(Const.MMT_ABSOLUTE) != 0 &&
                m_strMouseMoveType.CompareTo(Const.MMT_RELATIVE) != 0 &&
                m_strMouseMoveType.CompareTo(Const.MMT_TOUCHSCREEN) != 0)
                return string.Format("Incorect {0} value! Use one of follow values: {1}, {2} or {3}", Const.MOUSEMOVETYPE, Const.MMT_ABSOLUTE, Const.MMT_RELATIVE, Const.MMT_TOUCHSCREEN);
            m_iMouseClickTimeout = GetSetting(Const.GENERAL, Const.MOUSECLICKTIMEOUT, Const.intMouseClickTimeout);
            m_iActionTimeout = GetSetting(Const.GENERAL, Const.ACTIONTIMEOUT, Const.intActionTimeout);
            m_iDuctorSetupTimeout = GetSetting(Const.GENERAL, Const.DUCTORSETUPTIMEOUT, Const.intDuctorSetupTimeout);
            m_iDuctorValueGoto0 = GetSetting(Const.GENERAL, Const.DUCTORVALUEGOTO0, Const.intDuctorValueGoto0);
            m_iDuctorMousePressDelay = GetSetting(Const.GENERAL, Const.DUCTORMOUSEPRESSDELAY, Const.intDuctorMousePressDelay);
            m_strDoubleResetDuctorForUnits = GetSetting(Const.GENERAL, Const.DOUBLERESETDUCTORFORUNIT, Const.DoubleResetDuctorForUnits);
            m_iCloseMessageTimeout = GetSetting(Const.GENERAL, Const.CLOSEMESSAGETIMEOUT, Const.intCloseMessageTimeout);
            // Logs and Monitor1 are stored as 1 or 0; any other number reads as false.
            m_bLogs = GetSetting(Const.GENERAL, Const.LOGS, Const.bLogs ? 1 : 0) == 1;

            m_strPathConsoleImage = GetSetting(Const.GENERAL, Const.PATHCONSOLEIMAGE, Const.strPathConsoleImage);

            m_bMonitor1 = GetSetting(Const.GENERAL, Const.MONITOR1EXIST, Const.bMonitor1 ? 1 : 0) == 1;
            m_iMonitor1Width = GetSetting(Const.GENERAL, Const.MONITOR1WIDTH, Const.intMonitor1Width);
            return "";
        }
        /// <summary>
        /// Writes only the GENERAL section, one key=value line each with CRLF endings, replacing
        /// the whole file at the path of the last LoadFile; entries under other sections, or keys
        /// not listed here, are not written. With the path still empty after the constructor,
        /// opening the writer throws.
        /// </summary>
        public static void SaveFile()
        {
            string strConfig = "";

            // Generate Settings
            strConfig += "[" + Const.GENERAL + "]" + "\r\n";
            // Booleans go out in the form LoadItems reads back: True/False for TestMode and
            // MouseClick, 1/0 for Logs and Monitor1.
            strConfig = strConfig + Const.TESTMODE + "=" + string.Format("{0}", m_bTestMode ? "True" : "False") + "\r\n";

            strConfig = strConfig + Const.VERSION + "=" + string.Format("{0}", m_iVersion) + "\r\n";

            strConfig = strConfig + Const.PATHCONSOLEIMAGE + "=" + m_strPathConsoleImage + "\r\n";
            strConfig = strConfig + Const.SERIALPORT_DorleVo + "=" + string.Format("{0}", m_iComPort_DorleVo) + "\r\n";
            strConfig = strConfig + Const.MOUSECLICK + "=" + string.Format("{0}", m_bMouseClick ? "True" : "False") + "\r\n";
            strConfig = strConfig + Const.MOUSECLICKTIMEOUT + "=" + string.Format("{0}", m_iMouseClickTimeout) + "\r\n";
            strConfig = strConfig + Const.MOUSEMOVETYPE + "=" + m_strMouseMoveType + "\r\n";
            strConfig = strConfig + Const.ACTIONTIMEOUT + "=" + string.Format("{0}", m_iActionTimeout) + "\r\n";
            strConfig = strConfig + Const.DUCTORSETUPTIMEOUT + "=" + string.Format("{0}", m_iDuctorSetupTimeout) + "\r\n";
            strConfig = strConfig + Const.DUCTORVALUEGOTO0 + "=" + string.Format("{0}", m_iDuctorValueGoto0) + "\r\n";
            strConfig = strConfig + Const.DUCTORMOUSEPRESSDELAY + "=" + string.Format("{0}", m_iDuctorMousePressDelay) + "\r\n";
            strConfig = strConfig + Const.DOUBLERESETDUCTORFORUNIT + "=" + m_strDoubleResetDuctorForUnits + "\r\n";
            strConfig = strConfig + Const.SCREENRESOLUTIONX + "=" + string.Format("{0}", m_intScreenX) + "\r\n";
            strConfig = strConfig + Const.SCREENRESOLUTIONY + "=" + string.Format("{0}", m_intScreenY) + "\r\n";
            strConfig = strConfig + Const.IPADDRESS + "=" + m_strIPAddress + "\r\n";
            strConfig = strConfig + Const.PORT + "=" + string.Format("{0}", m_iIPPort) + "\r\n";
            strConfig = strConfig + Const.CLOSEMESSAGETIMEOUT + "=" + string.Format("{0}", m_iCloseMessageTimeout) + "\r\n";
            strConfig = strConfig + Const.LOGS + "=" + string.Format("{0}", m_bLogs ? 1 : 0) + "\r\n";
            strConfig = strConfig + Const.MONITOR1EXIST + "=" + string.Format("{0}", m_bMonitor1 ? 1 : 0) + "\r\n";
            strConfig = strConfig + Const.MONITOR1WIDTH + "=" + string.Format("{0}", m_iMonitor1Width) + "\r\n";

            try
            {
                // Opening the writer truncates the existing file; open or write errors are
                // rethrown.
                StreamWriter writer = new StreamWriter(m_strCfgPathFile);
                writer.Write(strConfig);
                writer.Close();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Each setter below, unless noted, updates the field and stores the same value as text in
        /// the table through AddSetting, where it stays until the next LoadFile clears the table;
        /// the file itself changes only on SaveFile.
        /// </summary>
        static public int Version
        {
            get { return m_iVersion; }
            set
            {
                m_iVersion = value;
                AddSetting(Const.GENERAL, Const.VERSION, string.Format("{0}", m_iVersion));
            }
        }
        static public int ScreenX
        {
            get { return m_intScreenX; }
            set
            {
                m_intScreenX = value;
                AddSetting(Const.GENERAL, Const.SCREENRESOLUTIONX, string.Format("{0}", m_intScreenX));
            }
        }
        static public int ScreenY
        {
            get { return m_intScreenY; }
            set
            {
                m_intScreenY = value;
                AddSetting(Const.GENERAL, Const.SCREENRESOLUTIONY, string.Format("{0}", m_intScreenY));
            }
        }
        static public string IPAddress
        {
            get { return m_strIPAddress; }
            set
            {
                m_strIPAddress = value;
                AddSetting(Const.GENERAL, Const.IPADDRESS, m_strIPAddress);
            }
        }
        static public int IPPort
        {
            get { return m_iIPPort; }
            set
            {
                m_iIPPort = value;
                AddSetting(Const.GENERAL, Const.PORT, string.Format("{0}", m_iIPPort));
            }
        }
        /// <summary>
        /// This setter changes only the field; nothing is put into the table.
        /// </summary>
        static public string PathDorleVo
        {
            get { return m_strPathDorleVo; }
            set
            {
                m_strPathDorleVo = value;
            }
        }
        static public string PathConsoleImage
        {
            get { return m_strPathConsoleImage; }
            set
            {
                m_strPathConsoleImage = value;
                AddSetting(Const.GENERAL, Const.PATHCONSOLEIMAGE, m_strPathConsoleImage);
            }
        }
        static public int ComPort_DorleVo
        {
            get { return m_iComPort_DorleVo; }
            set
            {
                m_iComPort_DorleVo = value;
                AddSetting(Const.GENERAL, Const.SERIALPORT_DorleVo, string.Format("{0}", m_iComPort_DorleVo));
            }
        }
        static public string MouseMoveType
        {
            get { return m_strMouseMoveType; }
            set
            {
                m_strMouseMoveType = value;
                AddSetting(Const.GENERAL, Const.MOUSEMOVETYPE, m_strMouseMoveType);
            }
        }
        static public bool MouseClick
        {
            get { return m_bMouseClick; }
            set
            {
                m_bMouseClick = value;
                AddSetting(Const.GENERAL, Const.MOUSECLICK, string.Format("{0}", m_bMouseClick ? "True" : "False"));
            }
        }
        static public int MouseClickTimeout
        {
            get { return m_iMouseClickTimeout; }
            set
            {
                m_iMouseClickTimeout = value;
                AddSetting(Const.GENERAL, Const.MOUSECLICKTIMEOUT, string.Format("{0}", m_iMouseClickTimeout));
            }
        }
        static public bool Monitor1
        {
            get { return m_bMonitor1; }
            set
            {
                m_bMonitor1 = value;
                AddSetting(Const.GENERAL, Const.MONITOR1EXIST, string.Format("{0}", m_bMonitor1 ? "True" : "False"));
            }
        }
        static public int Monitor1Width
        {
            get { return m_iMonitor1Width; }
            set
            {
                m_iMonitor1Width = value;
                AddSetting(Const.GENERAL, Const.MONITOR1WIDTH, string.Format("{0}", m_iMonitor1Width));
            }
        }
        static public int ActionTimeout
        {
            get { return m_iActionTimeout; }
            set
            {
                m_iActionTimeout = value;
                AddSetting(Const.GENERAL, Const.ACTIONTIMEOUT, string.Format("{0}", m_iActionTimeout));
            }
        }
        static public int DuctorSetupTimeout
        {
            get { return m_iDuctorSetupTimeout; }
            set
            {
                m_iDuctorSetupTimeout = value;
                AddSetting(Const.GENERAL, Const.DUCTORSETUPTIMEOUT, string.Format("{0}", m_iDuctorSetupTimeout));
            }
        }
        static public int DuctorValueGoto0
        {
            get { return m_iDuctorValueGoto0; }
            set
            {
                m_iDuctorValueGoto0 = value;
                AddSetting(Const.GENERAL, Const.DUCTORVALUEGOTO0, string.Format("{0}", m_iDuctorValueGoto0));
            }
        }
        static public int DuctorMousePressDelay
        {
            get { return m_iDuctorMousePressDelay; }
            set
            {
                m_iDuctorMousePressDelay = value;
                AddSetting(Const.GENERAL, Const.DUCTORMOUSEPRESSDELAY, string.Format("{0}", m_iDuctorMousePressDelay));
            }
        }

        /// <summary>
        /// Checks for the unit number wrapped in '#' within the configured string: with "#1#3#"
        /// unit 3 gives true, while with "#13#" unit 3 gives false because "#3#" does not occur.
        /// </summary>
        static public bool DoubleResetDuctorForUnit(int _unit)
        {
            return m_strDoubleResetDuctorForUnits.IndexOf(string.Format("#{0}#", _unit)) >= 0;
        }

        static public int CloseMessageTimeout
        {
            get { return m_iCloseMessageTimeout; }
            set
            {
                m_iCloseMessageTimeout = value;
                AddSetting(Const.GENERAL, Const.CLOSEMESSAGETIMEOUT, string.Format("{0}", m_iCloseMessageTimeout));
            }
        }
        static public bool TestMode
        {
            get { return m_bTestMode; }
            set
            {
                m_bTestMode = value;
                AddSetting(Const.GENERAL, Const.TESTMODE, string.Format("{0}", m_bTestMode ? "True" : "False"));
            }
        }
        static public int ErrorState
        {
            get { return iErrorState; }
            set { iErrorState = value; }
        }
        static public bool Logs
        {
            get { return m_bLogs; }
            set
            {
                m_bLogs = value;
                AddSetting(Const.GENERAL, Const.LOGS, string.Format("{0}", m_bLogs ? 1 : 0));
            }
        }

    }
}
