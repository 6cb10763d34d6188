using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;

using Elements;
using Motr3D;
using Motr3D.Primitives;
using Size = System.Drawing.Size;



namespace DataSetVisualizer
{

	public enum DisplayType
	{
		LINE,
		SURFACE
	}

	public enum DisplayModes
	{
		NONE,
		INCREMENT,
		HISTORY,
		SAMPLE_MASTER,
		SAMPLE_SLAVE
	}

	public enum DisplayDimensions
	{
		ONE,
		TWO,
		THREE        
	}

	public enum DisplayStyle
	{
		WIREFRAME,
		POINTS,
		SOLID,
		BARGRAPH,        
	}

	public enum ColorMode
	{
		SINGLE,
		GRADIENT        
	}

	

	/// <summary>
	/// Description of DataSetView.
	/// </summary>
	public abstract class DataSetView:Element
	{		
		// default values
		public const int DEFAULT_WAIT_INTERVAL_MS = 10;
		public  const int DEFAULT_MAX_DEPTH = 20;
		
		
		private RessourceHandler colorModeResH;
		private RessourceHandler singleColorResH;
		private RessourceHandler colorGradientResH;
		private RessourceHandler displayStyleResH;
		private RessourceHandler forwardResH;
		private RessourceHandler rewindResH;
		private RessourceHandler freezeResH;
		private RessourceHandler unfreezeResH;
		
		
				
		// the data sources that have been added
		private System.Collections.Generic.List<URL> dataSources = new System.Collections.Generic.List<URL>();
		
		
		// containers 
		private VertexPrimitive dataSet ;
		protected System.Object dataSetLock = new System.Object();
		private Reference axesOrigin = new Reference();
		private Reference dataSetOrigin = new Reference();
		
		// control variables
		protected string name = "DataSet";
		protected string info = "";
		protected DisplayType displayType;
		protected DisplayStyle displayStyle ;
		
		private volatile int waitIntervalMs = DEFAULT_WAIT_INTERVAL_MS;
		
		protected volatile bool freezed;
		
		private volatile int position ;
		private byte transparency = 255;
		
		// max history depth, needs to be set from instance
		protected int maxHistoryDepth = DEFAULT_MAX_DEPTH;
		
		// update routine
		private Thread viewUpdateThread;
		/// <summary>
		/// Created signalled, so the update thread draws once at start without a request.
		/// </summary>
		private AutoResetEvent updateDisplay = new AutoResetEvent(true);
		
		// event for "focused"
		private event EventHandler focused;
		
		// public control variable
		protected ColorMode colorMode ;
		/// <summary>
		/// The low end color matches the first stop and the high end color matches the last. Values
		/// below -250 therefore stay red and values above 250 stay green.
		/// </summary>
		protected ColorGradient colorGradient = new ColorGradient(-250,250,Color.Red.ToArgb(),Color.Green.ToArgb(),new int[]{Color.Red.ToArgb(),Color.Blue.ToArgb(),Color.Green.ToArgb()});
		protected Color singleColor = Color.Blue;
		
		
		/// <summary>
		/// Inits the Axes, needs to be defined in the subclass
		/// </summary>
		protected abstract void InitializeAxes();
		
		/// <summary>
		/// Returns the x, y and z data to be displayed at the given history position, needs to be defined in the subclass
		/// </summary>
		/// <param name="position">History position</param>
		protected abstract float[][][] GetDisplayData(int position);
		
		
		/// <summary>
		/// Datas the set view
		/// </summary>
		/// <param name="name">Name of the Element</param>
		public DataSetView(string name):base(name)
		{
			// InitializeAxes is virtual and runs here, before any subclass constructor body.
			// InitView starts the thread before SetDisplayStyle creates the dataset; DisplayData
			// returns early while the dataset is null.
			this.moduleName = name;
			
			// init axes
			InitializeAxes();
			// init own Elements of the class
			this.InitView();
			this.SetDisplayStyle();
		}
		
		// define the event for focus etc
		public event EventHandler Focused
		{
			add{focused+=value;}
			remove{focused-=value;}
		}
		
		/// <summary>
		/// Inits the control ressources of the visualizer
		/// </summary>
		protected override void InitElement()
		{
			base.InitElement();
			this.colorModeResH = new AttributeRessourceHandler("ColorMode",new IPort[]{this.controlPort});
			this.singleColorResH = new AttributeRessourceHandler("SingleColor",new IPort[]{this.controlPort});
			this.colorGradientResH = new AttributeRessourceHandler("ColorGradient",new IPort[]{this.controlPort});
			this.displayStyleResH = new AttributeRessourceHandler("DisplayStyle",new IPort[]{this.controlPort});
			
			this.forwardResH = new OperationRessourceHandler("Forward",new IPort[]{this.controlPort});
			this.freezeResH = new OperationRessourceHandler("Freeze",new IPort[]{this.controlPort});
			this.unfreezeResH = new OperationRessourceHandler("Unfreeze",new IPort[]{this.controlPort});
			this.rewindResH = new OperationRessourceHandler("Rewind",new IPort[]{this.controlPort});
			
			
		}
		
		

		
		/// <summary>
		/// Inits the own Thread to vizualize the data asynchron
		/// </summary>
		protected virtual void InitView()
		{
		
			// start thread
			this.viewUpdateThread = new Thread(this.DisplayUpdateLoop);
			// Foreground thread: it keeps the process alive until DisposeElement aborts it.
			this.viewUpdateThread.IsBackground = false;
			this.viewUpdateThread.Start();
		}
		
		public virtual byte Transparency
		{
		    get
		    {
		    	return transparency;
		    }
		    set
		    {
		    	transparency = value;
		    	
		    	if (this.dataSet != null)
		    	{
		    		// The value is stored as well, so that SetDisplayStyle can apply it to each
		    		// newly built dataset.
		    		this.dataSet.Transparency = value;
		    	}
		    
		    }
		}
		
		/// <summary>
		/// Disposes the element and stops the Thread
		/// </summary>
		protected override void DisposeElement()
		{
			base.DisposeElement();
			
			this.dataSet.Dispose();
			this.AxesOrigin.Dispose();
			
			
			// kill thread
			this.viewUpdateThread.Abort();
			
		

		}
		
		/// <summary>
		/// The dataView should be attached to this reference
		/// </summary>
		public virtual Reference View
		{
			get
			{
				return this.dataSetOrigin;
			}
		}
		
		
		
		/// <summary>
		/// Axes origin, for belonging
		/// </summary>
		public virtual Reference AxesOrigin
		{
			get
			{
				return this.axesOrigin;
			}
		}
		
		/// <summary>
		/// display refresh interval
		/// </summary>
		public int UpdateWaitIntervalMs
		{
			get
			{
				return waitIntervalMs;
			}
			set
			{
				waitIntervalMs = value;
			}
		}
		
		/// <summary>
		/// display mode
		/// </summary>
		public virtual DisplayType DisplayType
		{
			get
			{
				return this.displayType;			
			}
			set
			{
				this.displayType = value;
				this.SetDisplayStyle();
				this.updateDisplay.Set();
			}
		}
		
		public virtual DisplayStyle DisplayStyle
		{
			get
			{
				return this.displayStyle;
			}
			set
			{
				// if same return
				if (displayStyle == value)
				{
					// An unchanged style does not rebuild the dataset or advertise again.
					return;
				}
				
				
				this.displayStyle = value;
				// refresh
				this.SetDisplayStyle();
				this.displayStyleResH.Advertise(new object[]{value});
				this.updateDisplay.Set();
			}
		}
		
		public virtual ColorMode ColorMode
		{
			get
			{
				return this.colorMode;
			}
			set
			{
				this.colorMode = value;
				this.colorModeResH.Advertise(new object[]{value});
				this.updateDisplay.Set();
			}
		}
		
		public virtual Color SingleColor
		{
			get
			{
				return this.singleColor;
			}
			set
			{
				this.singleColor = value;
				// Applied to the current dataset at once. SetDisplayStyle reapplies it to any
				// replacement.
				this.dataSet.Color = value;
				this.singleColorResH.Advertise(new object[]{value});
				this.updateDisplay.Set();
				
			}
		}
		
		public virtual ColorGradient ColorGradient
		{
			get
			{
				return this.colorGradient;
			}
			set
			{
				this.colorGradient = value;
				this.colorGradientResH.Advertise(new object[]{value});
				this.updateDisplay.Set();
				
			}
		}
		
		/// <summary>
		/// request a new sample of what is to be shown on the display
		/// </summary>
		public void ForceDisplayUpdate()
		{
			this.updateDisplay.Set();
		}
		
		/// <summary>
		/// freeze the display at the current position. Use rewind and forward to browse the display history
		/// </summary>
		public virtual void Freeze()
		{
			this.freezed = true;                        
		}

		/// <summary>
		/// unfreeze the display, show latest data
		/// </summary>
		public virtual void Unfreeze()
		{
			this.freezed = false;
			// Position 0 is the newest data, so unfreezing jumps back to the latest sample.
			this.position = 0;
			this.updateDisplay.Set();  
		}

		/// <summary>
		/// go forward in the display history
		/// </summary>
		public virtual void Forward()
		{
			// Moves one step toward the newest data (position 0), and only while frozen.
			if (this.freezed && this.position > 0 && this.position < maxHistoryDepth)
			{

				this.position--;
				this.updateDisplay.Set();
			}
		   
		}
		
		/// <summary>
		/// go backwards in the display history
		/// </summary>
		public virtual void Rewind()
		{
			// Moves one step back in history while frozen. Since the check runs before the
			// increment, position can reach maxHistoryDepth itself; with the default of 20 the
			// range is 0..20.
			if ((this.freezed) && (this.position < maxHistoryDepth) && (this.position >= 0))
			{
				// no buffer overflow---> use clone
				if (this.position >= maxHistoryDepth)
				{
					return;
				}
				
				
				this.position++;
				this.updateDisplay.Set();
				
			}
			
		}
		
		/// <summary>
		/// main display loop
		/// </summary>
		private void DisplayUpdateLoop()
		{
			while(true)
			{
				// Sleeping before the wait limits redraws to one per interval. Several Set calls
				// during the sleep leave the event signalled only once, so they collapse into a
				// single redraw.
				Thread.Sleep(waitIntervalMs);
				updateDisplay.WaitOne();
				// Position is read once per pass. GetDisplayData must return three arrays, holding
				// x, y and z in that order.
				float[][][] shownData = this.GetDisplayData(position);
				this.DisplayData(shownData[0],shownData[1],shownData[2]);
				
			}
		}
		
		/// <summary>
		/// This method is used inhouse for displaying sets, idea is to to this in here to abstract concept of transforming the data in a Reference System etc
		/// </summary>
		/// <param name="xS"></param>
		/// <param name="yS"></param>
		/// <param name="zS"></param>
		public virtual void  DisplayData( float[][] xS, float[][] yS, float [][] zS)
		{			

			// This lock is shared with SetDisplayStyle, so the dataset is not replaced mid-draw.
			// Every exit after dataSet.Lock below calls Unlock first.
			lock(dataSetLock)
			{
				// object must not be null , return if so
				if (this.dataSet == null)
				{
					return;
				}
				
				this.dataSet.Lock();
				
				// CASE 1D-Display 	
				if (displayType == DisplayType.LINE)
				{
					if (xS.Length == 0 || yS.Length == 0 || zS.Length == 0)
					{
						this.dataSet.Unlock();
						return;
					}
					// A 1D line becomes a two-row surface whose second row is all zeros of the
					// same length.
					if (this.dataSet is LineStrip)
					{
						// only y is of interest in 1D
						(this.dataSet as LineStrip).GenerateLineStrip(xS[0],yS[0],zS[0]);
					}
					else if (this.dataSet is Surface)
					{
						
					  	// only top layer of interest in 1D
						(this.dataSet as Surface).GenerateSurface(new float[2][]{xS[0],new float[xS[0].Length]},new float[2][]{yS[0],new float[yS[0].Length]},new float[2][]{zS[0],new float[zS[0].Length]});
					}
					else if (this.dataSet is PointList)
					{
						// only y is of interest in 1D
						(this.dataSet as PointList).GeneratePointList(xS[0],yS[0],zS[0]);
					}

				}
				// 2d-Display
				else if (displayType == DisplayType.SURFACE && this.dataSet is Surface)
				{
					if (xS.Length == 0 || yS.Length == 0 || zS.Length == 0)
					{
						this.dataSet.Unlock();
						return;
					}
					(this.dataSet as Surface).GenerateSurface(xS,yS,zS);

				}
				
				// fill colors if in gradient mode
				if (this.colorMode == DataSetVisualizer.ColorMode.GRADIENT)
				{
					// Runs after the geometry is generated and colors each vertex from its y
					// value. In SINGLE mode the vertex colors are left as generated.
					for (int i = 0;i < this.dataSet.Vertices.Length;i++)
					{
						// we take the Y-Value for coloring reference
						this.dataSet.Vertices[i].color = this.colorGradient.GetColorForValue(this.dataSet.Vertices[i].y);
					}
				}
				
					
				// unlock the dataset
				this.dataSet.Unlock();
			}
		}


		/// <summary>
		/// Defines the displaytype given the amount of dimensions received from DataBlock
		/// </summary>
		/// <param name="dimensions">Dimensions.</param>
		protected virtual void SetDisplayType(int dimensions)
		{	
			// More than 3 dimensions selects SURFACE; 3 or fewer select LINE.
			if (dimensions > 3)
			{
				this.displayType = DataSetVisualizer.DisplayType.SURFACE;
			}
			else
			{

				this.displayType = DataSetVisualizer.DisplayType.LINE;
			}
			this.SetDisplayStyle();			
		}

		/// <summary>
		/// Sets the display style.
		/// </summary>
		protected virtual void SetDisplayStyle()
		{
			lock (dataSetLock) // the update thread draws the dataset under this lock
			{
				// setup main datasetobject if mode is line
				if (displayType == DisplayType.LINE) // 1 dimensional data
				{
					// dispose last dataset if its there, and there is one to replace it
					if (dataSet != null && displayStyle != DisplayStyle.BARGRAPH)
					{
						dataSet.Dispose();
					}
				

					// BARGRAPH creates nothing here, so the previous dataset is kept.
					switch (displayStyle)
					{
						case DisplayStyle.POINTS:

							dataSet = new PointList(1);
							break;

						case DisplayStyle.BARGRAPH:

							break;
						case DisplayStyle.SOLID:

							// cant make graph in 1D
							lock (dataSetLock)
							{
								dataSet = new Surface(2, 2, 0.01f);
								(dataSet as Surface).FillMode = FillMode.Solid;
								break;
							}
						
						case DisplayStyle.WIREFRAME:
							lock (dataSetLock)
							{
								dataSet = new LineStrip(1f, 2);
								break;
							}
					}
				}
				else // multi dimensional data, no bar graph
				{
					// check whether the old one was a surface, if not dispose and create new
					if (!(dataSet is Surface))
					{
						this.dataSet.Dispose();
						dataSet = new Surface(2, 2, 0.01f);
					}

					switch (displayStyle)
					{
						case DisplayStyle.POINTS:
							(dataSet as Surface).FillMode = FillMode.Point;
						
							break;
						case DisplayStyle.SOLID:
							(dataSet as Surface).FillMode = FillMode.Solid;
							break;
						case DisplayStyle.WIREFRAME:
							(dataSet as Surface).FillMode = FillMode.Wireframe;
							break;
						case DisplayStyle.BARGRAPH:
							break;
					}
				}

				// apply the opacity, it will not change because in 1 or 3 Dimensions, it takes the same
				this.dataSet.Transparency = this.transparency;
				this.dataSet.Color = this.singleColor;

				this.dataSetOrigin.AddChild(this.dataSet);
			}
		}

		public void OnFocused()
		{
			// Raised with null event args. Receivers use only the sender.
			if (this.focused!=null)
			{
				this.focused(this,null);
			}

		}
	}
}
