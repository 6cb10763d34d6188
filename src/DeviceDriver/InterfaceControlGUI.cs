/*
 * A fixed-size, scrollable 200 by 275 user control that shows one label. The name-taking
 * constructor writes the given name into that label, while the parameterless one keeps the
 * designer text. Dispose releases the designer component container before the base control.
 */
using System.Windows.Forms;
using Elements;
using System.ComponentModel;

namespace DeviceDriver
{
    public class InterfaceControlGUI: ElementControl
    {
        #region C'tor / D'tor

            public InterfaceControlGUI(string name): base(name)
            {
                InitializeComponent();
                // Must come after InitializeComponent, because controlName is only created there
                // and is null before it.
                controlName.Text = name;
            }

            public InterfaceControlGUI():
                base()
            {
                InitializeComponent();
            }

            /// <summary>
                    /// Clean up any resources being used.
                    /// </summary>
            protected override void 
                    Dispose( bool disposing )
            {
                // InitializeComponent does not create components, so it can be null here, and this
                // check avoids calling Dispose on null.
                if( disposing && (components != null) )
                {
                     components.Dispose();
                }
                base.Dispose( disposing );
            }

            #endregion

        #region Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
                protected System.Windows.Forms.Label controlName;
                private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.controlName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // controlName
            // 
            this.controlName.AutoSize = true;
            this.controlName.Location = new System.Drawing.Point(4, 4);
            this.controlName.Name = "controlName";
            this.controlName.Size = new System.Drawing.Size(109, 13);
            this.controlName.TabIndex = 0;
            this.controlName.Text = "Empty Device Control";
            // 
            // InterfaceControlGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.controlName);
            this.MaximumSize = new System.Drawing.Size(200, 275);
            this.MinimumSize = new System.Drawing.Size(200, 275);
            this.Name = "InterfaceControl";
            this.Size = new System.Drawing.Size(200, 275);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
