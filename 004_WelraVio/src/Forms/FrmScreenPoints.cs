using WelraVio.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace WelraVio.Forms
{
    /// <summary>
    /// Edits the touch screen points. Points go to the device through Form1's SendTestPoint
    /// (type, x, y), and Save writes them into the points file, which Form1 then reloads.
    /// </summary>
    public partial class FrmScreenPoints : Form
    {
        private Action<int, int, int> m_sendTestPoint;

        public FrmScreenPoints(List<Command> _commands, Action<int, int, int> _sendTestPoint)
        {
            InitializeComponent();
            m_sendTestPoint = _sendTestPoint;
            screenPointsCtrl1.items = _commands;
            screenPointsCtrl1.DisplayItems();
            screenPointsCtrl1.SendPosition += new EventHandler<System.Drawing.Point>(screenPointsCtrl1_SendPosition);
        }

        void screenPointsCtrl1_SendPosition(object sender, System.Drawing.Point e)
        {
            // Type 1 moves to the point and clicks.
            m_sendTestPoint(1, e.X, e.Y);
        }

        private void btnResolution_Click(object sender, EventArgs e)
        {
            m_sendTestPoint(0, Config.ScreenX, Config.ScreenY);
        }

        private void btnReboot_Click(object sender, EventArgs e)
        {
            m_sendTestPoint(100, 0, 0);
        }

        private void btnTransferAll_Click(object sender, EventArgs e)
        {
            screenPointsCtrl1.TransferAllValues();
        }

        /// <summary>
        /// Each command replaces the first line holding "id=", the line LoadFile reads it from;
        /// other lines stay. A command with no line is added at the end.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            List<string> lines = File.Exists(Config.LastTSPointsFile) ? new List<string>(File.ReadAllLines(Config.LastTSPointsFile)) : new List<string>();
            foreach (Command c in screenPointsCtrl1.GetAllCommands())
            {
                string line = string.Format("{0}={1};{2}", c.id, c.IPpoints.X, c.IPpoints.Y);
                if (c.relative)
                    line += ";R";
                else if (c.timeout != 0)
                    line += string.Format(";;{0}", c.timeout);

                int pos = lines.FindIndex(x => x.Contains(c.id + "="));
                if (pos >= 0)
                    lines[pos] = line;
                else
                    lines.Add(line);
            }
            File.WriteAllLines(Config.LastTSPointsFile, lines);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
