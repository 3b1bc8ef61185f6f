namespace WelraVio.Components
{
    partial class ScreenPoint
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
            this.tableLayoutPanelRow = new System.Windows.Forms.TableLayoutPanel();
            this.lblName = new System.Windows.Forms.Label();
            this.panelInput = new System.Windows.Forms.FlowLayoutPanel();
            this.numX = new System.Windows.Forms.NumericUpDown();
            this.numY = new System.Windows.Forms.NumericUpDown();
            this.btnInput = new System.Windows.Forms.Button();
            this.btnTransfer = new System.Windows.Forms.Button();
            this.btnFinal = new System.Windows.Forms.Button();
            this.tableLayoutPanelRow.SuspendLayout();
            this.panelInput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelRow
            // 
            this.tableLayoutPanelRow.ColumnCount = 4;
            this.tableLayoutPanelRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28F));
            this.tableLayoutPanelRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36F));
            this.tableLayoutPanelRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tableLayoutPanelRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36F));
            this.tableLayoutPanelRow.Controls.Add(this.lblName, 0, 0);
            this.tableLayoutPanelRow.Controls.Add(this.panelInput, 1, 0);
            this.tableLayoutPanelRow.Controls.Add(this.btnTransfer, 2, 0);
            this.tableLayoutPanelRow.Controls.Add(this.btnFinal, 3, 0);
            this.tableLayoutPanelRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelRow.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelRow.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelRow.Name = "tableLayoutPanelRow";
            this.tableLayoutPanelRow.RowCount = 1;
            this.tableLayoutPanelRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelRow.Size = new System.Drawing.Size(583, 30);
            this.tableLayoutPanelRow.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblName.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.Name = "lblName";
            this.lblName.TabIndex = 0;
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelInput
            // 
            this.panelInput.Controls.Add(this.numX);
            this.panelInput.Controls.Add(this.numY);
            this.panelInput.Controls.Add(this.btnInput);
            this.panelInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelInput.Margin = new System.Windows.Forms.Padding(0);
            this.panelInput.Name = "panelInput";
            this.panelInput.TabIndex = 1;
            this.panelInput.WrapContents = false;
            // 
            // numX
            // 
            this.numX.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.numX.Minimum = new decimal(new int[] { 32768, 0, 0, -2147483648 });
            this.numX.Name = "numX";
            this.numX.Size = new System.Drawing.Size(60, 20);
            this.numX.TabIndex = 0;
            // 
            // numY
            // 
            this.numY.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.numY.Minimum = new decimal(new int[] { 32768, 0, 0, -2147483648 });
            this.numY.Name = "numY";
            this.numY.Size = new System.Drawing.Size(60, 20);
            this.numY.TabIndex = 1;
            // 
            // btnInput
            // 
            this.btnInput.Name = "btnInput";
            this.btnInput.Size = new System.Drawing.Size(40, 24);
            this.btnInput.TabIndex = 2;
            this.btnInput.Text = "Go";
            this.btnInput.UseVisualStyleBackColor = true;
            this.btnInput.Click += new System.EventHandler(this.btnInput_Click);
            // 
            // btnTransfer
            // 
            this.btnTransfer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnTransfer.Name = "btnTransfer";
            this.btnTransfer.TabIndex = 2;
            this.btnTransfer.Text = ">>";
            this.btnTransfer.UseVisualStyleBackColor = true;
            this.btnTransfer.Click += new System.EventHandler(this.btnTransfer_Click);
            // 
            // btnFinal
            // 
            this.btnFinal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnFinal.Name = "btnFinal";
            this.btnFinal.TabIndex = 3;
            this.btnFinal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnFinal.UseVisualStyleBackColor = true;
            this.btnFinal.Click += new System.EventHandler(this.btnFinal_Click);
            // 
            // ScreenPoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanelRow);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ScreenPoint";
            this.Size = new System.Drawing.Size(583, 30);
            this.tableLayoutPanelRow.ResumeLayout(false);
            this.panelInput.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRow;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.FlowLayoutPanel panelInput;
        private System.Windows.Forms.NumericUpDown numX;
        private System.Windows.Forms.NumericUpDown numY;
        private System.Windows.Forms.Button btnInput;
        private System.Windows.Forms.Button btnTransfer;
        private System.Windows.Forms.Button btnFinal;
    }
}
