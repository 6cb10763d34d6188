/*
 * A form shows a red wireframe surface whose height follows the mouse pointer. GenerateDataSet
 * builds a flat grid, with the X array holding the column index, the Z array holding the row
 * index, and the Y array holding zero. Each mouse move over the Visualizer recomputes the Y
 * heights around the pointer and passes all three arrays to the view. The grid must be generated
 * before the first mouse move.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DataSetVisualizer;
using Motr3D;
using Motr3D.D3DImplementation;
using XYZDataSetVisualizer;
using XYZDataSetVisualizer.GUI;

namespace XYZDataSetVisualizer.GUI.Demo
{
	public class XYZDataSetVisualizerDemo : System.Windows.Forms.Form
	{

		protected XYZDataSetView mouseDataSet = new XYZDataSetView("Test");

		float[][] mousePosX;
		float[][] mousePosZ;
		float[][] mousePosY;


		DataSetVisualizer.Visualizer display;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Text = "DataSetVisualizerTest";
		}
		
		
		public XYZDataSetVisualizerDemo(IMotr3DImplementation renderingEngine)
		{
			InitializeComponent();
			this.display = new Visualizer(renderingEngine);

			this.mouseDataSet.DisplayType = DisplayType.SURFACE;
			this.mouseDataSet.SingleColor = Color.Red;
			this.mouseDataSet.DisplayStyle = DisplayStyle.WIREFRAME;
			
			display.Dock = System.Windows.Forms.DockStyle.Fill;
			display.AddSignal(this.mouseDataSet);			
			
			this.Controls.Add( display  );


			display.MouseMove += this.OnMouseMove;
		}
		
		
		protected void OnMouseMove(object sender, MouseEventArgs e)
		{
			// This maps the pixel position to grid units. With 20 rows on a 400-pixel-wide form,
			// e.X = 100 gives mouseX = 5.
			float mouseX = e.X / (float)(this.Width) * this.mousePosX.GetLength(0);
			float mouseZ = e.Y / (float)(this.Height) * this.mousePosZ[0].Length;
			
			// Border cells are skipped, so they keep their earlier height.
			for (int i = 1; i < mousePosZ.GetLength(0)-1; ++i) 
			{
				for (int j = 1; j < mousePosX[0].Length - 1; j++) 
				{
					float distance = (float) Math.Sqrt( Math.Pow(i - mouseX, 2) + Math.Pow ( j - mouseZ,2 ));
					// Height is 200/distance. A distance of 10 gives 20 and a distance of 4 gives
					// 50. A zero distance gives infinity, which the cap turns into 50.
					float height = (20 / distance) * 10;
					if (height > 50)
					{
						height = 50;
					}
					this.mousePosY[i][j] = height;
				}
			}
			
			this.mouseDataSet.DisplayData(mousePosX, mousePosY, mousePosZ);

			base.OnMouseHover (e);
		}


		public virtual void GenerateDataSet(int x, int y)
		{
			mousePosX = new float[x][];
			mousePosZ = new float[x][];
			mousePosY = new float[x][];
			
			for (int i = 0; i < x; i++) 
			{
				mousePosX[i] = new float[y];
				mousePosY[i] = new float[y];
				mousePosZ[i] = new float[y];
			}

			for (int i = 0; i < x; i++)
			{
				for (int k = 0; k < y; k++) {
					mousePosX[i][k] = k;
					mousePosY[i][k] = 0f;
					mousePosZ[i][k] = i;
				}
			}
		
		}

		
		public static void Main()
		{
			XYZDataSetVisualizerDemo demo = new XYZDataSetVisualizerDemo(new Motr3DD3DImplementation());
			// This runs before Application.Run because OnMouseMove reads the arrays it creates.
			demo.GenerateDataSet(20, 20);
			Application.Run(demo);
			demo.mouseDataSet.Dispose(); // ends its display thread
		}
		private System.ComponentModel.IContainer components = null;
	}
}
