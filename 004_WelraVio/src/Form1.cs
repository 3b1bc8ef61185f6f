/*
 * Bridges a serial input device to a virtual mouse driven over UDP, and can also replay button
 * sequences from Test.ini. The constructor loads the config and starts the log. Form1_Load then
 * reads the point tables, starts two threads that poll Test.ini and TouchdataIP.ini, and opens the
 * UDP socket and the serial port. Received bytes become hex text, which FillAnalizeBuffer cuts
 * into frames at each "5554" marker; AnalizeThis matches each frame's code against arCommands and
 * sends a move and then a click as UDP text. A Unit19 frame instead reads ductor values from the
 * current job files and clicks them in as digit-button sequences. arCommands and arTests are
 * swapped whole by their loaders and read through local snapshots, but iLastMouseMoveIndex,
 * m_iSleepActive and bAnalize are shared between the serial and UI threads without a lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace WelraVio
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Used as the window title prefix and as the caption of the single-instance message box.
        /// </summary>
        private string m_strAppName = "IZNetHeidiScreen";
        /// <summary>
        /// Replaced in the constructor by the third and later parts of the product version.
        /// </summary>
        private string m_strAppVer = "2.36 ";
        /// <summary>
        /// Restarted whenever bytes arrive and stopped after they are parsed; the elapsed
        /// milliseconds then replace the window title.
        /// </summary>
        private Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Stays null until LoadUDP creates it, and every Send method checks for null, so without a
        /// socket each message is skipped without error.
        /// </summary>
        private static Socket sClient;
        private IPAddress send_to_address;
        /// <summary>
        /// Built once in LoadUDP from Config.IPAddress and Config.IPPort; every datagram goes to
        /// this endpoint.
        /// </summary>
        private IPEndPoint sending_end_point;

        /// <summary>
        /// One Test.ini entry: name comes from a "[name]" line, and cmds from the comma list of
        /// unit numbers on the line after it.
        /// </summary>
        public struct sTest
        {
            public string name;
            public List<string> cmds;
        }
        /// <summary>
        /// Replaced as a whole by LoadTestFiles on the watcher thread; readers copy the reference
        /// first so they keep one consistent list.
        /// </summary>
        private List<sTest> arTests = new List<sTest>();

        /// <summary>
        /// One value per child of the Front, then the Back, InkZoneProfile in the current job: -1
        /// for a DUMMYCOLOR entry, which SetDuctors skips, 0 when mr:InkSweep is absent, otherwise
        /// the parsed sweep.
        /// </summary>
        public List<int> arDuctors = new List<int>();

        /// <summary>
        /// Pause in milliseconds before and after each click. ActionTimeout sets it in normal mode
        /// and DuctorSetupTimeout in ductor mode; a value of 0 or less means no pause.
        /// </summary>
        int m_iSleepActive;
        ActionListDescription udtInfo = new ActionListDescription();
        /// <summary>
        /// Index into arCommands of the last point moved to, used as the origin for relative moves;
        /// -1 means nothing has moved yet, so a first relative command sends no move.
        /// </summary>
        int iLastMouseMoveIndex = -1;
        /// <summary>
        /// Stamped under oLock each time FillAnalizeBuffer finds a frame marker.
        /// </summary>
        DateTime m_lastReceiveData = DateTime.Now;
        object oLock = new object();
        /// <summary>
        /// Subtracted from each ductor value before it is typed. ReadFile_IZPSettings sets it, and
        /// ReadPressConnectionFile may then replace it.
        /// </summary>
        public int iMinDuctorVal;

        /// <summary>
        /// FillItems puts Unit19 to Unit29 here, then Unit31 to Unit42 paired with Unit51 to
        /// Unit62, then Unit70, Unit50, Unit30 and Unit13.
        /// </summary>
        List<string> arBlockAnalize = new List<string>();
        /// <summary>
        /// Form1_Load fills arMinus with Unit31 to Unit42 and arPlus with Unit51 to Unit62, twelve
        /// each.
        /// </summary>
        List<string> arMinus = new List<string>();
        List<string> arPlus = new List<string>();

        IWin32Window tmain;
        /// <summary>
        /// Path of IZNetHeidiScreen.ini beside the executable, passed to Config.LoadFile.
        /// </summary>
        string m_sCfgPath;

        /// <summary>
        /// One entry for each Touchdata.ini line whose id also has a usable line in
        /// TouchdataIP.ini; replaced as a whole by LoadFiles.
        /// </summary>
        public List<Models.Command> arCommands = new List<Models.Command>();
        public List<byte> arBuff = new List<byte>();
        /// <summary>
        /// Hex text carried over between serial reads; between calls it holds at most the start of
        /// a frame that is not yet complete.
        /// </summary>
        public string sBuffer;
        /// <summary>
        /// While true, frames move and click the mouse. The first Unit19 frame and the Clear button
        /// set it false; a Unit0 or Unit13 frame sets it true again.
        /// </summary>
        bool bAnalize = true;

        /// <summary>
        /// Accessed only through RunComThread. While false, DataReceived leaves the bytes in the
        /// port's input buffer instead of reading them.
        /// </summary>
        private bool runComThread = true;
        private object oLockComThread = new object();

        /// <summary>
        /// Order matters here: CurrentDirectory must be set before the log and config paths are
        /// built from it, and InitializeComponent must run before the title is set. A failure
        /// inside the try is logged and shown, but the form is still built.
        /// </summary>
        public Form1()
        {
            Config.CurrentDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            // Called before InitializeComponent creates this form's own tray icon.
            TrayIconRefresh refresh = new TrayIconRefresh();
            refresh.RefreshTrayAreaByClass();

            InitializeComponent();
            m_strAppVer = String.Join(".", Application.ProductVersion.Split('.').Skip(2));
            Text = String.Format("{0} {1}", m_strAppName, m_strAppVer);
            try
            {
                LogFiles.LogPath = Path.Combine(Config.CurrentDirectory, "logs");
                // The log folder is created first so that CreatNewLogFile has a directory to write
                // into.
                Directory.CreateDirectory(LogFiles.LogPath);
                LogFiles.CreatNewLogFile();

                m_sCfgPath = Path.Combine(Config.CurrentDirectory, "IZNetHeidiScreen.ini");
                // The folder above the executable's folder; a pressconnection.xml there marks an
                // InkzonePerfect8 install.
                string sAppSupportpath = Path.GetFullPath(Path.Combine(Config.CurrentDirectory, "..\\"));
                LogFiles.SaveLogFile(m_sCfgPath, 3);
                // LoadFile returns error text rather than throwing; a non-empty result is only
                // shown, and start-up continues.
                string sError = Config.LoadFile(m_sCfgPath);
                if (sError != "")
                {
                    MessageBox.Show(sError);
                }
                
                // Runs after LoadFile, so when the file exists this assignment wins over whatever
                // version loading left.
                if (File.Exists(Path.Combine(sAppSupportpath, "pressconnection.xml")))
                {
                   Config.Version = IZPVersion.InkzonePerfect8;
                }
                LogFiles.SaveLogFile(m_sCfgPath, 3);

                // Writes the configuration back after the version check.
                Config.SaveFile();

            }
            catch (Exception ex)
            {
                LogFiles.SaveLogFile(ex.ToString(), 3);
                MessageBox.Show(ex.ToString(), "Start exception", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The count includes this process, so more than one means another copy with the same
            // process name is running; Kill then ends this copy at once.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Count() > 1)
            {
                MessageBox.Show("This application already running!", m_strAppName);
                this.Close();
                Application.ExitThread();
                Process.GetCurrentProcess().Kill();
            }
            try
            {
                
                // FillItems and LoadFiles run before CheckConfigData. The warnings from
                // CheckConfigData are only shown, because Start still opens the socket and the
                // port whatever it returns.
                FillItems();

                LoadFiles(Config.PathDorleVo);
                CheckConfigData();

                // Neither watcher thread is marked as background, and both loop forever, so the
                // process only ends through the Kill in the quit handler.
                Thread thrCheckConfigFile = new Thread(CheckCfgFile);
                thrCheckConfigFile.Start();
                // Set before Start opens the port, so the first frames already use the normal
                // action pause.
                m_iSleepActive = Config.ActionTimeout;
                Thread thrTestFile = new Thread(CheckTestFile);
                thrTestFile.Start();
                Start();
            }
            catch (Exception ex)
            {
                LogFiles.SaveLogFile(ex.ToString(), 3);
                MessageBox.Show(ex.ToString(), "Load exception", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
            tmain = this;
            // i from 0 to 11 gives Unit31 to Unit42 and Unit51 to Unit62.
            for(int i=0;i<12;i++)
            {
                arMinus.Add(String.Format("Unit{0}", 31 + i));
                arPlus.Add(String.Format("Unit{0}", 51 + i));
            }
            // The form starts minimized and is then hidden; the tray icon's double click or its
            // View item shows it again.
            this.Hide();
        }

        /// <summary>
        /// Polls Test.ini every 10 ms on its own thread. Since lastCheckFileTime starts at
        /// MinValue, a Test.ini that already exists is loaded on the first pass.
        /// </summary>
        private void CheckTestFile()
        {
            string sPath = Path.Combine(Config.PathDorleVo, "Test.ini");
            DateTime lastCheckDate = DateTime.Now;
            DateTime lastCheckFileTime = DateTime.MinValue;

            while(true)
            {
                if (File.Exists(sPath))
                {
                    lastCheckDate = File.GetLastWriteTime(sPath);
                    // A reload happens only when the write time moves forward; for example, a file
                    // last written at 10:00:05 is not read again until its write time passes that.
                    if (lastCheckDate > lastCheckFileTime)
                    {
                        lastCheckFileTime = lastCheckDate;
                        try
                        {
                            LoadTestFiles(sPath, true);
                        }
                        catch (IOException)
                        {
                            // Still locked by the program writing it: read it again on the next pass.
                            lastCheckFileTime = DateTime.MinValue;
                        }
                        // Extra pause after a reload, on top of the 10 ms loop delay.
                        Thread.Sleep(100);
                    }

                   
                }
                else
                {
                    // While the file is missing, each pass swaps in an empty test list and
                    // rebuilds the empty button panel.
                    LoadTestFiles(sPath, false);
                }

                Thread.Sleep(10);
            }
        
        }

        /// <summary>
        /// Watches only TouchdataIP.ini, yet a reload reads both tables, so edits to Touchdata.ini
        /// show up only after TouchdataIP.ini is written again. lastCheckFileTime starts at Now, so
        /// the file loaded by Form1_Load is not loaded a second time.
        /// </summary>
        private void CheckCfgFile()
        {
            string sPath = Path.Combine(Config.PathDorleVo, "TouchdataIP.ini");
            DateTime lastCheckDate = DateTime.Now;
            DateTime lastCheckFileTime = DateTime.Now;

            while(true)
            {
                if (File.Exists(sPath))
                {
                    lastCheckDate = File.GetLastWriteTime(sPath);
                    if (lastCheckDate > lastCheckFileTime)
                    {
                        lastCheckFileTime = lastCheckDate;
                        try
                        {
                            // A missing table file makes LoadFiles show its warning box from this
                            // thread.
                            LoadFiles(Config.PathDorleVo);
                        }
                        catch (IOException)
                        {
                            // Still locked by the program writing it: read it again on the next pass.
                            lastCheckFileTime = DateTime.MinValue;
                        }
                        Thread.Sleep(100);
                    }
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, which returns false. A negative
        /// ActionTimeout only warns and lets the other checks run.
        /// </summary>
        private bool CheckConfigData()
        {
            
            if (Config.ActionTimeout < 0)
            {
                LogFiles.SaveLogFile("Invalid timeout value", 3);
                MessageBox.Show("Invalid Action Timeout!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }

            List<string> arDevicePort = SerialPort.GetPortNames().ToList();
                // The port number from the config must match a name such as COM3 that the system
                // reports exactly.
                if (arDevicePort.IndexOf(String.Format("COM{0}", Config.ComPort_DorleVo)) < 0)
                {
                LogFiles.SaveLogFile(String.Format("Invalid com port {0}", Config.ComPort_DorleVo), 3);
                    MessageBox.Show(String.Format("Invalid Com Port {0}!", Config.ComPort_DorleVo), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    return false;
                }

                try
                {
                    // IPAddress.Parse throws on text that is not an address; only the result of
                    // the check is used.
                    IPAddress.Parse(Config.IPAddress);
                }
                catch
                {
                LogFiles.SaveLogFile("Invalid IP address", 3);
                MessageBox.Show("Invalid IP Address!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    return false;
                }
                if (Config.IPPort <= 0)
                {
                LogFiles.SaveLogFile("Invalid IP port", 3);
                MessageBox.Show("Invalid IP Port!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    return false;
                }
                if (Directory.Exists(Config.PathDorleVo) == false)
                {
                LogFiles.SaveLogFile("Invalid IZNetHeidiPath", 3);
                MessageBox.Show("Invalid Path for IZNetHeidi application!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    return false;
                }
                if (Config.ScreenX <= 0)
                {
                LogFiles.SaveLogFile("Invalid screen W", 3);
                MessageBox.Show("Invalid Screen Resotution X!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    return false;
                }
                if (Config.ScreenY <= 0)
                {
                LogFiles.SaveLogFile("Invalid screen H", 3);
                MessageBox.Show("Invalid Screen Resotution Y!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    return false;
                }
            return true;
        }

        /// <summary>
        /// An empty _path selects statusWelraVio.xml under the roaming AppData folder. Any old file
        /// is deleted, a fixed JMF template gets Transfer set to "start" or "end", and the result
        /// is written. Failures are only logged, with prefix ssf1 or ssf2.
        /// </summary>
        public static void SaveStatusFile(string _path, bool _start)
        {
            if (_path == string.Empty)
            {
                _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DI", "InkZoneMove", "commands", "statusWelraVio.xml");
            }
            try 
            { 
                if (File.Exists(_path)) File.Delete(_path);
            }
            catch (IOException ex)
            {
                LogFiles.SaveLogFile("ssf1 " + ex.ToString(), 5);
            }

            string xmlFile = "<JMF xmlns=\"http://www.CIP4.org/JDFSchema_1_1\" xmlns:di=\"http://www.brilano.com\" SenderID=\"Color Measurement System\" Version=\"1.3\"><Command ID=\"cmd.1\" Type=\"Resource\" Time=\"2017-4-19T14:56:18GMT\"><di:command Transfer=\"\"/></Command></JMF>";

            XmlDocument document = new XmlDocument();

            document.LoadXml(xmlFile);

            try
            {
                // The element lookups use the qualified name "di:command" as written in the
                // template.
                document["JMF"]["Command"]["di:command"].SetAttribute("Transfer", _start ? "start" : "end");

                File.WriteAllText(_path, document.InnerXml);
            }
            catch (Exception ex)
            {
                LogFiles.SaveLogFile("ssf2 " + ex.ToString(), 5);
            }

        }


        /// <summary>
        /// Clears the event list, then fills arBlockAnalize as described at its field.
        /// </summary>
        private void FillItems()
        {
            lstEvent.Items.Clear();
            for(int i = 19; i < 30;i++)
            {
                arBlockAnalize.Add(String.Format("Unit{0}", i));
            }

            for(int i = 1;i < 13;i++)
            {
                arBlockAnalize.Add(String.Format("Unit{0}", 30 + i));
                arBlockAnalize.Add(String.Format("Unit{0}", 50 + i));
            }
            arBlockAnalize.Add("Unit70");
            arBlockAnalize.Add("Unit50");
            arBlockAnalize.Add("Unit30");
            arBlockAnalize.Add("Unit13");

        }

        /// <summary>
        /// With show false, or with a file that has no headers, the test list becomes empty. A
        /// "[name]" line takes the next line as its command list, with spaces removed and split on
        /// commas: "[Zone A]" followed by "3, 5,7" gives name "Zone A" with cmds "3", "5" and "7".
        /// The 300 ms wait comes before the read; an IOException from it goes back to
        /// CheckTestFile.
        /// </summary>
        void LoadTestFiles(string _path, bool show)
        {
            // A new list is filled and then put in place of the old one, so the UI thread never
            // sees it cleared or half filled.
            List<sTest> tests = new List<sTest>();
            if (show)
            {
                Thread.Sleep(300);
                string[] arLines = File.ReadAllLines(_path);
                for (int i = 0; i < arLines.Count(); i++)
                {
                    int iP1 = arLines[i].IndexOf('[');
                    int iP2 = arLines[i].IndexOf(']');

                    // Both brackets must be present, with "]" after "[", so a line like "a]b[" is
                    // not taken as a header.
                    if ((iP1 >= 0) && (iP2 > 0) && iP2 > iP1)
                    {
                        string sName = arLines[i].Substring(iP1 + 1, iP2 - iP1 - 1);

                        // A header on the last line has no command line and ends parsing.
                        if ((i + 1) >= arLines.Count()) break;
                        sTest item = new sTest();
                        item.cmds = new List<string>();
                        string[] arListCommands = arLines[i + 1].Replace(" ", "").Split(',');
                        item.name = sName;
                        item.cmds.Clear();
                        item.cmds.AddRange(arListCommands);
                        tests.Add(item);
                        // Skips the command line just used, so it is never read as a header even
                        // if it contains brackets.
                        i++;
                    }
                }
            }
                arTests = tests;
                ShowTestButtons();
        }

        /// <summary>
        /// LoadTestFiles calls this from the watcher thread, so the BeginInvoke branch is the usual
        /// one; both branches do the same work. The panel is hidden when there are no tests. Each
        /// button's Tag holds its index in the snapshot list.
        /// </summary>
        void ShowTestButtons()
        {
            List<sTest> arTests = this.arTests; // the list as it is now; LoadTestFiles may replace it
            if(lstTestBtn.InvokeRequired)
            {
                lstTestBtn.BeginInvoke(new MethodInvoker(() =>
                 {
                     if (arTests.Count <= 0)
                     {
                         if (lstTestBtn.Visible) lstTestBtn.Visible = false;
                     }

                     if (arTests.Count > 0)
                     {
                         if (lstTestBtn.Visible == false) lstTestBtn.Visible = true;
                     }
                     while (lstTestBtn.Controls.Count > 0)
                     {
                         lstTestBtn.Controls.RemoveAt(0);
                     }
                     for (int i = 0;i<arTests.Count;i++)
                     {
                         Button btn = new Button();
                         btn.Text = arTests[i].name;
                         btn.Click += new EventHandler(btnTest_Click);
                         btn.Left = 2;
                         // Buttons are 30 pixels narrower than the panel; a panel 30 pixels wide
                         // or less leaves the default button width.
                         if (lstTestBtn.Width > 30) btn.Width = lstTestBtn.Width - 30;
                         btn.Height = 35;
                         btn.Tag = i;
                         lstTestBtn.Controls.Add(btn);
                     }

                 }));


            }
            else
            {
                if (arTests.Count <= 0)
                {
                    if (lstTestBtn.Visible) lstTestBtn.Visible = false;
                }

                if (arTests.Count > 0)
                {
                    if (lstTestBtn.Visible == false) lstTestBtn.Visible = true;
                }
                while (lstTestBtn.Controls.Count > 0)
                {
                    lstTestBtn.Controls.RemoveAt(0);
                }
                for (int i = 0; i < arTests.Count; i++)
                {
                    Button btn = new Button();
                    btn.Text = arTests[i].name;
                    btn.Click += new EventHandler(btnTest_Click);
                    btn.Left = 2;
                    if (lstTestBtn.Width > 30) btn.Width = lstTestBtn.Width - 30;
                    btn.Height = 35;
                    btn.Tag = i;
                    lstTestBtn.Controls.Add(btn);
                }
            }
        
        
        }

        /// <summary>
        /// Runs on the UI thread, so the window stops responding while TestButton sleeps. Three
        /// known commands with ActionTimeout 200 take at least 1.2 s, because each gets two pauses.
        /// </summary>
        void btnTest_Click(Object sender, EventArgs e)
        {
            string sItem = String.Format("{0} - Start Test: {1}", DateTime.Now.ToString("HH:mm:ss.ffffff"), ((Button)sender).Text);
            AddLogList(sItem);

            int iFound = 0;
            List<sTest> arTests = this.arTests; // the list as it is now; LoadTestFiles may replace it
            // TryParse leaves 0 when the Tag does not parse, and the bounds check guards against a
            // test list that was replaced after the buttons were built.
            Int32.TryParse(((Button)sender).Tag.ToString(),out iFound);
            if (iFound >= 0 && iFound < arTests.Count) TestButton(arTests[iFound].cmds.ToArray());

            sItem = String.Format("{0} - End Test: {1}", DateTime.Now.ToString("HH:mm:ss.ffffff"), ((Button)sender).Text);
            AddLogList(sItem);
        }

        /// <summary>
        /// Each argument gets "Unit" put in front and is matched against command ids without regard
        /// to case. The found index, -1 for an unknown id, is logged, and unknown ids are skipped.
        /// </summary>
        void TestButton(string[] _arg)
        {
            m_iSleepActive = Config.ActionTimeout;
            List<Models.Command> arCommands = this.arCommands; // the list as it is now; LoadFiles may replace it
            string unitpress;
            for (int i = 0;i< _arg.Count();i++)
            {
                unitpress = String.Format("Unit{0}", _arg[i]);
                int iFound = arCommands.FindIndex(x => x.id.ToUpper() == unitpress.ToUpper());
                string item = String.Format("{0}", iFound);
                AddLogList(item);
                if (iFound >= 0)
                {
                    int iX = arCommands[iFound].IPpoints.X;
                    int iY = arCommands[iFound].IPpoints.Y;
                    // A relative point is sent as its offset from the last point. With the last at
                    // (100,50) and this one at (130,40), the message is "30x-10r". With no
                    // previous point, nothing moves, but the click is still sent.
                    if (arCommands[iFound].relative)
                    {
                        if (iLastMouseMoveIndex >= 0)
                        {
                            iX -= arCommands[iLastMouseMoveIndex].IPpoints.X;
                            iY -= arCommands[iLastMouseMoveIndex].IPpoints.Y;
                            SendMousePos(iX, iY, true);
                        }
                    }
                    else
                    {
                        SendMousePos(iX, iY, false);
                    }

                    item = String.Format("{0} - {1,-20} - {2,3} x {3,-3}- {4,3} x {5,-3}", DateTime.Now.ToString("HH:mm:ss.ffffff"), udtInfo.GetInfo(arCommands[iFound].id), arCommands[iFound].IPpoints.X, arCommands[iFound].IPpoints.Y, iX, iY);
                    AddLogList(item);
                    // Repaints the list straight away, because this runs on the UI thread, which
                    // the following sleeps block.
                    lstEvent.Refresh();
                    if (m_iSleepActive > 0) Thread.Sleep(m_iSleepActive);
                    SendMouseAction(true);
                    if (m_iSleepActive > 0) Thread.Sleep(m_iSleepActive);
                    iLastMouseMoveIndex = iFound;
                }
            }
        }


        /// <summary>
        /// Touchdata.ini lines have the form id=serialcode, and TouchdataIP.ini lines have the form
        /// id=x;y with an optional third field R and optional fourth field timeout. For example,
        /// "Unit5=01020304" with "Unit5=120;340;R" gives a relative point (120,340) for serial code
        /// 01020304.
        /// </summary>
        private void LoadFiles(string _filesPath)
        {
            // A new list is filled and then put in place of the old one, so the threads that read
            // arCommands never see it cleared or half filled. A missing file leaves no commands,
            // and every button is ignored.
            List<Models.Command> commands = new List<Models.Command>();

            string path = Path.Combine(_filesPath, "Touchdata.ini");
            string path2 = Path.Combine(_filesPath, "TouchdataIP.ini");

            // Recorded before the existence checks, so it is set even when loading fails.
            Config.LastTSPointsFile= path2;

            if (!File.Exists(path))
            {
                arCommands = commands;
                LogFiles.SaveLogFile("Invalid file: "+ path, 3);
                MessageBox.Show("file do not exist: " + path, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }
            if (!File.Exists(path2))
            {
                arCommands = commands;
                LogFiles.SaveLogFile("Invalid file: " + path2, 3);
                MessageBox.Show("file do not exist: " + path2, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }
            string[] serialIP = File.ReadAllLines(path);
            List<string> IPpoints = File.ReadAllLines(path2).ToList();

            foreach (var newitem in serialIP)
            {
                Models.Command scmd = new Models.Command();

                string[] buf = newitem.Split('=');
                // Lines with no "=", or with more than one, are skipped.
                if (buf.Count() == 2)
                {
                    scmd.id = buf[0];
                    scmd.serialpoints = buf[1];
                    // Takes the first TouchdataIP.ini line that contains the id followed by "="
                    // anywhere in it.
                    int iFound = IPpoints.FindIndex(x => x.Contains(scmd.id + "="));
                    if (iFound >= 0)
                    {
                        string[] buf2 = IPpoints[iFound].Split('=');
                        if (buf2.Count() >= 2)
                        {
                            string[] points = buf2[1].Split(';');
                            if (points.Count() >= 2)
                            {
                                Point p = new Point();
                                int iVal = 0;
                                // A field that does not parse gives 0.
                                Int32.TryParse(points[0], out iVal);
                                p.X = iVal;
                                Int32.TryParse(points[1], out iVal);
                                p.Y = iVal;
                                scmd.IPpoints = p;

                                // Relative only when there are exactly three fields, so
                                // "120;340;R;50" is absolute, with timeout 50.
                                if ((points.Count() == 3) && (points[2].ToUpper().CompareTo("R") == 0))
                                {
                                    scmd.relative = true;
                                }
                                else
                                {
                                    scmd.relative = false;
                                }
                                if (points.Count() == 4)
                                {
                                    Int32.TryParse(points[3], out iVal);
                                    scmd.timeout = iVal;
                                }
                                else
                                {
                                    scmd.timeout = 0;
                                }
                                scmd.description = udtInfo.GetInfo(scmd.id);
                                commands.Add(scmd);
                            }
                        }
                    }

                }
            }
            arCommands = commands;
        }
        #region UDP Mouse
        /// <summary>
        /// Only an IPv4 UDP socket is made, and nothing is sent yet. A bad address throws
        /// FormatException, which is not a SocketException and so passes up to Start.
        /// </summary>
        private void LoadUDP()
        {
            try
            {
                this.send_to_address = IPAddress.Parse(Config.IPAddress);
                this.sending_end_point = new IPEndPoint(send_to_address, Config.IPPort);
                sClient = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            }
            catch (SocketException se)
            {
                MessageBox.Show("error socket connection! " + se.ToString());
            }
        }
        #endregion
       /// <summary>
       /// The socket and screen resolution message come first, then the serial port. A failure in
       /// either part only shows a message, and the program keeps running; without the port no
       /// frames ever arrive.
       /// </summary>
       private void Start()
        {
            try
            {
                LoadUDP();
                SendScreenResolution(Config.ScreenX, Config.ScreenY);
            }
            catch (Exception)
            {
                MessageBox.Show("virtual mouse not connected!");
            }

            try
            {
                udtCom_IZNetHeidi.PortName = String.Format("COM{0}", Config.ComPort_DorleVo);
                // Read as 9600 baud, one stop bit and no parity; data bits keep the SerialPort
                // default of 8.
                udtCom_IZNetHeidi.BaudRate = 9600;

                udtCom_IZNetHeidi.StopBits = StopBits.One;
                udtCom_IZNetHeidi.Parity = Parity.None;

                udtCom_IZNetHeidi.Open();
            }
            catch (Exception)
            {
                MessageBox.Show("NetHeidi not connected!");
            }
        }

        //receive
        private void udtCom_IZNetHeidi_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // SerialPort raises DataReceived on a secondary thread, so parsing, mouse sends,
            // sleeps and the whole ductor setup all run on that thread.
            if (RunComThread)
            {
                // Reads only the bytes already waiting; the rest of a frame arrives in later
                // events and meets up in sBuffer.
                int count = udtCom_IZNetHeidi.BytesToRead;

                if (count > 0)
                {
                    stopwatch.Reset();
                    stopwatch.Start();
                    byte[] buffer = new byte[count];
                    udtCom_IZNetHeidi.Read(buffer, 0, count);
                    FillAnalizeBuffer(buffer);
                }
            }
        }

        /// <summary>
        /// Bytes become uppercase hex with the dashes removed; 0x55 0x54 0x01 becomes "555401".
        /// Text from one marker up to the next is one frame. For "555401AABBCCDD5554", the 14
        /// characters before the second marker are analysed and "5554" stays in the buffer.
        /// </summary>
        private void FillAnalizeBuffer(byte[] _rcv)
        {
            string item = BitConverter.ToString(_rcv);
            item = item.Replace("-", string.Empty);
            sBuffer += item;
            int iPos = sBuffer.IndexOf("5554");
            // When no marker is found, iPos is -1, so this search starts at 0 and also finds
            // nothing, which leaves the loop.
            int iPos2 = sBuffer.IndexOf("5554", iPos + 1);

            while (iPos >= 0)
            {
                lock (oLock)
                {
                    m_lastReceiveData = DateTime.Now;
                }
                // With no second marker, the tail from the marker is analysed as one frame and the
                // buffer is emptied, once it is long enough for AnalizeThis to act on; a shorter
                // tail stays in sBuffer for the rest of its frame.
                if (iPos2 < 0)
                {
                    // A tail of 14 characters or fewer is kept from the marker on, and any text
                    // before it is dropped.
                    if (sBuffer.Length - iPos <= 14)
                    {
                        sBuffer = sBuffer.Substring(iPos);
                        break;
                    }
                    string sTmpBuffer = sBuffer.Substring(iPos);
                    AnalizeThis(sTmpBuffer);
                    sBuffer = "";
                }
                else if (iPos2 > iPos)
                {
                    string sTmpBuffer = sBuffer.Substring(iPos, iPos2 - iPos);
                    AnalizeThis(sTmpBuffer);
                    sBuffer = sBuffer.Substring(iPos2);
                }

                iPos = sBuffer.IndexOf("5554");
                iPos2 = sBuffer.IndexOf("5554", iPos + 1);
            }

            // The title shows the milliseconds from the last read to the end of parsing, including
            // the sleeps in AnalizeThis. It replaces the name and version set in the constructor.
            stopwatch.Stop();
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => {
                    this.Text = stopwatch.Elapsed.TotalMilliseconds.ToString();
                }));
            }
        }

        /// <summary>
        /// Positions count hex characters: 0 to 3 hold the marker, 4 to 5 must read "01" when the
        /// frame is longer than 6 characters, and 6 to 13 hold the code. A frame needs more than 14
        /// characters to be looked up, so "555401A1B2C3D4EE" uses code "A1B2C3D4". The code must
        /// equal serialpoints exactly and with the same case, and the hex text here is uppercase.
        /// </summary>
        private void AnalizeThis(string _item)
        {
            List<Models.Command> arCommands = this.arCommands; // the list as it is now; LoadFiles may replace it
            if (Config.Logs) AddLogList(_item);

            if (_item.Count()>6 && _item.Substring(4,2).CompareTo("01")!=0) return;

            if (_item.Count()>14) 
            {
                string cmdreceived = _item.Substring(6, 8);
                // The first command whose serial code matches wins.
                int iFound = arCommands.FindIndex(x => x.serialpoints.CompareTo(cmdreceived) == 0);
                if (iFound >= 0)
                {
                    //duct mode
                    if (arCommands[iFound].id == "Unit19")
                    {
                        if (Config.Logs) AddLogList("C buton");
                        // The ductor pause is set on every Unit19 frame, even when the setup below
                        // does not run.
                        m_iSleepActive = Config.DuctorSetupTimeout;
                        // Only the first Unit19 frame since the last Unit0 or Unit13 starts a
                        // setup, and while bAnalize stays false, normal frames are ignored as
                        // well. thread_SetDuctor runs here on this thread, between the start and
                        // end status files.
                        if (bAnalize)
                        {
                            SaveStatusFile("", true);
                            if (Config.Logs) AddLogList("ductor set");
                            bAnalize = false;
                            thread_SetDuctor();
                            SaveStatusFile("", false);
                        }

                    }
                    //end duct mode
                    else
                    {
                        // Unit0 and Unit13 restore the normal pause and resume analysis, and are
                        // then moved to and clicked like any other command.
                        if (arCommands[iFound].id == "Unit0" || arCommands[iFound].id == "Unit13")
                        {
                            m_iSleepActive = Config.ActionTimeout;
                            bAnalize = true;
                        }

                        if (!bAnalize) return;
                        int iX = arCommands[iFound].IPpoints.X;
                        int iY = arCommands[iFound].IPpoints.Y;
                        if (arCommands[iFound].relative)
                        {
                            if (iLastMouseMoveIndex >= 0)
                            {
                                iX -= arCommands[iLastMouseMoveIndex].IPpoints.X;
                                iY -= arCommands[iLastMouseMoveIndex].IPpoints.Y;
                                SendMousePos(iX, iY, true);
                            }
                        }
                        else
                        {
                            SendMousePos(iX, iY, false);
                        }

                        // Placeholders 5 and 6 carry the values sent, and the raw frame goes in
                        // parentheses at the end.
                        string item = String.Format("{0} - {1,-20} - {2,3} x {3,-3}- {5,3} x {6,-3} ({4})", DateTime.Now.ToString("HH:mm:ss.ffffff"), udtInfo.GetInfo(arCommands[iFound].id), arCommands[iFound].IPpoints.X, arCommands[iFound].IPpoints.Y, _item, iX, iY);
                        AddLogList(item);


                        if(m_iSleepActive>0) Thread.Sleep(m_iSleepActive);
                        // A click follows only for absolute and relative move types; in
                        // touchscreen mode just the "t" position message is sent.
                        if (Config.MouseClick)
                        {
                            if (Config.MouseMoveType == Const.MMT_ABSOLUTE || Config.MouseMoveType == Const.MMT_RELATIVE)
                            {
                                item = String.Format("{0} - click", DateTime.Now.ToString("HH:mm:ss.ffffff"));
                                AddLogList(item);
                                SendMouseAction(true);
                                if (Config.MouseClickTimeout > 0) Thread.Sleep(Config.MouseClickTimeout);
                            }
                        }
                        // Stored even when a relative move was skipped because there was no
                        // previous point.
                        iLastMouseMoveIndex = iFound; 
                    }
                }
            }

        }

        #region UDP Command
        /// <summary>
        /// Sends the same single-character message as SendReboot() but without asking; its two
        /// arguments do not go into the message.
        /// </summary>
        private void SendReboot(int screenW,int screenH)
        {
            try
            {
                string message = "x";

                if (sClient != null)
                {
                    sClient.SendTo(Encoding.UTF8.GetBytes(message), sending_end_point);
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.ToString());
            }
        }

        /// <summary>
        /// Asks for confirmation in a box owned by this form; SendTestPoint calls it for type 100.
        /// </summary>
        private void SendReboot()
        {
            try
            {
                string message = "x";

                if (sClient != null && MessageBox.Show(this, "Dou you want reboot the firmware?", "Reboot", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    sClient.SendTo(Encoding.UTF8.GetBytes(message), sending_end_point);
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.ToString());
            }
        }


        /// <summary>
        /// For a screen of 1920 by 1080 this sends "1920x1080s" as one UTF-8 datagram.
        /// </summary>
        private void SendScreenResolution(int screenW, int screenH)
        {
            try
            {
                string message = String.Format("{0}x{1}s", screenW, screenH);

                if (sClient != null)
                {
                    sClient.SendTo(Encoding.UTF8.GetBytes(message), sending_end_point);
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.ToString());
            }
        }

        /// <summary>
        /// The final letter tells the receiver the kind of move: r for a relative offset; otherwise
        /// a, m or t, picked by Config.MouseMoveType. For example, (120,340) in absolute mode
        /// becomes "120x340a".
        /// </summary>
        private void SendMousePos(int iX, int iY, bool _relative)
        {
            try
            {
                string message = "";
                if (_relative)
                {
                    message = String.Format("{0}x{1}r", iX, iY);
                }
                else
                {
                    if (Config.MouseMoveType == Const.MMT_ABSOLUTE)
                    {
                        message = String.Format("{0}x{1}a", iX, iY);
                    }
                    else if (Config.MouseMoveType == Const.MMT_RELATIVE)
                    {
                        message = String.Format("{0}x{1}m", iX, iY);
                    }
                    else if (Config.MouseMoveType == Const.MMT_TOUCHSCREEN)
                    {
                        message = String.Format("{0}x{1}t", iX, iY);
                    }
                }

                if (sClient != null)
                {
                    sClient.SendTo(Encoding.UTF8.GetBytes(message), sending_end_point);
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.ToString());
            }
        }

        /// <summary>
        /// Sends the press duration with a c suffix; a delay of 300 sends "300x0c".
        /// </summary>
        private void SendMousePress(int _delay)
        {
            try
            {
                string message = String.Format("{0}x0c", _delay);

                if (sClient != null)
                {
                    sClient.SendTo(Encoding.UTF8.GetBytes(message), sending_end_point);
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.ToString());
            }
        }

        /// <summary>
        /// Sends the fixed click message only when _action is true; false sends nothing.
        /// </summary>
        private void SendMouseAction(bool _action)
        {
            try
            {
                string message = "----c";
                if (_action)
                {
                    if (sClient != null)
                    {
                        sClient.SendTo(Encoding.UTF8.GetBytes(message), sending_end_point);
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.ToString());
            }
        }
       #endregion

        /// <summary>
        /// Writes to the log file first, then puts the entry at the top of the list, so the newest
        /// entry is shown first. Calls from other threads are posted with BeginInvoke and added in
        /// the order they were posted.
        /// </summary>
        void AddLogList(string _item)
        {
            LogFiles.SaveLogFile(_item, 3);
            if (lstEvent.InvokeRequired)
            {
                lstEvent.BeginInvoke(new MethodInvoker(() => lstEvent.Items.Insert(0, _item)));
            }
            else
            {
                lstEvent.Items.Insert(0, _item);
            }
        }
        #region buttons
        private void btnClear_Click(object sender, EventArgs e)
        {


            // Clearing also sets bAnalize false, so frames stop moving the mouse until a Unit0 or
            // Unit13 frame arrives.
            lstEvent.Items.Clear();
            bAnalize = false;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            List<string> arItem = new List<string>();

            for(int i=0;i<lstEvent.Items.Count;i++)
            {
                arItem.Add(lstEvent.Items[i].ToString());
            }

            // The list holds the newest entry first; reversing it makes the saved file run from
            // oldest to newest, one entry per "\n".
            arItem.Reverse();

            SaveFileDialog sfd = new SaveFileDialog();

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    StreamWriter sw = new StreamWriter(sfd.FileName);
                    sw.Write(String.Join("\n",arItem.ToArray()));
                    sw.Close();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
#endregion

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        private void toolStripMenuView_Click(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Kill also ends the two endless watcher threads, which would otherwise keep the process
        /// alive.
        /// </summary>
        private void toolStripMenuQuit_Click(object sender, EventArgs e)
        {
            this.Close();
            Application.ExitThread();
            Process.GetCurrentProcess().Kill();
        }

        private void btnHide_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Finds _key, then the first "=" after it, and returns the text up to the next "$;".
        /// "PRESSCENTER_MINIMUM_DUCTOR_VALUE=12$;" gives "12". When no "=" follows, iPosKey ends at
        /// 0 and the result is empty.
        /// </summary>
        private static string GetStringFromFile(string _fileContent, string _key)
        {
            if (_fileContent == "")
                return "";
            string result = "";
            int iPosKey = _fileContent.IndexOf(_key) + _key.Length;

            //Positionek az = jeltol
            iPosKey = _fileContent.IndexOf("=", iPosKey) + 1;
            int iTo = _fileContent.IndexOf("$;", iPosKey);
            if (iPosKey > 0)
            {
                result = _fileContent.Substring(iPosKey, iTo - iPosKey);
            }

            return result;
        }

        /// <summary>
        /// Picks the InkzonePerfect or InkzonePerfect8 current job file under roaming AppData.
        /// arDuctors is cleared only when the file exists; otherwise it keeps its earlier values.
        /// XmlResolver is null, so no external resources are fetched. LoadXml runs outside the try,
        /// so bad XML fails up to thread_SetDuctor.
        /// </summary>
        private void ReadFile_CurrentJob()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DI", "InkzonePerfect", "currentjob", "currentjob.xml");
            if (Config.Version == IZPVersion.InkzonePerfect8)
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DI", "InkzonePerfect8", "currentjob", "currentjob.xml");
            }
                if (File.Exists(path))
            {
                arDuctors.Clear();
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;

                document.LoadXml(File.ReadAllText(path).Trim());
                try
                {
                    XmlNodeList xmlProfiles = document.DocumentElement.GetElementsByTagName("InkZoneProfile");

                    XmlNode xFrontNode = null;
                    XmlNode xBackNode = null;
                    // Finds a profile with Side Front and one with Side Back; the loop stops as
                    // soon as both have been found, and profiles with no Side are passed over.
                    for (int i = 0; i < xmlProfiles.Count; i++)
                    {
                        if(xmlProfiles[i].Attributes["Side"]!=null)
                        {
                            if (xmlProfiles[i].Attributes["Side"].InnerText.CompareTo("Front") == 0)
                            {
                                xFrontNode = xmlProfiles[i];
                            }
                            else
                            {
                                if (xmlProfiles[i].Attributes["Side"].InnerText.CompareTo("Back") == 0)
                                {
                                    xBackNode = xmlProfiles[i];
                                }
                            }
                        }
                        if(xFrontNode!=null && xBackNode!=null)
                        {
                            break;
                        }
                    }
                    if(xFrontNode!=null)
                    {
                        // Front entries are added before Back entries, so a ductor's index, and
                        // from it the button numbers, comes from this combined order.
                        for(int i=0;i< xFrontNode.ChildNodes.Count;i++)
                        {
                            string sCol = xFrontNode.ChildNodes[i].Attributes["Separation"]==null ? "" : xFrontNode.ChildNodes[i].Attributes["Separation"].InnerText;
                            if (sCol.ToUpper() == "DUMMYCOLOR")
                            {
                                arDuctors.Add(-1);
                            }
                            else
                            {
                                if (xFrontNode.ChildNodes[i].Attributes["mr:InkSweep"] == null)
                                {
                                    arDuctors.Add(0);
                                }
                                else
                                {

                                    int iVal = 0;
                                    Int32.TryParse(xFrontNode.ChildNodes[i].Attributes["mr:InkSweep"].InnerText, out iVal);
                                    arDuctors.Add(iVal);
                                }
                            }
                        }
                    }
                    if(xBackNode!=null)
                    {
                        for (int i = 0; i < xBackNode.ChildNodes.Count; i++)
                        {
                            string sCol = xBackNode.ChildNodes[i].Attributes["Separation"] == null ? "" : xBackNode.ChildNodes[i].Attributes["Separation"].InnerText;
                            if (sCol.ToUpper() == "DUMMYCOLOR")
                            {
                                arDuctors.Add(-1);
                            }
                            else
                            {
                                if (xBackNode.ChildNodes[i].Attributes["mr:InkSweep"] == null)
                                {
                                    arDuctors.Add(0);
                                }
                                else
                                {
                                    int iVal = 0;
                                    Int32.TryParse(xBackNode.ChildNodes[i].Attributes["mr:InkSweep"].InnerText, out iVal);
                                    arDuctors.Add(iVal);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogFiles.SaveLogFile(ex.ToString(), 5);
                }
            }
        }

        /// <summary>
        /// Steps run in order: job values, then the log lines, then the minimum from config.cfg,
        /// which pressconnection.xml may replace on version 8, then the clicks. Any exception stops
        /// the rest and is logged with "setd".
        /// </summary>
        private void thread_SetDuctor()
        {
            try
            {
                ReadFile_CurrentJob();

                for(int i=0;i<arDuctors.Count;i++)
                {
                    AddLogList(String.Format("ductor {0} {1}", (i + 1), arDuctors[i]));
                }
                ReadFile_IZPSettings();
                ReadPressConnectionFile();
                SetDuctors();
            }
            catch (Exception ex)
            {
                AddLogList(String.Format("setd {0}", ex.ToString()));
            }
        }

        /// <summary>
        /// _unit is 0-based, so ductor 0 uses Unit31. The reset types the DuctorValueGoto0 digits,
        /// clicks the ductor's minus unit, then sends it a press, and ends with half of the press
        /// delay.
        /// </summary>
        void SetDuctorTo0(int _unit,List<string> _buttons4press)
        {
            for (int iDuctPress = 0; iDuctPress < _buttons4press.Count; iDuctPress++)
            {
                MouseAction_Ductor(_buttons4press[iDuctPress]);
            }
            MouseAction_Ductor(String.Format("Unit{0}", 31 + _unit));
            MouseAction_Ductor(String.Format("Unit{0}",31+_unit),true);
            if (Config.DuctorMousePressDelay > 0) Thread.Sleep(Config.DuctorMousePressDelay / 2);
        }

        /// <summary>
        /// With DuctorValueGoto0 5, the reset digits are Unit25. For the ductor at index 2 with
        /// value 37 and iMinDuctorVal 5, the order is Unit19, Unit25, then Unit33 clicked and
        /// pressed, then Unit23 and Unit22 for 32, then a press on Unit53. A value at or below the
        /// minimum is reset only.
        /// </summary>
        void SetDuctors()
        {
            string sMinVal = String.Format("{0}", Config.DuctorValueGoto0);
            List<string> buttons4Press = new List<string>();
            for (int iDuctPress = 0; iDuctPress < sMinVal.Length; iDuctPress++)
            {
                buttons4Press.Add(String.Format("Unit2{0}", sMinVal[iDuctPress]));
            }
            for (int iDuctConnect = 0; iDuctConnect < arDuctors.Count; iDuctConnect++)
            {
                
                if (arDuctors[iDuctConnect] >= 0)
                {
                    AddLogList(String.Format("ductor {0} {1}", (iDuctConnect + 1), arDuctors[iDuctConnect]));
                    MouseAction_Ductor("Unit19");//csatlakozo
                    SetDuctorTo0(iDuctConnect, buttons4Press);
                    // Takes the 1-based unit number, so index 0 asks about unit 1.
                    if (Config.DoubleResetDuctorForUnit(iDuctConnect + 1))
                    {
                        SetDuctorTo0(iDuctConnect, buttons4Press);
                    }
                    if ((arDuctors[iDuctConnect] - iMinDuctorVal) > 0)
                    {
                        string sTo = String.Format("{0}", arDuctors[iDuctConnect] - iMinDuctorVal);
                        for (int i = 0; i < sTo.Length; i++)
                        {
                            MouseAction_Ductor(String.Format("Unit2{0}", sTo[i]));
                        }
                        if (Config.DuctorMousePressDelay > 0) Thread.Sleep(Config.DuctorMousePressDelay / 2);//vagyis az ido feleden nem nyomunk egergombot
                        MouseAction_Ductor(String.Format("Unit{0}", 51 + iDuctConnect),true);
                        if (Config.DuctorMousePressDelay > 0) Thread.Sleep(Config.DuctorMousePressDelay / 2);
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup and move as TestButton, with the ductor pause set on every call. That pause
        /// stays in force for normal frames until Unit0 or Unit13 restores it. A press with the
        /// delay is sent only when sendMousePress is true and DuctorMousePressDelay is positive;
        /// otherwise a plain click is sent.
        /// </summary>
        private void MouseAction_Ductor(string unitpress, bool sendMousePress = false)
        {
            m_iSleepActive = Config.DuctorSetupTimeout;
            List<Models.Command> arCommands = this.arCommands; // the list as it is now; LoadFiles may replace it
            int iFound = arCommands.FindIndex(x => x.id.ToUpper() == unitpress.ToUpper());
                string item = String.Format("{0}", iFound);
            AddLogList(item);
                if (iFound >= 0)
                {
                    int iX = arCommands[iFound].IPpoints.X;
                    int iY = arCommands[iFound].IPpoints.Y;
                    if (arCommands[iFound].relative)
                    {
                        if (iLastMouseMoveIndex >= 0)
                        {
                            iX -= arCommands[iLastMouseMoveIndex].IPpoints.X;
                            iY -= arCommands[iLastMouseMoveIndex].IPpoints.Y;
                            SendMousePos(iX, iY, true);
                        }
                    }
                    else
                    {
                        SendMousePos(iX, iY, false);
                    }

                    item = String.Format("{0} - {1,-20} - {2,3} x {3,-3}- {4,3} x {5,-3}", DateTime.Now.ToString("HH:mm:ss.ffffff"), udtInfo.GetInfo(arCommands[iFound].id), arCommands[iFound].IPpoints.X, arCommands[iFound].IPpoints.Y, iX, iY);
                    AddLogList(item);
                    if (m_iSleepActive > 0) Thread.Sleep(m_iSleepActive);
                    int delay = Config.DuctorMousePressDelay;
                    if (delay > 0 & sendMousePress)  //press
                    {
                        SendMousePress(delay);
                    }
                    else  //click
                    {
                        SendMouseAction(true);
                    }
                    if (m_iSleepActive > 0) Thread.Sleep(m_iSleepActive);
                    iLastMouseMoveIndex = iFound;
                }
        }

        /// <summary>
        /// Builds "code," for each UTF-16 character in the name of the first file in the folder,
        /// and returns after that file; "ab.t" gives "97,98,46,116,". An empty folder gives "".
        /// </summary>
        string JustForTestReadChineseCharacters(string _readFilePath)
        {
            string result = "";

            string[] _files=Directory.GetFiles(_readFilePath);
            var num = 0;

            for (int i = 0; i < _files.Count(); i++)
            {
                string fileName=Path.GetFileName(_files[i]);

                for (int j = 0; j < fileName.Length; j++)
                {
                    num = fileName[j];
                    result += String.Format("{0},",num);
                }

                return result;
            }

            return result;
        }


        /// <summary>
        /// The text box is hidden by the designer, so this runs only once it has been made visible.
        /// The trailing comma leaves a last empty piece, so "97,98," sends "97w", "98w" and then
        /// "w", 20 ms apart, on the UI thread.
        /// </summary>
        private void txtFileName_Click(object sender, EventArgs e)
        {
            string[] arrIndex = JustForTestReadChineseCharacters(Path.Combine(Config.CurrentDirectory, "ReadName")).Split(new char[] { ',' });

            if (sClient != null)
            {

                for (int i = 0; i < arrIndex.Count(); i++)
                {
                    sClient.SendTo(Encoding.UTF8.GetBytes(arrIndex[i]+"w"), sending_end_point);
                    Thread.Sleep(20);

                }

            }

        }

        /// <summary>
        /// Reads from a copy of config.cfg, config.sil, which is deleted afterwards. A failed
        /// TryParse still sets iMinDuctorVal to 0, and an exception is logged with "readizpcfg" and
        /// leaves the earlier value in place.
        /// </summary>
        private void ReadFile_IZPSettings()
        {
            try
            {
                string izpConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/DI/InkzonePerfect/config.cfg";
                string izpTempConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/DI/InkzonePerfect/config.sil";
                if(Config.Version == IZPVersion.InkzonePerfect8)
                {
                    izpConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/DI/InkzonePerfect8/config.cfg";
                    izpTempConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/DI/InkzonePerfect8/config.sil";
                }

                File.Copy(izpConfigFile, izpTempConfigFile, true);
                Thread.Sleep(100);

                string szpFileContent = File.ReadAllText(izpTempConfigFile);
                if (szpFileContent != "")
                {
                    Int32.TryParse(GetStringFromFile(szpFileContent, "PRESSCENTER_MINIMUM_DUCTOR_VALUE"), out iMinDuctorVal);
                }
                File.Delete(izpTempConfigFile);
            }
            catch (Exception ex)
            {
                AddLogList(String.Format("readizpcfg {0}", ex.ToString()));
            }

        }
        
        /// <summary>
        /// Runs only for version 8. The first Minimum_Ductor_Value element replaces iMinDuctorVal
        /// when it is 0 or more, and text that fails to parse counts as 0. The copy and LoadXml run
        /// outside the try, so their failures reach thread_SetDuctor.
        /// </summary>
        public void ReadPressConnectionFile()
        {
            if (Config.Version != IZPVersion.InkzonePerfect8)
                return;

            string izpConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/DI/InkzonePerfect8/pressconnection.xml";
            string izpTempConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/DI/InkzonePerfect8/pressconnection.sil";

            if (!File.Exists(izpConfigFile))
            {
                LogFiles.SaveLogFile("PressConnection do not exist!", 3);
                return;
            }

            File.Copy(izpConfigFile, izpTempConfigFile, true);

            string tempConfigFileContent = File.ReadAllText(izpTempConfigFile);
            XmlDocument pressConnectionDoc = new XmlDocument();
            pressConnectionDoc.XmlResolver = null;
            pressConnectionDoc.LoadXml(tempConfigFileContent);
            try
            {
                XmlNodeList minimumDuctorValueNode = pressConnectionDoc.GetElementsByTagName("Minimum_Ductor_Value");
                if (minimumDuctorValueNode != null && minimumDuctorValueNode.Count > 0)
                {
                    int iMinValue;
                    Int32.TryParse(minimumDuctorValueNode[0].InnerText, out iMinValue);
                    if (iMinValue >= 0)
                    {
                        iMinDuctorVal = iMinValue;
                    }
                }
                
            }
            catch (Exception ex)
            {
                LogFiles.SaveLogFile("pressconnection: " + ex.Message, 3);
            }

        }

        private void tSPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Serial reading stops while the dialog is open; bytes wait in the port buffer until
            // reading resumes.
            RunComThread = false;

            // The dialog gets its own copy of the list, so a reload by LoadFiles does not change
            // it while it is open.
            List<Models.Command> copy = new List<Models.Command>(this.arCommands);

            bool found = false;
            foreach (Form fo in Application.OpenForms)
            {
                if (fo.Name == "FrmScreenPoints")
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // ShowDialog blocks until the dialog closes, and only then is reading turned back
                // on; no new dialog opens while one named FrmScreenPoints is already open.
                new Forms.FrmScreenPoints(copy, this.SendTestPoint).ShowDialog();
            }
            RunComThread = true;

        }

        /// <summary>
        /// Callback for the points dialog: 0 sends a screen size, 1 moves to an absolute point
        /// using the configured move type and clicks, and 100 asks before rebooting. Any other code
        /// is ignored.
        /// </summary>
        private void SendTestPoint(int _type,int x,int y)
        {
            switch(_type)
            {
                case 0:
                    SendScreenResolution(x, y);
                    break;
                case 1:
                    SendMousePos(x, y, false);
                    SendMouseAction(true);
                    break;
                case 100:
                    SendReboot();
                    break;
            }
        }

        /// <summary>
        /// Guards runComThread with oLockComThread, since the serial thread reads it while the UI
        /// thread writes it.
        /// </summary>
        private bool RunComThread
        {
            get
            {
                bool result;
                lock (oLockComThread)
                {
                    result = runComThread;
                }
                return result;
            }
            set
            {
                lock (oLockComThread)
                {
                    runComThread = value;
                }
            }
        }
    }
}
