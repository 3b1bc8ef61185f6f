/*
 * Shows one ScreenPoint row per Command in items and lets the user select rows and press their
 * buttons. Commands arrive through the public items list, either set from outside or replaced by
 * LoadFile after an .ini file is chosen by double-clicking the path label, and DisplayItems must
 * then run to rebuild the rows. Row clicks update SelectedItem and raise SelectItemChanged, and
 * row button clicks raise SendPosition with that row's point. GetAllCommands reads the commands
 * back from the rows, and ControlCount, set by DisplayItems, bounds the stepping done by the
 * header labels.
 */
using WelraVio.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WelraVio.Components
{
    public partial class ScreenPointsCtrl : UserControl
    {
        public event EventHandler<ScreenPoint> SelectItemChanged;
        public event EventHandler<Point> SendPosition;
        /// <summary>
        /// Changing this list shows nothing until DisplayItems runs again.
        /// </summary>
        public List<Command> items = new List<Command>();
        /// <summary>
        /// Counts the rows added by the last DisplayItems, hidden rows included, and SelectNextItem
        /// wraps around at this count.
        /// </summary>
        private int ControlCount;


        public ScreenPointsCtrl()
        {
            InitializeComponent();
            InitControls();
        }

        private void InitControls()
        {
            // Only shows the stored path; the file is not loaded until one is picked again.
            lblPath.Text = Config.LastTSPointsFile;
        }

        public ScreenPoint SelectedItem { get; set; }
        /// <summary>
        /// SelectedItem is not cleared by DisplayItems, so after a rebuild the old row is no longer
        /// in the panel, IndexOf gives -1 and stepping restarts at the first row.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (SelectedItem == null)
                    return -1;
                return flowPanelItems.Controls.IndexOf(SelectedItem);
            }
        }
        public void DisplayItems()
        {
            // The old rows are disposed, which also takes them out of the panel.
            foreach (Control ctrl in flowPanelItems.Controls.Cast<Control>().ToList())
                ctrl.Dispose();
            flowPanelItems.Controls.Clear();
            ControlCount = 0;
            // Ids in arNoRow get no row, so GetAllCommands never returns them; the arHiddenRow id
            // gets an invisible row, so its command is still returned and can be reached by
            // stepping.
            string[] arNoRow = { "Unit14", "Unit15" };
            string[] arHiddenRow = { "Unit16" };

            foreach (Command c in items)
            {
                bool hasRow = Array.IndexOf(arNoRow, c.id) < 0;
                if (hasRow)
                {
                    bool visible = Array.IndexOf(arHiddenRow, c.id) < 0;
                    ScreenPoint sp1 = CreateScreenPointElement(c, visible);
                    sp1.Dock = DockStyle.None;
                    // The 17-pixel margin matches the header narrowing below and the resize
                    // handler, so rows and header line up when the vertical scrollbar shows.
                    sp1.Width = flowPanelItems.Width - 17;
                    flowPanelItems.Controls.Add(sp1);
                    ControlCount++;
                }
            }
            flowPanelItems.Invalidate();
            // The scroll range is reset and the list is scrolled back to the top after each
            // rebuild.
            flowPanelItems.VerticalScroll.Maximum = 100;
            flowPanelItems.VerticalScroll.LargeChange = 10;
            flowPanelItems.VerticalScroll.SmallChange = 5;
            flowPanelItems.VerticalScroll.Value = 0;

            if (flowPanelItems.VerticalScroll.Visible)
            {
                tableLayoutPanelHead.Width = flowPanelItems.Width - 17;
            }
        }
        /// <summary>
        /// Commands come back in panel order; an exception is swallowed and leaves the list as far
        /// as it got.
        /// </summary>
        public List<Command> GetAllCommands()
        {
            List<Command> l = new List<Command>();
            try
            {
                foreach (var ctrl in flowPanelItems.Controls)
                {
                    if (ctrl.GetType() == typeof(ScreenPoint))
                    {
                        l.Add(((ScreenPoint)ctrl).command);
                    }
                }
            }
            catch { }
            try
            {
                // Entries are read as source and target pairs, so the list must have an even
                // length: Unit13's point is written into the Unit16 command, which changes the
                // Command object that row holds.
                string[] arCopyPoints = { "Unit13", "Unit16" };
                for (int i = 0; i < arCopyPoints.Length; i = i + 2)
                {
                    int iSource = l.FindIndex(x => x.id == arCopyPoints[i]);
                    int iTarget = l.FindIndex(x => x.id == arCopyPoints[i + 1]);
                    if (iSource >= 0 && iTarget >= 0)
                        l[iTarget].IPpoints = l[iSource].IPpoints;
                }
            }
            catch { }
            return l;
        }
        public void TransferAllValues()
        {
            foreach (Control ctrl in flowPanelItems.Controls)
            {
                if (ctrl.GetType() == typeof(ScreenPoint))
                {
                    ((ScreenPoint)ctrl).Transfer(false);
                }
            }
        }

        /// <summary>
        /// Only the previous row is deselected here; the event then carries the clicked row.
        /// </summary>
        void screenPoint_Click(object sender, EventArgs e)
        {
            ScreenPoint sp = (ScreenPoint)sender;
            if (SelectedItem != null && SelectedItem != sp)
            {
                SelectedItem.Selected = false;
            }
            SelectedItem = sp;

            if (SelectItemChanged != null)
            {
                SelectItemChanged(this, SelectedItem);
            }


        }

        /// <summary>
        /// Every row's click and both button events are wired to this control, so all rows report
        /// through the same two events.
        /// </summary>
        private ScreenPoint CreateScreenPointElement(Command c, bool _visible)
        {
            ScreenPoint sp1 = new ScreenPoint(c) { Visible = _visible };
            sp1.Click += new EventHandler(screenPoint_Click);
            sp1.ButtonInputClick += new EventHandler(screenPoint_ButtonInputClick);
            sp1.ButtonFinalClick += new EventHandler(screenPoint_ButtonFinalClick);

            return sp1;
        }

        void screenPoint_ButtonInputClick(object sender, EventArgs e)
        {
            if (SendPosition != null)
            {
                SendPosition(this, ((ScreenPoint)sender).ItemPosInput);
            }
        }
        void screenPoint_ButtonFinalClick(object sender, EventArgs e)
        {
            if (SendPosition != null)
            {
                SendPosition(this, ((ScreenPoint)sender).ItemPosFinal);
            }
        }

        private void panelItems_Scroll(object sender, ScrollEventArgs e)
        {

        }

        private void lblPath_DoubleClick(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "(points) *.ini|*.ini";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                lblPath.Text = ofd.FileName;
                LoadFile(ofd.FileName);
                DisplayItems();
            }
            ofd.Dispose();
        }

        /// <summary>
        /// Each command is matched to a line of the form id=x;y with optional further fields. The
        /// third field R, in any case, sets relative only when there are exactly three fields. A
        /// fourth field is read as the timeout, and relative is then false. Example: Unit3=120;45;R
        /// gives point (120,45), relative true and timeout 0; Unit3=120;45;R;500 gives the same
        /// point, relative false and timeout 500.
        /// </summary>
        void LoadFile(string _path)
        {
            List<string> l = new List<string>(File.ReadAllLines(_path));
            List<Command> cmds = new List<Command>();
            foreach (Command cmd in items)
            {
                var c = new Command(cmd);
                // The first line that contains the id followed by '=' anywhere is used, not only a
                // line that starts with it.
                var pos = l.FindIndex(x => x.Contains(cmd.id + "="));
                if (pos >= 0)
                {
                    string[] arIPpos = l[pos].Split('=');
                    if (arIPpos.Count() >= 2)
                    {
                        string[] arconv = arIPpos[1].Split(';');
                        if (arconv.Count() >= 2)
                        {
                            Point p = new Point();
                            int iVal;
                            // A number that does not parse becomes 0.
                            int.TryParse(arconv[0], out iVal);
                            p.X = iVal;
                            int.TryParse(arconv[1], out iVal);
                            p.Y = iVal;
                            c.IPpoints = p;
                            if (arconv.Count() == 3 && arconv[2].ToUpper().CompareTo("R") == 0)
                                c.relative = true;
                            else
                                c.relative = false;

                            if (arconv.Count() == 4)
                            {
                                int.TryParse(arconv[3], out iVal);
                                c.timeout = iVal;
                            }
                            else
                                c.timeout = 0;

                            // Commands with no matching line, or with fewer than two fields after
                            // '=', are left out of the new list.
                            cmds.Add(c);
                        }

                    }
                }
            }
            // The new list holds only the commands found in the file.
            items = cmds;
        }

        private void flowPanelItems_Resize(object sender, EventArgs e)
        {
            foreach (var ctrl in flowPanelItems.Controls)
            {
                if (ctrl.GetType() == typeof(ScreenPoint))
                {
                    ((Control)ctrl).Width = flowPanelItems.Width - 17;
                }
            }
        }

        private void lblInput_Click(object sender, EventArgs e)
        {
            // With no rows there is nothing to select or press.
            if (ControlCount == 0)
                return;
            // Clicking the header moves to the next row and presses its input button.
            SelectNextItem();
            SelectedItem.Perform_ButtonInputClick();
        }

        private void lblFinal_Click(object sender, EventArgs e)
        {
            if (ControlCount == 0)
                return;
            SelectNextItem();
            SelectedItem.Perform_ButtonFinalClick();
        }

        /// <summary>
        /// Example with ControlCount 5: no selection or index 4 gives index 0 and scrolls to the
        /// top, and index 2 gives 3.
        /// </summary>
        private void SelectNextItem()
        {

            int index = SelectedIndex;
            if (index < 0 || index >= ControlCount - 1)
            {
                index = 0;
                flowPanelItems.VerticalScroll.Value = 0;
            }
            else
                index++;


            if (SelectedItem != null)
                SelectedItem.Selected = false;

            // The cast relies on the panel holding only ScreenPoint rows, which DisplayItems
            // ensures.
            SelectedItem = (ScreenPoint)flowPanelItems.Controls[index];


        }
    }
}
