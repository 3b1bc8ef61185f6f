using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WelraVio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The entry point of Tests.exe. WelraVioTests copies it beside WelraVio.exe into a folder of
    /// its own and starts "mono Tests.exe SCENARIO" there: the scenario (a method of
    /// WelraVioScenarios) writes the program's files, starts WelraVio's Program.Main in this
    /// process, so the program's folder is this one, and plays its job against the running
    /// program. Message boxes are answered with their first button, and file dialogs pick
    /// FileToPick. Exit code 0 means the scenario passed.
    /// </summary>
    static class WelraVioHost
    {
        public static readonly UdpClient Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        public static readonly List<string> Messages = new List<string>();
        public static string FileToPick;

        static void Main(string[] args)
        {
            try
            {
                typeof(WelraVioScenarios).GetMethod(args[0]).Invoke(null, null);
                Console.WriteLine("PASSED");
            }
            catch (TargetInvocationException ex)
            {
                Console.WriteLine(ex.InnerException);
            }
            Console.Out.Flush();
            // The program's polling threads never end.
            Environment.Exit(0);
        }

        public static int Port
        {
            get { return ((IPEndPoint)Udp.Client.LocalEndPoint).Port; }
        }

        /// <summary>
        /// Starts the program as its Program.Main does and waits until Form1_Load has finished.
        /// </summary>
        public static Form1 Start()
        {
            MethodInfo main = typeof(Form1).Assembly.GetType("WelraVio.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            Thread ui = new Thread(() => main.Invoke(null, null)) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            new Thread(AnswerDialogs) { IsBackground = true }.Start();

            Form1 form = null;
            WaitFor(() => (form = OpenForm<Form1>("Form1")) != null && Field(form, "tmain") != null);
            return form;
        }

        static void AnswerDialogs()
        {
            List<Form> answered = new List<Form>();
            while (true)
            {
                Thread.Sleep(50);
                foreach (Form dialog in OpenForms())
                {
                    if (answered.Contains(dialog) || !dialog.IsHandleCreated || !dialog.Visible)
                        continue;
                    if (dialog.GetType().Name == "MessageBoxForm")
                    {
                        answered.Add(dialog);
                        lock (Messages)
                            Messages.Add((string)Field(dialog, "msgbox_text"));
                        dialog.BeginInvoke(new MethodInvoker(() => Controls(dialog).OfType<Button>().First().PerformClick()));
                    }
                    else if (dialog.GetType().Name == "DialogForm" && FileToPick != null)
                    {
                        answered.Add(dialog);
                        dialog.BeginInvoke(new MethodInvoker(() =>
                        {
                            Controls(dialog).OfType<ComboBox>().First(x => x.DropDownStyle == ComboBoxStyle.DropDown).Text = FileToPick;
                            Controls(dialog).OfType<Button>().First(x => x.Text == "Open" || x.Text == "Save").PerformClick();
                        }));
                    }
                }
            }
        }

        static Form[] OpenForms()
        {
            try
            {
                return Application.OpenForms.Cast<Form>().ToArray();
            }
            catch (InvalidOperationException)
            {
                return new Form[0];
            }
        }

        public static T OpenForm<T>(string name) where T : Form
        {
            return OpenForms().OfType<T>().FirstOrDefault(x => x.Name == name && x.IsHandleCreated);
        }

        public static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in Controls(c))
                    yield return child;
            }
        }

        /// <summary>
        /// Lists that the program's threads change may throw while they are read.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!Try(condition))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Waited 20 s in vain");
                Thread.Sleep(50);
            }
        }

        static bool Try(Func<bool> condition)
        {
            try
            {
                return condition();
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// The next datagrams the program sends, in order.
        /// </summary>
        public static string[] Receive(int count)
        {
            Udp.Client.ReceiveTimeout = 20000;
            IPEndPoint from = null;
            string[] result = new string[count];
            for (int i = 0; i < count; i++)
                result[i] = Encoding.UTF8.GetString(Udp.Receive(ref from));
            return result;
        }

        /// <summary>
        /// Fails when a datagram arrives within the next second.
        /// </summary>
        public static void ReceiveNothing()
        {
            Udp.Client.ReceiveTimeout = 1000;
            IPEndPoint from = null;
            try
            {
                Assert.Fail("Unexpected datagram " + Encoding.UTF8.GetString(Udp.Receive(ref from)));
            }
            catch (SocketException)
            {
            }
        }

        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        /// <summary>
        /// Runs an action on the control's UI thread and waits for it.
        /// </summary>
        public static void Ui(Control control, Action action)
        {
            control.Invoke(new MethodInvoker(action));
        }

        /// <summary>
        /// Hands bytes to the program's serial receive path, as the port's DataReceived would.
        /// </summary>
        public static void SerialReceive(Form1 form, string hex)
        {
            byte[] bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
            Call(form, "FillAnalizeBuffer", bytes);
        }
    }
}
