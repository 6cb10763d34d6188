/*
 * Builds a test window that lists each driver from the sound input enumerator in a tree view and
 * gives it a new layout column. Each column holds a channel control bound to the driver's settings
 * port above a test control that is connected to that settings port and listens to the driver's
 * sample port.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Elements;

using DataSetTypes;

using DeviceDriver;

using sndCrdInDrv;

namespace sndCrdInDrv.Test
{
    public class DriverTest : Form
    {
        private SoundInputEnumerator soundInputEnumerator = new SoundInputEnumerator();
        private List<Form> diag = new List<Form>();
        private System.ComponentModel.IContainer components = null;

        public DriverTest()
		{
			// Column 0 is taken by the tree view, which spans both rows, so drivers start at
			// column 1.
			Int32 deviceLayoutPanelColumn = 1;
			this.InitializeComponent();
			deviceTreeView.BeginUpdate();
			deviceTreeView.Nodes.Clear();
			foreach (DriverDataInterface dt in soundInputEnumerator.Drivers)
			{
				SoundInputChannelControlGUI channelGUI = new SoundInputChannelControlGUI();
				DriverTestControlGUI testGUI = new DriverTestControlGUI();
				deviceTreeView.Nodes.Add(dt.ModuleName);
				deviceLayoutPanel.Controls.Add(channelGUI, deviceLayoutPanelColumn, 0);
				// Post-increment puts both controls of one driver in the same column before moving
				// on.
				deviceLayoutPanel.Controls.Add(testGUI, deviceLayoutPanelColumn++, 1);
				channelGUI.RegisterWithSettingsPort(dt.SettingsPort);
				testGUI.InterfacePort.Connect(dt.SettingsPort);
				// The cast requires every enumerated driver to be a SoundInputChannel, or it
				// throws InvalidCastException.
				testGUI.InterfacePort.Listen(((SoundInputChannel)dt).SamplePort, "Sample", "DisplaySampleInfo");
				channelGUI.UpdateGUI();
			}
			deviceTreeView.EndUpdate();
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows-Form Designer generated code

		/// -------------------------------------------------------------------------------------
		/// <summary> Required method for Designer support; don't modify this code using the
		///           code editor. </summary>
		/// -------------------------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.deviceLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.deviceTreeView = new System.Windows.Forms.TreeView();
			this.deviceLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// deviceLayoutPanel
			// 
			this.deviceLayoutPanel.AutoSize = true;
			this.deviceLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.deviceLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset;
			this.deviceLayoutPanel.ColumnCount = 2;
			this.deviceLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.deviceLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.deviceLayoutPanel.Controls.Add(this.deviceTreeView, 0, 0);
			this.deviceLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
			this.deviceLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.deviceLayoutPanel.Name = "deviceLayoutPanel";
			this.deviceLayoutPanel.RowCount = 2;
			this.deviceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 56.14973F));
			this.deviceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 43.85027F));
			this.deviceLayoutPanel.Size = new System.Drawing.Size(206, 428);
			this.deviceLayoutPanel.TabIndex = 0;
			// 
			// deviceTreeView
			// 
			this.deviceTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.deviceTreeView.Location = new System.Drawing.Point(5, 5);
			this.deviceTreeView.MinimumSize = new System.Drawing.Size(138, 100);
			this.deviceTreeView.Name = "deviceTreeView";
			this.deviceLayoutPanel.SetRowSpan(this.deviceTreeView, 2);
			this.deviceTreeView.Size = new System.Drawing.Size(194, 418);
			this.deviceTreeView.TabIndex = 0;
			// 
			// DriverTest
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(798, 418);
			this.Controls.Add(this.deviceLayoutPanel);
			this.Name = "DriverTest";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Test";
			this.deviceLayoutPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel deviceLayoutPanel;
		private System.Windows.Forms.TreeView deviceTreeView;
    }
}
