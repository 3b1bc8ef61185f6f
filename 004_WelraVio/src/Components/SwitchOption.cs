/*
 * A two-label toggle whose OptionSelected is 0 or 1. Clicking a label raises OptionChanged only
 * when the choice actually changes, then restyles both labels so that the chosen one uses
 * Selected_Forecolor and a bold Selected_Font. A font change on the control overrides both label
 * fonts until the next click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelraVio.Components
{
    public partial class SwitchOption : UserControl
    {
        /// <summary>
        /// Setting this from outside does not restyle the labels, because the styling is done only
        /// in SelectOption.
        /// </summary>
        public int OptionSelected { get; set; }
        public string Option1_text { get { return option1.Text; } set { option1.Text = value; } }
        public string Option2_text { get { return option2.Text; } set { option2.Text = value; } }
        public Color Selected_Forecolor { get; set; } = Color.FromArgb(141, 198, 62);
        public Color Unselected_Forecolor { get; set; } = Color.Gray;
        public Font Selected_Font { get; set; } = new Font("Verdana", 10);
        public Font Unselected_Font { get; set; } = new Font("Verdana", 8);
        public event EventHandler OptionChanged;

        /// <summary>
        /// The first option is selected at start, and no event is raised.
        /// </summary>
        public SwitchOption()
        {
            InitializeComponent();
            SelectOption(0);
        }

        /// <summary>
        /// Any value other than 0 selects the second option; for example, 5 stores 1.
        /// </summary>
        private void SelectOption(int _option)
        {
            if (_option == 0)
            {
                OptionSelected = 0;
                option1.ForeColor = Selected_Forecolor;
                option1.Font = new Font(Selected_Font, FontStyle.Bold);

                option2.ForeColor = Unselected_Forecolor;
                option2.Font = new Font(Unselected_Font, FontStyle.Regular);
            }
            else
            {
                OptionSelected = 1;
                option2.ForeColor = Selected_Forecolor;
                option2.Font = new Font(Selected_Font, FontStyle.Bold);

                option1.ForeColor = Unselected_Forecolor;
                option1.Font = new Font(Unselected_Font, FontStyle.Regular);

            }
        }

        private void option1_Click(object sender, EventArgs e)
        {
            // The event fires before SelectOption, so handlers still read the previous
            // OptionSelected.
            if (OptionSelected == 1)
            {
                if (OptionChanged != null)
                    OptionChanged(this, e);
            }
            SelectOption(0);
        }

        private void option2_Click(object sender, EventArgs e)
        {
            if (OptionSelected == 0)
            {
                if (OptionChanged != null)
                    OptionChanged(this, e);
            }
            SelectOption(1);
        }

        /// <summary>
        /// Both labels take the control's Font, and the selected one is bold; the next click
        /// switches back to Selected_Font and Unselected_Font.
        /// </summary>
        private void SwitchOption_FontChanged(object sender, EventArgs e)
        {
            option1.Font = new Font(this.Font, (OptionSelected == 0 ? FontStyle.Bold : FontStyle.Regular));
            option2.Font = new Font(this.Font, (OptionSelected == 1 ? FontStyle.Bold : FontStyle.Regular));
        }
    }
}
