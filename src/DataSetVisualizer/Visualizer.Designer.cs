namespace DataSetVisualizer
{
    partial class Visualizer
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.settingsGroupBox = new System.Windows.Forms.GroupBox();
            this.axesCheckBox = new System.Windows.Forms.CheckBox();
            this.indicatorsCheckBox = new System.Windows.Forms.CheckBox();
            this.projectionGroupBox = new System.Windows.Forms.GroupBox();
            this.perspectiveRadioButton = new System.Windows.Forms.RadioButton();
            this.orthogonalRadioButton = new System.Windows.Forms.RadioButton();
            this.backgoundColorButton = new System.Windows.Forms.Button();
            this.backgoundColorPanel = new System.Windows.Forms.Panel();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.noticeLabel = new System.Windows.Forms.Label();
            this.settingsGroupBox.SuspendLayout();
            this.projectionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // settingsGroupBox
            // 
            this.settingsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.settingsGroupBox.CausesValidation = false;
            this.settingsGroupBox.Controls.Add(this.noticeLabel);
            this.settingsGroupBox.Controls.Add(this.axesCheckBox);
            this.settingsGroupBox.Controls.Add(this.indicatorsCheckBox);
            this.settingsGroupBox.Controls.Add(this.projectionGroupBox);
            this.settingsGroupBox.Controls.Add(this.backgoundColorButton);
            this.settingsGroupBox.Controls.Add(this.backgoundColorPanel);
            this.settingsGroupBox.Location = new System.Drawing.Point(3, 232);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.Size = new System.Drawing.Size(149, 176);
            this.settingsGroupBox.TabIndex = 1;
            this.settingsGroupBox.TabStop = false;
            this.settingsGroupBox.Text = "Visualizer Settings";
            this.settingsGroupBox.Visible = false;
            // 
            // axesCheckBox
            // 
            this.axesCheckBox.AutoSize = true;
            this.axesCheckBox.Checked = true;
            this.axesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.axesCheckBox.Location = new System.Drawing.Point(7, 146);
            this.axesCheckBox.Name = "axesCheckBox";
            this.axesCheckBox.Size = new System.Drawing.Size(49, 17);
            this.axesCheckBox.TabIndex = 4;
            this.axesCheckBox.Text = "Axes";
            this.axesCheckBox.UseVisualStyleBackColor = true;
            this.axesCheckBox.Click += new System.EventHandler(this.axesCheckBox_Click);
            // 
            // indicatorsCheckBox
            // 
            this.indicatorsCheckBox.AutoSize = true;
            this.indicatorsCheckBox.Location = new System.Drawing.Point(7, 122);
            this.indicatorsCheckBox.Name = "indicatorsCheckBox";
            this.indicatorsCheckBox.Size = new System.Drawing.Size(72, 17);
            this.indicatorsCheckBox.TabIndex = 3;
            this.indicatorsCheckBox.Text = "Indicators";
            this.indicatorsCheckBox.UseVisualStyleBackColor = true;
            this.indicatorsCheckBox.Click += new System.EventHandler(this.indicatorsCheckBox_Click);
            // 
            // projectionGroupBox
            // 
            this.projectionGroupBox.Controls.Add(this.perspectiveRadioButton);
            this.projectionGroupBox.Controls.Add(this.orthogonalRadioButton);
            this.projectionGroupBox.Location = new System.Drawing.Point(7, 50);
            this.projectionGroupBox.Name = "projectionGroupBox";
            this.projectionGroupBox.Size = new System.Drawing.Size(133, 66);
            this.projectionGroupBox.TabIndex = 2;
            this.projectionGroupBox.TabStop = false;
            this.projectionGroupBox.Text = "Projection";
            // 
            // perspectiveRadioButton
            // 
            this.perspectiveRadioButton.AutoSize = true;
            this.perspectiveRadioButton.Location = new System.Drawing.Point(7, 43);
            this.perspectiveRadioButton.Name = "perspectiveRadioButton";
            this.perspectiveRadioButton.Size = new System.Drawing.Size(81, 17);
            this.perspectiveRadioButton.TabIndex = 1;
            this.perspectiveRadioButton.Text = "Perspective";
            this.perspectiveRadioButton.UseVisualStyleBackColor = true;
            this.perspectiveRadioButton.Click += new System.EventHandler(this.perspectiveRadioButton_Click);
            // 
            // orthogonalRadioButton
            // 
            this.orthogonalRadioButton.AutoSize = true;
            this.orthogonalRadioButton.Checked = true;
            this.orthogonalRadioButton.Location = new System.Drawing.Point(7, 20);
            this.orthogonalRadioButton.Name = "orthogonalRadioButton";
            this.orthogonalRadioButton.Size = new System.Drawing.Size(77, 17);
            this.orthogonalRadioButton.TabIndex = 0;
            this.orthogonalRadioButton.TabStop = true;
            this.orthogonalRadioButton.Text = "Orthogonal";
            this.orthogonalRadioButton.UseVisualStyleBackColor = true;
            this.orthogonalRadioButton.Click += new System.EventHandler(this.orthogonalRadioButton_Click);
            // 
            // backgoundColorButton
            // 
            this.backgoundColorButton.Location = new System.Drawing.Point(37, 19);
            this.backgoundColorButton.Name = "backgoundColorButton";
            this.backgoundColorButton.Size = new System.Drawing.Size(103, 23);
            this.backgoundColorButton.TabIndex = 1;
            this.backgoundColorButton.Text = "Background Color";
            this.backgoundColorButton.UseVisualStyleBackColor = true;
            this.backgoundColorButton.Click += new System.EventHandler(this.backgoundColorButton_Click);
            // 
            // backgoundColorPanel
            // 
            this.backgoundColorPanel.BackColor = System.Drawing.Color.White;
            this.backgoundColorPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.backgoundColorPanel.Location = new System.Drawing.Point(7, 20);
            this.backgoundColorPanel.Name = "backgoundColorPanel";
            this.backgoundColorPanel.Size = new System.Drawing.Size(23, 23);
            this.backgoundColorPanel.TabIndex = 0;
            // 
            // noticeLabel
            // 
            this.noticeLabel.AutoSize = true;
            this.noticeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.noticeLabel.Location = new System.Drawing.Point(100, 149);
            this.noticeLabel.Name = "noticeLabel";
            this.noticeLabel.Size = new System.Drawing.Size(43, 24);
            this.noticeLabel.TabIndex = 5;
            this.noticeLabel.Text = "Press \"S\"\r\n to close";
            // 
            // Visualizer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.settingsGroupBox);
            this.Name = "Visualizer";
            this.Size = new System.Drawing.Size(367, 411);
            this.settingsGroupBox.ResumeLayout(false);
            this.settingsGroupBox.PerformLayout();
            this.projectionGroupBox.ResumeLayout(false);
            this.projectionGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox settingsGroupBox;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.Panel backgoundColorPanel;
        private System.Windows.Forms.Button backgoundColorButton;
        private System.Windows.Forms.GroupBox projectionGroupBox;
        private System.Windows.Forms.RadioButton perspectiveRadioButton;
        private System.Windows.Forms.RadioButton orthogonalRadioButton;
        private System.Windows.Forms.CheckBox indicatorsCheckBox;
        private System.Windows.Forms.CheckBox axesCheckBox;
        private System.Windows.Forms.Label noticeLabel;
    }
}
