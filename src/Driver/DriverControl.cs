using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Elements;

namespace Driver
{
	/// <summary>
	/// UserControl that is displayed in the user interface to control a driver.
	/// </summary>
	/// <remarks>
	/// Since a particular driver implementation is only available in the Controller, these driver control classes have to be located there also. 
	/// The DriverControl class is being derived in order to construct control specific to the actual driver.
	/// </remarks>
	public class DriverControl	: UserControl
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// GroupBox that all the control elements are put into. Can be used to add/delete items or change the color.
		/// </summary>
		protected GroupBox controlGroupBox;

		/// <summary>
		/// Equal minimum and maximum sizes pin the control at 200 by 275; content beyond that
		/// scrolls via AutoScroll.
		/// </summary>
		public DriverControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only on explicit disposal; from a finalizer, managed components may already be
			// finalized.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Always called so UserControl releases its own resources.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.controlGroupBox = new GroupBox();
			this.SuspendLayout();
			// 
			// controlGroupBox
			// 
			this.controlGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.controlGroupBox.Location = new System.Drawing.Point(0, 0);
			this.controlGroupBox.Name = "controlGroupBox";
			this.controlGroupBox.Size = new System.Drawing.Size(200, 275);
			this.controlGroupBox.TabIndex = 0;
			this.controlGroupBox.TabStop = false;
			this.controlGroupBox.Text = "controlGroupBox";
			// 
			// DriverControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.controlGroupBox);
			this.MaximumSize = new System.Drawing.Size(200, 275);
			this.MinimumSize = new System.Drawing.Size(200, 275);
			this.Name = "DriverControl";
			this.Size = new System.Drawing.Size(200, 275);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
