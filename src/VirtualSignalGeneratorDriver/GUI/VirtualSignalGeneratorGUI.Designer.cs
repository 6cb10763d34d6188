namespace VirtualSignalGeneratorDriver.GUI {
    partial class VirtualSignalGeneratorGUI {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.typeListBox = new System.Windows.Forms.ListBox();
            this.dcOffsetTrackBar = new System.Windows.Forms.TrackBar();
            this.amplitudeTrackBar = new System.Windows.Forms.TrackBar();
            this.dcOffetUpDown = new System.Windows.Forms.NumericUpDown();
            this.amplitudeUpDown = new System.Windows.Forms.NumericUpDown();
            this.dcOffsetLabel = new System.Windows.Forms.Label();
            this.amplitudeLabel = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.exponentTrackBar = new System.Windows.Forms.TrackBar();
            this.exponentUpDown = new System.Windows.Forms.NumericUpDown();
            this.freqLabel = new System.Windows.Forms.Label();
            this.freqTrackBar = new System.Windows.Forms.TrackBar();
            this.freqUpDown = new System.Windows.Forms.NumericUpDown();
            this.controlGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dcOffsetTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.amplitudeTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dcOffetUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.amplitudeUpDown)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exponentTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.exponentUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.freqTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.freqUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // controlGroupBox
            // 
            this.controlGroupBox.Controls.Add(this.tabControl1);
            this.controlGroupBox.Text = "Virtual Signal Generator";
            // 
            // typeListBox
            // 
            this.typeListBox.FormattingEnabled = true;
            this.typeListBox.IntegralHeight = false;
            this.typeListBox.Location = new System.Drawing.Point(6, 6);
            this.typeListBox.Name = "typeListBox";
            this.typeListBox.Size = new System.Drawing.Size(92, 47);
            this.typeListBox.TabIndex = 0;
            this.typeListBox.Click += new System.EventHandler(this.typeListBox_Click);
            // 
            // dcOffsetTrackBar
            // 
            this.dcOffsetTrackBar.Location = new System.Drawing.Point(76, 57);
            this.dcOffsetTrackBar.Maximum = 50;
            this.dcOffsetTrackBar.Minimum = 1;
            this.dcOffsetTrackBar.Name = "dcOffsetTrackBar";
            this.dcOffsetTrackBar.Size = new System.Drawing.Size(104, 45);
            this.dcOffsetTrackBar.SmallChange = 5;
            this.dcOffsetTrackBar.TabIndex = 1;
            this.dcOffsetTrackBar.TickFrequency = 5;
            this.dcOffsetTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.dcOffsetTrackBar.Value = 1;
            this.dcOffsetTrackBar.Scroll += new System.EventHandler(this.dcOffsetTrackBar_Scroll);
            // 
            // amplitudeTrackBar
            // 
            this.amplitudeTrackBar.Location = new System.Drawing.Point(76, 6);
            this.amplitudeTrackBar.Maximum = 100;
            this.amplitudeTrackBar.Minimum = 1;
            this.amplitudeTrackBar.Name = "amplitudeTrackBar";
            this.amplitudeTrackBar.Size = new System.Drawing.Size(104, 45);
            this.amplitudeTrackBar.SmallChange = 5;
            this.amplitudeTrackBar.TabIndex = 2;
            this.amplitudeTrackBar.TickFrequency = 10;
            this.amplitudeTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.amplitudeTrackBar.Value = 1;
            this.amplitudeTrackBar.Scroll += new System.EventHandler(this.amplitudeTrackBar_Scroll);
            // 
            // dcOffetUpDown
            // 
            this.dcOffetUpDown.DecimalPlaces = 1;
            this.dcOffetUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.dcOffetUpDown.Location = new System.Drawing.Point(9, 73);
            this.dcOffetUpDown.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            this.dcOffetUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.dcOffetUpDown.Name = "dcOffetUpDown";
            this.dcOffetUpDown.Size = new System.Drawing.Size(65, 20);
            this.dcOffetUpDown.TabIndex = 3;
            this.dcOffetUpDown.Value = new decimal(new int[] { 1, 0, 0, 65536 });
            this.dcOffetUpDown.ValueChanged += new System.EventHandler(this.dcOffetUpDown_ValueChanged);
            // 
            // amplitudeUpDown
            // 
            this.amplitudeUpDown.DecimalPlaces = 1;
            this.amplitudeUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.amplitudeUpDown.Location = new System.Drawing.Point(9, 22);
            this.amplitudeUpDown.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.amplitudeUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.amplitudeUpDown.Name = "amplitudeUpDown";
            this.amplitudeUpDown.Size = new System.Drawing.Size(64, 20);
            this.amplitudeUpDown.TabIndex = 4;
            this.amplitudeUpDown.Value = new decimal(new int[] { 1, 0, 0, 65536 });
            this.amplitudeUpDown.ValueChanged += new System.EventHandler(this.amplitudeUpDown_ValueChanged);
            // 
            // dcOffsetLabel
            // 
            this.dcOffsetLabel.AutoSize = true;
            this.dcOffsetLabel.Location = new System.Drawing.Point(6, 57);
            this.dcOffsetLabel.Name = "dcOffsetLabel";
            this.dcOffsetLabel.Size = new System.Drawing.Size(53, 13);
            this.dcOffsetLabel.TabIndex = 5;
            this.dcOffsetLabel.Text = "DC Offset";
            // 
            // amplitudeLabel
            // 
            this.amplitudeLabel.AutoSize = true;
            this.amplitudeLabel.Location = new System.Drawing.Point(6, 6);
            this.amplitudeLabel.Name = "amplitudeLabel";
            this.amplitudeLabel.Size = new System.Drawing.Size(53, 13);
            this.amplitudeLabel.TabIndex = 6;
            this.amplitudeLabel.Text = "Amplitude";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(3, 16);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(194, 256);
            this.tabControl1.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.typeListBox);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(186, 230);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.exponentTrackBar);
            this.tabPage2.Controls.Add(this.exponentUpDown);
            this.tabPage2.Controls.Add(this.freqLabel);
            this.tabPage2.Controls.Add(this.freqTrackBar);
            this.tabPage2.Controls.Add(this.freqUpDown);
            this.tabPage2.Controls.Add(this.dcOffsetLabel);
            this.tabPage2.Controls.Add(this.amplitudeLabel);
            this.tabPage2.Controls.Add(this.dcOffsetTrackBar);
            this.tabPage2.Controls.Add(this.amplitudeUpDown);
            this.tabPage2.Controls.Add(this.amplitudeTrackBar);
            this.tabPage2.Controls.Add(this.dcOffetUpDown);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(186, 230);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 159);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Exponent";
            // 
            // exponentTrackBar
            // 
            this.exponentTrackBar.Location = new System.Drawing.Point(76, 159);
            this.exponentTrackBar.Name = "exponentTrackBar";
            this.exponentTrackBar.Size = new System.Drawing.Size(104, 45);
            this.exponentTrackBar.TabIndex = 10;
            this.exponentTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            // 
            // exponentUpDown
            // 
            this.exponentUpDown.Location = new System.Drawing.Point(9, 175);
            this.exponentUpDown.Name = "exponentUpDown";
            this.exponentUpDown.Size = new System.Drawing.Size(65, 20);
            this.exponentUpDown.TabIndex = 11;
            // 
            // freqLabel
            // 
            this.freqLabel.AutoSize = true;
            this.freqLabel.Location = new System.Drawing.Point(6, 108);
            this.freqLabel.Name = "freqLabel";
            this.freqLabel.Size = new System.Drawing.Size(50, 13);
            this.freqLabel.TabIndex = 9;
            this.freqLabel.Text = "Freq (Hz)";
            // 
            // freqTrackBar
            // 
            this.freqTrackBar.Location = new System.Drawing.Point(76, 108);
            this.freqTrackBar.Name = "freqTrackBar";
            this.freqTrackBar.Size = new System.Drawing.Size(104, 45);
            this.freqTrackBar.TabIndex = 7;
            this.freqTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            // 
            // freqUpDown
            // 
            this.freqUpDown.Location = new System.Drawing.Point(9, 124);
            this.freqUpDown.Name = "freqUpDown";
            this.freqUpDown.Size = new System.Drawing.Size(65, 20);
            this.freqUpDown.TabIndex = 8;
            // 
            // VirtualSignalGeneratorGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VirtualSignalGeneratorGUI";
            this.controlGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dcOffsetTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.amplitudeTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dcOffetUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.amplitudeUpDown)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exponentTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.exponentUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.freqTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.freqUpDown)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListBox typeListBox;
        private System.Windows.Forms.TrackBar amplitudeTrackBar;
        private System.Windows.Forms.TrackBar dcOffsetTrackBar;
        private System.Windows.Forms.NumericUpDown amplitudeUpDown;
        private System.Windows.Forms.NumericUpDown dcOffetUpDown;
        private System.Windows.Forms.Label amplitudeLabel;
        private System.Windows.Forms.Label dcOffsetLabel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TrackBar exponentTrackBar;
        private System.Windows.Forms.NumericUpDown exponentUpDown;
        private System.Windows.Forms.Label freqLabel;
        private System.Windows.Forms.TrackBar freqTrackBar;
        private System.Windows.Forms.NumericUpDown freqUpDown;
    }
}
