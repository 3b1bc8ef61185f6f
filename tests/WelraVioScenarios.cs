/*
 * Each scenario writes the ini files into the program's base folder and starts Form1 through
 * WelraVioHost.Start. It then feeds serial frames with SerialReceive, presses controls on the UI
 * thread with Ui, reaches private members through Field and Call, and checks the commands sent
 * with Receive or ReceiveNothing. Messages collects the program's message texts and is read under
 * its lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using WelraVio;
using WelraVio.Components;
using WelraVio.Models;
using Xunit;
using static Tests.WelraVioHost;

namespace Tests
{
    /// <summary>
    /// Jobs of the running program, each played by Tests.exe in its own folder (see WelraVioHost).
    /// Unit n has the serial code 0000AAnn and the screen point (10n, n+1).
    /// </summary>
    static class WelraVioScenarios
    {
        /// <summary>
        /// The program reads and writes all its ini files here.
        /// </summary>
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string TouchdataIP = Path.Combine(Dir, "TouchdataIP.ini");
        /// <summary>
        /// Sent after each move in a press sequence, except on a touch screen.
        /// </summary>
        const string Click = "----c";

        /// <summary>
        /// Two hex digits: Code(1) is "0000AA01" and Code(19) is "0000AA13".
        /// </summary>
        static string Code(int n) { return string.Format("0000AA{0:X2}", n); }
        // The console ends each frame with one more byte.
        static string Frame(int n) { return "555401" + Code(n) + "0D"; }
        /// <summary>
        /// Absolute move to the unit's point: Move(13) is "130x14a". Relative moves end in r,
        /// touch-screen moves in t, and resolution strings in s.
        /// </summary>
        static string Move(int n) { return string.Format("{0}x{1}a", n * 10, n + 1); }

        static void WriteIni(params string[] settings)
        {
            // Base settings: absolute moves, zero timeouts, and the host's port. Extra settings
            // follow, and a later line for the same key depends on how the program reads
            // duplicates.
            File.WriteAllLines(Path.Combine(Dir, "IZNetHeidiScreen.ini"), new[] { "[General]", "IPAddress=127.0.0.1", "Port=" + Port, "MouseMoveType=Absolute", "ActionTimeout=0", "MouseClickTimeout=0" }.Concat(settings));
        }

        static void WriteButtons(IEnumerable<int> units, bool withPoints = true)
        {
            // Touchdata.ini maps each unit to its code, and TouchdataIP.ini to "x;y". For example,
            // Unit2=20;3;R.
            File.WriteAllLines(Path.Combine(Dir, "Touchdata.ini"), units.Select(n => string.Format("Unit{0}={1}", n, Code(n))));
            // Unit2 is relative.
            if (withPoints)
                File.WriteAllLines(TouchdataIP, units.Select(n => string.Format("Unit{0}={1};{2}{3}", n, n * 10, n + 1, n == 2 ? ";R" : "")));
        }

        public static void Start()
        {
            // The resolution in these settings is the first thing sent, as "1920x1080s".
            WriteIni("ScreenResolutionX=1920", "ScreenResolutionY=1080", "ComPort_DorleVo=7", "Monitor1=1", "Monitor1Width=1920");
            WriteButtons(new[] { 1, 2 });
            File.WriteAllText(Path.Combine(Dir, "info.ini"), "Unit1=Button one");
            string logs = Path.Combine(Dir, "logs");
            Directory.CreateDirectory(logs);
            string today = Path.Combine(logs, DateTime.Now.ToString("yyyyMMdd") + "_log.html");
            // Logs from today, 20 days ago and 5 days ago, all holding "earlier run".
            string old = Path.Combine(logs, DateTime.Now.AddDays(-20).ToString("yyyyMMdd") + "_log.html");
            string recent = Path.Combine(logs, DateTime.Now.AddDays(-5).ToString("yyyyMMdd") + "_log.html");
            foreach (string log in new[] { today, old, recent })
                File.WriteAllText(log, "earlier run");

            Form1 form = WelraVioHost.Start();

            Assert.Equal(new[] { "1920x1080s" }, Receive(1));
            string ini = File.ReadAllText(Path.Combine(Dir, "IZNetHeidiScreen.ini"));
            // At start the ini is rewritten with CRLF lines, MouseMoveType upper-cased and the
            // DuctorSetupTimeout default of 180 added.
            Assert.Contains("MouseMoveType=ABSOLUTE\r\n", ini);
            Assert.Contains("ComPort_DorleVo=7\r\n", ini);
            Assert.Contains("DuctorSetupTimeout=180\r\n", ini);
            Assert.Contains("Monitor1=1\r\nMonitor1Width=1920\r\n", ini);

            Assert.Contains(Path.Combine(Dir, "IZNetHeidiScreen.ini"), File.ReadAllText(today));
            // The earlier log from today was kept under a name with six more characters. The new
            // log names the ini it loaded.
            Assert.Equal("earlier run", File.ReadAllText(Directory.GetFiles(logs, DateTime.Now.ToString("yyyyMMdd") + "_??????_log.html").Single()));
            // The 20-day-old log is deleted and the 5-day-old one kept.
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(recent));

            Assert.Equal(new[] { "Unit1", "Unit2" }, form.arCommands.Select(x => x.id));
            Assert.Equal("Button one", form.arCommands[0].description);
            // From the ;R in TouchdataIP.ini.
            Assert.True(form.arCommands[1].relative);

            SerialPort port = (SerialPort)Field(form, "udtCom_IZNetHeidi");
            // The port comes from ComPort_DorleVo=7, at 9600 baud, 8 data bits, no parity, one
            // stop bit.
            Assert.Equal("COM7", port.PortName);
            Assert.Equal(9600, port.BaudRate);
            Assert.Equal(8, port.DataBits);
            Assert.Equal(Parity.None, port.Parity);
            Assert.Equal(StopBits.One, port.StopBits);
            lock (Messages)
                Assert.Equal(new[] { "Invalid Com Port 7!", "NetHeidi not connected!" }, Messages);
        }

        public static void ConsoleButtons()
        {
            WriteIni();
            WriteButtons(new[] { 1, 2 });
            File.WriteAllText(Path.Combine(Dir, "info.ini"), "Unit1=Button one");
            Form1 form = WelraVioHost.Start();
            Receive(1);

            // Frame(1) gives Unit1's absolute move "10x2a" and a click.
            SerialReceive(form, Frame(1));
            Assert.Equal(new[] { Move(1), Click }, Receive(2));
            // Relative: the offset from the last button's point.
            SerialReceive(form, Frame(2));
            // Unit2's point (20,3) less Unit1's (10,2) is 10x1.
            Assert.Equal(new[] { "10x1r", Click }, Receive(2));
            // Two frames in one read; the first is of another type.
            SerialReceive(form, "555402" + Code(2) + "0D" + Frame(1));
            Assert.Equal(new[] { Move(1), Click }, Receive(2));
            ListBox events = (ListBox)Field(form, "lstEvent");
            // Three acted frames, two list entries each.
            WaitFor(() => events.Items.Count == 6);
            Assert.Contains("Button one", (string)events.Items[1]);
            Assert.Contains(Frame(1), (string)events.Items[1]);

            // An unknown code does nothing; a touch screen gets the move alone.
            SerialReceive(form, Frame(9));
            ReceiveNothing();
            // Changing the static Config while the program runs takes effect on the next frame.
            Config.MouseMoveType = Const.MMT_TOUCHSCREEN;
            SerialReceive(form, Frame(1));
            Assert.Equal(new[] { "10x2t" }, Receive(1));
            ReceiveNothing();
            // A frame split over two reads is acted on once its code is whole.
            SerialReceive(form, Frame(1).Substring(0, 10));
            SerialReceive(form, Frame(1).Substring(10));
            Assert.Equal(new[] { "10x2t" }, Receive(1));
        }

        public static void DuctorMode()
        {
            // The 10 typed for each ductor, and the 400 in each press, come from these settings.
            WriteIni("DuctorSetupTimeout=0", "DuctorValueGoto0=10", "DuctorMousePressDelay=400");
            WriteButtons(new[] { 0, 1, 13, 19 }.Concat(Enumerable.Range(20, 10)).Concat(new[] { 31, 32, 33, 51, 52, 53 }));
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string currentJob = Path.Combine(appData, "DI", "InkzonePerfect", "currentjob");
            Directory.CreateDirectory(currentJob);
            // Three inks over two sides; the expected list below has two ductors.
            File.WriteAllText(Path.Combine(currentJob, "currentjob.xml"),
                "<JDF xmlns:mr='urn:mr'><InkZoneProfile Side='Back'><Ink Separation='Black' mr:InkSweep='12'/></InkZoneProfile>" +
                "<InkZoneProfile Side='Front'><Ink Separation='Cyan' mr:InkSweep='45'/><Ink Separation='DummyColor' mr:InkSweep='30'/></InkZoneProfile></JDF>");
            string status = Path.Combine(appData, "DI", "InkZoneMove", "commands");
            Directory.CreateDirectory(status);
            status = Path.Combine(status, "statusWelraVio.xml");
            string settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DI", "InkzonePerfect");
            Directory.CreateDirectory(settings);
            // The minimum 5 subtracted from each sweep.
            File.WriteAllText(Path.Combine(settings, "config.cfg"), "PRESS=1$;PRESSCENTER_MINIMUM_DUCTOR_VALUE=5$;");
            Form1 form = WelraVioHost.Start();
            Receive(1);

            // On a thread of its own, as the port's, so the status can be read while it runs.
            new System.Threading.Thread(() => SerialReceive(form, Frame(19))).Start();
            // Each ductor: connect (Unit19), type 10 (Unit21, Unit20), reset Unit31+i with a click
            // and a press, type its sweep less the minimum 5, then press Unit51+i.
            List<string> expected = new List<string>();
            // Digits are typed as Unit20 plus the digit. For i=0, 40 is typed as Unit24 then
            // Unit20 (45 less 5). For i=2, 7 is typed as Unit27 (12 less 5).
            foreach (var ductor in new[] { new { i = 0, typed = new[] { 24, 20 } }, new { i = 2, typed = new[] { 27 } } })
            {
                foreach (int unit in new[] { 19, 21, 20, 31 + ductor.i })
                    expected.AddRange(new[] { Move(unit), Click });
                expected.AddRange(new[] { Move(31 + ductor.i), "400x0c" });
                foreach (int unit in ductor.typed)
                    expected.AddRange(new[] { Move(unit), Click });
                expected.AddRange(new[] { Move(51 + ductor.i), "400x0c" });
            }
            Assert.Equal(expected.Take(1), Receive(1));
            // The status file says start while the run is still going.
            Assert.Contains("Transfer=\"start\"", File.ReadAllText(status));
            Assert.Equal(expected.Skip(1), Receive(expected.Count - 1));
            // The status is rewritten to end once the run finishes.
            WaitFor(() => File.Exists(status) && File.ReadAllText(status).Contains("Transfer=\"end\""));

            // Other buttons wait until Unit0 or Unit13 ends ductor mode.
            SerialReceive(form, Frame(1));
            ReceiveNothing();
            SerialReceive(form, Frame(13));
            Assert.Equal(new[] { Move(13), Click }, Receive(2));
            SerialReceive(form, Frame(1));
            Assert.Equal(new[] { Move(1), Click }, Receive(2));
        }

        public static void TestButtonsAndReload()
        {
            WriteIni();
            // No TouchdataIP.ini, so a message names it and no commands load.
            WriteButtons(new[] { 1, 2 }, false);
            // A last name with no line of buttons after it leaves the tests before it shown.
            File.WriteAllText(Path.Combine(Dir, "Test.ini"), "[Demo]\n1, 2\n[Unfinished]\n");
            Form1 form = WelraVioHost.Start();
            Receive(1);
            lock (Messages)
                Assert.Contains("file do not exist: " + TouchdataIP, Messages);
            Assert.Empty(form.arCommands);

            FlowLayoutPanel panel = (FlowLayoutPanel)Field(form, "lstTestBtn");
            Button demo = null;
            // Test buttons appear in lstTestBtn, named after the Test.ini sections.
            WaitFor(() => (demo = panel.Controls.OfType<Button>().FirstOrDefault()) != null);
            Assert.Equal("Demo", demo.Text);

            WriteButtons(new[] { 1, 2 });
            // Rewriting the files is picked up without a restart.
            WaitFor(() => form.arCommands.Count == 2);
            Ui(form, () => demo.PerformClick());
            // Demo presses units 1 and 2 in order, the second relative to the first.
            Assert.Equal(new[] { Move(1), Click, "10x1r", Click }, Receive(4));
        }

        public static void EventListAndTray()
        {
            WriteIni();
            WriteButtons(new[] { 0, 1 });
            // Without a Test.ini its thread keeps invoking the form, which fails once Exit has
            // closed it, before the program kills itself.
            File.WriteAllText(Path.Combine(Dir, "Test.ini"), "");
            Form1 form = WelraVioHost.Start();
            Receive(1);
            SerialReceive(form, Frame(1));
            Receive(2);
            ListBox events = (ListBox)Field(form, "lstEvent");
            WaitFor(() => events.Items.Count == 2);

            // The host's file dialog returns this path.
            FileToPick = Path.Combine(Dir, "events.txt");
            Ui(form, () => ((Button)Field(form, "btnSave")).PerformClick());
            string[] saved = File.ReadAllText(FileToPick).Split('\n');
            // Two lines with no trailing newline: the frame and its click.
            Assert.Equal(2, saved.Length);
            Assert.Contains(Frame(1), saved[0]);
            Assert.EndsWith(" - click", saved[1]);

            // Clear also stops the analysis until Unit0 or Unit13.
            Ui(form, () => ((Button)Field(form, "btnClear")).PerformClick());
            Assert.Empty(events.Items);
            SerialReceive(form, Frame(1));
            ReceiveNothing();
            SerialReceive(form, Frame(0));
            Assert.Equal(new[] { Move(0), Click }, Receive(2));

            Ui(form, () => ((Button)Field(form, "btnHide")).PerformClick());
            Assert.False(form.Visible);
            Ui(form, () => ((ToolStripMenuItem)Field(form, "toolStripMenuView")).PerformClick());
            Assert.True(form.Visible);
            // Printed to standard output before quitting.
            Console.WriteLine("EXIT");
            Console.Out.Flush();
            form.BeginInvoke(new MethodInvoker(() => ((ToolStripMenuItem)Field(form, "toolStripMenuQuit")).PerformClick()));
            // The scenario waits here while Quit ends the program.
            System.Threading.Thread.Sleep(10000);
        }

        public static void ScreenPointsDialog()
        {
            WriteIni();
            // Unit14 gets no row. Unit16 gets a row that is not visible.
            WriteButtons(new[] { 1, 2, 13, 14, 16 });
            Form1 form = WelraVioHost.Start();
            Receive(1);
            form.BeginInvoke(new MethodInvoker(() => ((ToolStripMenuItem)Field(form, "tSPointsToolStripMenuItem")).PerformClick()));
            Form dialog = null;
            WaitFor(() => (dialog = OpenForm<Form>("FrmScreenPoints")) != null && dialog.Visible);
            ScreenPointsCtrl points = (ScreenPointsCtrl)Field(dialog, "screenPointsCtrl1");
            ScreenPoint[] rows = ((Control)Field(points, "flowPanelItems")).Controls.Cast<ScreenPoint>().ToArray();
            Assert.Equal(new[] { "Unit1", "Unit2", "Unit13", "Unit16" }, rows.Select(x => x.command.id));
            Assert.Equal(new[] { true, true, true, false }, rows.Select(x => x.Visible));
            // No info.ini description, so the id is shown.
            Assert.Equal("Unit2", ((Label)Field(rows[1], "lblName")).Text);
            Assert.Equal("20, 3", ((Button)Field(rows[1], "btnFinal")).Text);

            // A row's button, then the header labels, which walk on to the next rows.
            Ui(dialog, () => ((Button)Field(rows[0], "btnInput")).PerformClick());
            Assert.Equal(new[] { Move(1), Click }, Receive(2));
            Assert.Same(rows[0], points.SelectedItem);
            // The header label acts on the row after the selected one. Unit2's typed point is sent
            // absolute, as "20x3a".
            Ui(dialog, () => Call(points, "lblInput_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { "20x3a", Click }, Receive(2));
            Ui(dialog, () => Call(points, "lblFinal_Click", null, EventArgs.Empty));
            // The final-point label moves on to Unit13, sends its point and selects its row alone.
            Assert.Equal(new[] { Move(13), Click }, Receive(2));
            Assert.Same(rows[2], points.SelectedItem);
            Assert.Equal(new[] { false, false, true }, rows.Take(3).Select(x => x.Selected));

            Ui(dialog, () =>
            {
                ((NumericUpDown)Field(rows[0], "numX")).Value = 111;
                ((NumericUpDown)Field(rows[0], "numY")).Value = 222;
                ((Button)Field(rows[0], "btnTransfer")).PerformClick();
            });
            // Transfer copies the typed point into the command and selects the row.
            Assert.Equal(new Point(111, 222), rows[0].command.IPpoints);
            Assert.Equal("111, 222", ((Button)Field(rows[0], "btnFinal")).Text);
            Assert.Same(rows[0], points.SelectedItem);
            Ui(dialog, () =>
            {
                ((NumericUpDown)Field(rows[1], "numX")).Value = 333;
                ((NumericUpDown)Field(rows[1], "numY")).Value = 444;
                ((Button)Field(dialog, "btnTransferAll")).PerformClick();
            });
            // Transfer all also copies rows that were not selected.
            Assert.Equal(new Point(333, 444), rows[1].command.IPpoints);

            Ui(dialog, () => ((Button)Field(dialog, "btnResolution")).PerformClick());
            // This ini sets no resolution, and the dialog sends 1280x1024.
            Assert.Equal(new[] { "1280x1024s" }, Receive(1));
            Ui(dialog, () => ((Button)Field(dialog, "btnReboot")).PerformClick());
            Assert.Equal(new[] { "x" }, Receive(1));

            Command before = form.arCommands[0];
            Ui(dialog, () => ((Button)Field(dialog, "btnSave")).PerformClick());
            // Saving writes every row, keeps ";R" for Unit2 and leaves Unit14 at its old point.
            Assert.Equal(new[] { "Unit1=111;222", "Unit2=333;444;R", "Unit13=130;14", "Unit14=140;15", "Unit16=130;14" }, File.ReadAllLines(TouchdataIP));
            // After the save the form reloads new Command objects.
            WaitFor(() => form.arCommands.Count == 5 && form.arCommands[0] != before);
            Assert.Equal(new Point(111, 222), form.arCommands[0].IPpoints);

            string other = Path.Combine(Dir, "other.ini");
            File.WriteAllText(other, "Unit13=5;6\n");
            FileToPick = other;
            // Double-clicking the path loads another points file. Only listed commands with a line
            // in it get rows.
            Ui(dialog, () => Call(points, "lblPath_DoubleClick", null, EventArgs.Empty));
            rows = ((Control)Field(points, "flowPanelItems")).Controls.Cast<ScreenPoint>().ToArray();
            Assert.Equal("Unit13", rows.Single().command.id);
            Assert.Equal("5, 6", ((Button)Field(rows[0], "btnFinal")).Text);
            Assert.Equal(other, ((Label)Field(points, "lblPath")).Text);
            // A file with no line for the listed commands leaves no rows; the header labels then
            // do nothing.
            File.WriteAllText(other, "Unit99=5;6\n");
            Ui(dialog, () => Call(points, "lblPath_DoubleClick", null, EventArgs.Empty));
            Ui(dialog, () => Call(points, "lblInput_Click", null, EventArgs.Empty));
            ReceiveNothing();

            Ui(dialog, () => ((Button)Field(dialog, "btnClose")).PerformClick());
            // Close removes the dialog from the open forms.
            WaitFor(() => OpenForm<Form>("FrmScreenPoints") == null);
        }
    }
}
