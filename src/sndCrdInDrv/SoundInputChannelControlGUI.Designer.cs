namespace sndCrdInDrv
{
    partial class SoundInputChannelControlGUI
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.bufferSizeList = new System.Windows.Forms.ListBox();
            this.bfBox = new System.Windows.Forms.GroupBox();
            this.bpsBox = new System.Windows.Forms.GroupBox();
            this.bpsComboBox = new System.Windows.Forms.ComboBox();
            this.rateBox = new System.Windows.Forms.GroupBox();
            this.rateListBox = new System.Windows.Forms.ListBox();
            this.bfBox.SuspendLayout();
            this.bpsBox.SuspendLayout();
            this.rateBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // bufferSizeList
            // 
            this.bufferSizeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bufferSizeList.FormattingEnabled = true;
            this.bufferSizeList.Items.AddRange(new object[] {
                "128",
                "256",
                "512",
                "1024",
                "2048",
                "4096",
                "8192",
                "16384",
                "32768",
                "65536",
                "131072",
                "262144",
                "524288",
                "1048576"});
            this.bufferSizeList.Location = new System.Drawing.Point(3, 16);
            this.bufferSizeList.Name = "bufferSizeList";
            this.bufferSizeList.Size = new System.Drawing.Size(188, 95);
            this.bufferSizeList.TabIndex = 2;
            this.bufferSizeList.SelectedIndexChanged += 
                new System.EventHandler(this.bufferSizeList_SelectedIndexChanged);
            // 
            // bfBox
            // 
            this.bfBox.Anchor = 
                ((System.Windows.Forms.AnchorStyles)((
                    System.Windows.Forms.AnchorStyles.Bottom | 
                    System.Windows.Forms.AnchorStyles.Left)));
            this.bfBox.Controls.Add(this.bufferSizeList);
            this.bfBox.Location = new System.Drawing.Point(3, 157);
            this.bfBox.Name = "bfBox";
            this.bfBox.Size = new System.Drawing.Size(194, 115);
            this.bfBox.TabIndex = 5;
            this.bfBox.TabStop = false;
            this.bfBox.Text = "Buffer Size (Samples)";
            // 
            // bpsBox
            // 
            this.bpsBox.Controls.Add(this.bpsComboBox);
            this.bpsBox.Location = new System.Drawing.Point(3, 21);
            this.bpsBox.Name = "bpsBox";
            this.bpsBox.Size = new System.Drawing.Size(194, 50);
            this.bpsBox.TabIndex = 6;
            this.bpsBox.TabStop = false;
            this.bpsBox.Text = "Bits Per Sample";
            // 
            // bpsComboBox
            // 
            this.bpsComboBox.Anchor = 
                ((System.Windows.Forms.AnchorStyles)((
                    System.Windows.Forms.AnchorStyles.Left | 
                    System.Windows.Forms.AnchorStyles.Right)));
            this.bpsComboBox.FormattingEnabled = true;
            this.bpsComboBox.Location = new System.Drawing.Point(8, 19);
            this.bpsComboBox.Name = "bpsComboBox";
            this.bpsComboBox.Size = new System.Drawing.Size(180, 21);
            this.bpsComboBox.TabIndex = 0;
            this.bpsComboBox.SelectedIndexChanged += 
                new System.EventHandler(this.bpsComboBox_SelectedIndexChanged);
            // 
            // rateBox
            // 
            this.rateBox.Anchor = 
                ((System.Windows.Forms.AnchorStyles)((
                    System.Windows.Forms.AnchorStyles.Bottom | 
                    System.Windows.Forms.AnchorStyles.Left)));
            this.rateBox.Controls.Add(this.rateListBox);
            this.rateBox.Location = new System.Drawing.Point(2, 75);
            this.rateBox.Name = "rateBox";
            this.rateBox.Size = new System.Drawing.Size(195, 76);
            this.rateBox.TabIndex = 7;
            this.rateBox.TabStop = false;
            this.rateBox.Text = "Rate";
            // 
            // rateListBox
            // 
            this.rateListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rateListBox.FormattingEnabled = true;
            this.rateListBox.Location = new System.Drawing.Point(3, 16);
            this.rateListBox.Name = "rateListBox";
            this.rateListBox.Size = new System.Drawing.Size(189, 56);
            this.rateListBox.TabIndex = 0;
            this.rateListBox.SelectedIndexChanged += 
                new System.EventHandler(this.rateListBox_SelectedIndexChanged);
            // 
            // SoundInputChannelControlGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rateBox);
            this.Controls.Add(this.bpsBox);
            this.Controls.Add(this.bfBox);
            this.Name = "SoundInputChannelControlGUI";
            this.Controls.SetChildIndex(this.controlName, 0);
            this.Controls.SetChildIndex(this.bfBox, 0);
            this.Controls.SetChildIndex(this.bpsBox, 0);
            this.Controls.SetChildIndex(this.rateBox, 0);
            this.bfBox.ResumeLayout(false);
            this.bpsBox.ResumeLayout(false);
            this.rateBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox bufferSizeList;
        private System.Windows.Forms.GroupBox bfBox;
        private System.Windows.Forms.GroupBox bpsBox;
        private System.Windows.Forms.GroupBox rateBox;
        private System.Windows.Forms.ComboBox bpsComboBox;
        private System.Windows.Forms.ListBox rateListBox;
    }
}
