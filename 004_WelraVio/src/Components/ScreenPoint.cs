/*
 * Each row keeps two points for its command: the one typed into numX/numY, and the command's
 * IPpoints, which btnFinal shows. Transfer copies the first point into the second. A click on the
 * row or on any control inside it selects the row. The Go and final buttons also select it, then
 * raise ButtonInputClick or ButtonFinalClick.
 */
using WelraVio.Models;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelraVio.Components
{
    /// <summary>
    /// One row of ScreenPointsCtrl: the command's name, its editable calibration point, the
    /// Transfer button and the DorleVo point that is sent and saved.
    /// </summary>
    public partial class ScreenPoint : UserControl
    {
        public Command command;
        public event EventHandler ButtonInputClick;
        public event EventHandler ButtonFinalClick;
        private bool m_bSelected;

        public ScreenPoint(Command _command)
        {
            InitializeComponent();
            command = _command;
            // Falls back to the id when the description is null or empty.
            lblName.Text = string.IsNullOrEmpty(command.description) ? command.id : command.description;
            // NumericUpDown.Value throws when the value falls outside the range set in
            // InitializeComponent, so a point coordinate must lie within -32768..32767.
            numX.Value = command.IPpoints.X;
            numY.Value = command.IPpoints.Y;
            ShowFinal();
            // A click anywhere on the row, its buttons included, selects it and raises Click.
            AddRowClick(this);
        }

        private void AddRowClick(Control _parent)
        {
            // Recurses into every descendant. The buttons' own Click handlers were attached in
            // InitializeComponent, so they run before Row_Click.
            foreach (Control c in _parent.Controls)
            {
                c.Click += new EventHandler(Row_Click);
                AddRowClick(c);
            }
        }

        public Point ItemPosInput
        {
            // Built fresh from the two spin boxes on every read. It differs from ItemPosFinal
            // until Transfer runs.
            get { return new Point((int)numX.Value, (int)numY.Value); }
        }

        public Point ItemPosFinal
        {
            get { return command.IPpoints; }
        }

        public bool Selected
        {
            get { return m_bSelected; }
            set
            {
                m_bSelected = value;
                // Highlight marks the selected row. Selecting one row does not clear the others
                // here.
                BackColor = value ? SystemColors.Highlight : SystemColors.Window;
            }
        }

        /// <summary>
        /// Copies the calibration point into the command, so it is what is sent and saved.
        /// </summary>
        public void Transfer(bool _select)
        {
            // Overwrites the command's point, so the command itself now carries the typed value.
            // ShowFinal then refreshes the button text, for example "111, 222".
            command.IPpoints = ItemPosInput;
            ShowFinal();
            if (_select)
                Selected = true;
        }

        private void ShowFinal()
        {
            btnFinal.Text = string.Format("{0}, {1}", command.IPpoints.X, command.IPpoints.Y);
        }

        public void Perform_ButtonInputClick()
        {
            // Selects first, so handlers of the event find this row already selected.
            Selected = true;
            if (ButtonInputClick != null)
                ButtonInputClick(this, EventArgs.Empty);
        }

        public void Perform_ButtonFinalClick()
        {
            Selected = true;
            if (ButtonFinalClick != null)
                ButtonFinalClick(this, EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            // Sets the selection before base.OnClick raises Click to subscribers.
            Selected = true;
            base.OnClick(e);
        }

        private void Row_Click(object sender, EventArgs e)
        {
            // Routes child clicks through OnClick, so they select the row and raise the row's
            // Click.
            OnClick(e);
        }

        private void btnInput_Click(object sender, EventArgs e)
        {
            Perform_ButtonInputClick();
        }

        private void btnTransfer_Click(object sender, EventArgs e)
        {
            Transfer(true);
        }

        private void btnFinal_Click(object sender, EventArgs e)
        {
            Perform_ButtonFinalClick();
        }
    }
}
