namespace WelraVio.Components
{
    partial class SwitchOption
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.option1 = new System.Windows.Forms.Label();
            this.sep = new System.Windows.Forms.Label();
            this.option2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // option1
            // 
            this.option1.AutoSize = true;
            this.option1.Dock = System.Windows.Forms.DockStyle.Left;
            this.option1.Location = new System.Drawing.Point(0, 0);
            this.option1.Name = "option1";
            this.option1.Size = new System.Drawing.Size(44, 13);
            this.option1.TabIndex = 0;
            this.option1.Text = "Option1";
            this.option1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.option1.Click += new System.EventHandler(this.option1_Click);
            // 
            // sep
            // 
            this.sep.AutoSize = true;
            this.sep.Dock = System.Windows.Forms.DockStyle.Left;
            this.sep.Location = new System.Drawing.Point(44, 0);
            this.sep.Name = "sep";
            this.sep.Size = new System.Drawing.Size(9, 13);
            this.sep.TabIndex = 1;
            this.sep.Text = "|";
            // 
            // option2
            // 
            this.option2.AutoSize = true;
            this.option2.Dock = System.Windows.Forms.DockStyle.Left;
            this.option2.Location = new System.Drawing.Point(53, 0);
            this.option2.Name = "option2";
            this.option2.Size = new System.Drawing.Size(44, 13);
            this.option2.TabIndex = 2;
            this.option2.Text = "Option2";
            this.option2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.option2.Click += new System.EventHandler(this.option2_Click);
            // 
            // SwitchOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.option2);
            this.Controls.Add(this.sep);
            this.Controls.Add(this.option1);
            this.Name = "SwitchOption";
            this.Size = new System.Drawing.Size(110, 28);
            this.FontChanged += new System.EventHandler(this.SwitchOption_FontChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label option1;
        private System.Windows.Forms.Label sep;
        private System.Windows.Forms.Label option2;
    }
}
