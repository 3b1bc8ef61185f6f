/*
 * Holds the configuration key names that Config reads and writes, and the default value for each
 * setting. All members are public static and not readonly, so any code can change a default, and
 * Config uses whatever value is current at the time of the call.
 */
using System.IO;


namespace WelraVio
{
    class Const
    {
        /// <summary>
        /// Key names match without regard to case, since Config upper-cases both the file text and
        /// every lookup; the MMT_ values are the three accepted MouseMoveType values and are
        /// already upper case because they are compared after upper-casing.
        /// </summary>
        public static string
            GENERAL = "GENERAL",
            VERSION = "Version",
            PATHDORLEVOAPPLICATION = "PathDorleVoApplication",
            PATHCONSOLEIMAGE = "PathConsoleImage",
            SERIALPORT_DorleVo = "ComPort_DorleVo",
            MOUSEMOVETYPE = "MouseMoveType",
            MOUSECLICK = "MouseClick",
            MOUSECLICKTIMEOUT = "MouseClickTimeout",
            ACTIONTIMEOUT = "ActionTimeout",
            DUCTORSETUPTIMEOUT = "DuctorSetupTimeout",
            DUCTORVALUEGOTO0 = "DuctorValueGoto0",
            DUCTORMOUSEPRESSDELAY = "DuctorMousePressDelay",
            DOUBLERESETDUCTORFORUNIT = "DoubleResetDuctorForUnit",
            SCREENRESOLUTIONX = "ScreenResolutionX",
            SCREENRESOLUTIONY = "ScreenResolutionY",
            IPADDRESS = "IPAddress",
            PORT = "Port",
            CLOSEMESSAGETIMEOUT = "CloseMessageTimeout",
            MMT_ABSOLUTE = "ABSOLUTE",
            MMT_RELATIVE = "RELATIVE",
            MMT_TOUCHSCREEN = "TOUCHSCREEN",
            MONITOR1EXIST = "Monitor1",
            MONITOR1WIDTH = "Monitor1Width",
            TESTMODE = "TestMode",
            LOGS = "ActiveLogs"
            ;

        /// <summary>
        /// Captured once when the type is initialised, so a later change of working directory does
        /// not affect it.
        /// </summary>
        public static string strPathDorleVo = Directory.GetCurrentDirectory();
        public static string strPathConsoleImage = "";
        public static int intVersion = 7;
        public static int intComPort_DorleVo = 5;
        public static bool bMouseClick = true;
        public static string strMouseMoveType = MMT_RELATIVE;
        public static int intMouseClickTimeout = 80;
        public static int intActionTimeout = 120;
        /// <summary>
        /// Config's constructor and field initialiser use 150 instead; LoadItems uses this value
        /// when the key is absent.
        /// </summary>
        public static int intDuctorSetupTimeout = 180;
        public static int intDuctorValueGoto0 = 300;
        public static int intDuctorMousePressDelay = 0;
        public static string DoubleResetDuctorForUnits = "";
        public static int intScreenX = 1280;
        public static int intScreenY = 1024;
        public static string strIPAddress = "192.168.200.101";
        public static int intPort = 8888;
        public static int intCloseMessageTimeout = 1000;
        public static bool bMonitor1 = false;
        public static int intMonitor1Width = 0;
        public static bool bTestMode = false;
        public static bool bLogs = false;

        public Const()
        {
        }
    }
}
