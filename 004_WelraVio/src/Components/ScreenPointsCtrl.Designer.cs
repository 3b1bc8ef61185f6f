namespace WelraVio.Components
{
    partial class ScreenPointsCtrl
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
            this.tableLayoutPanelHead = new System.Windows.Forms.TableLayoutPanel();
            this.lblTransfer = new System.Windows.Forms.Label();
            this.lblFinal = new System.Windows.Forms.Label();
            this.lblInput = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.flowPanelItems = new System.Windows.Forms.FlowLayoutPanel();
            this.lblPath = new System.Windows.Forms.Label();
            this.tableLayoutPanelHead.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelHead
            // 
            this.tableLayoutPanelHead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelHead.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Outset;
            this.tableLayoutPanelHead.ColumnCount = 4;
            this.tableLayoutPanelHead.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28F));
            this.tableLayoutPanelHead.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36F));
            this.tableLayoutPanelHead.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tableLayoutPanelHead.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36F));
            this.tableLayoutPanelHead.Controls.Add(this.lblTransfer, 2, 0);
            this.tableLayoutPanelHead.Controls.Add(this.lblFinal, 3, 0);
            this.tableLayoutPanelHead.Controls.Add(this.lblInput, 1, 0);
            this.tableLayoutPanelHead.Controls.Add(this.lblName, 0, 0);
            this.tableLayoutPanelHead.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelHead.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelHead.Name = "tableLayoutPanelHead";
            this.tableLayoutPanelHead.RowCount = 1;
            this.tableLayoutPanelHead.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHead.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanelHead.Size = new System.Drawing.Size(600, 29);
            this.tableLayoutPanelHead.TabIndex = 1;
            // 
            // lblTransfer
            // 
            this.lblTransfer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTransfer.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTransfer.Location = new System.Drawing.Point(342, 2);
            this.lblTransfer.Margin = new System.Windows.Forms.Padding(0);
            this.lblTransfer.Name = "lblTransfer";
            this.lblTransfer.Size = new System.Drawing.Size(65, 25);
            this.lblTransfer.TabIndex = 1;
            this.lblTransfer.Text = "Transfer";
            this.lblTransfer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFinal
            // 
            this.lblFinal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFinal.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFinal.Location = new System.Drawing.Point(412, 2);
            this.lblFinal.Name = "lblFinal";
            this.lblFinal.Size = new System.Drawing.Size(183, 25);
            this.lblFinal.TabIndex = 2;
            this.lblFinal.Text = "x, y DorleVo";
            this.lblFinal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFinal.Click += new System.EventHandler(this.lblFinal_Click);
            // 
            // lblInput
            // 
            this.lblInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInput.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInput.Location = new System.Drawing.Point(154, 2);
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new System.Drawing.Size(183, 25);
            this.lblInput.TabIndex = 3;
            this.lblInput.Text = "x, y calibration";
            this.lblInput.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblInput.Click += new System.EventHandler(this.lblInput_Click);
            // 
            // lblName
            // 
            this.lblName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblName.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.Location = new System.Drawing.Point(5, 2);
            this.lblName.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(144, 25);
            this.lblName.TabIndex = 4;
            this.lblName.Text = "Identification";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowPanelItems
            // 
            this.flowPanelItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowPanelItems.AutoScroll = true;
            this.flowPanelItems.Location = new System.Drawing.Point(0, 29);
            this.flowPanelItems.Name = "flowPanelItems";
            this.flowPanelItems.Size = new System.Drawing.Size(600, 348);
            this.flowPanelItems.TabIndex = 2;
            this.flowPanelItems.Resize += new System.EventHandler(this.flowPanelItems_Resize);
            // 
            // lblPath
            // 
            this.lblPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPath.BackColor = System.Drawing.SystemColors.Info;
            this.lblPath.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblPath.Location = new System.Drawing.Point(1, 379);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(598, 20);
            this.lblPath.TabIndex = 3;
            this.lblPath.DoubleClick += new System.EventHandler(this.lblPath_DoubleClick);
            // 
            // ScreenPointsCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.flowPanelItems);
            this.Controls.Add(this.tableLayoutPanelHead);
            this.Name = "ScreenPointsCtrl";
            this.Size = new System.Drawing.Size(600, 400);
            this.tableLayoutPanelHead.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHead;
        private System.Windows.Forms.Label lblTransfer;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.FlowLayoutPanel flowPanelItems;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.Label lblFinal;
        private System.Windows.Forms.Label lblInput;
    }
}
