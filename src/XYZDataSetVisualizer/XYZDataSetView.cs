/*
 * Shows up to three data sets as the X, Y and Z axes of a 3D view. Each axis has its own port that
 * listens to one chosen "ChannelOutput" source. Arriving data sets are stored and trigger a redraw
 * unless the view is frozen. Axis offset, scale and source are control attributes that are
 * advertised on the control port. GetDisplayData runs under the same lock that the display-mode
 * setters use when they swap axis objects, so it reads the three axes while none is half replaced.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Motr3D;
using Math32.LinearAlgebra;
using Elements;

namespace XYZDataSetVisualizer
{
	public class XYZDataSetView : DataSetVisualizer.DataSetView
	{
		#region members
		
		/// <summary>
		/// One input port per axis; a port listens to at most one source at a time through the
		/// matching DataSource setter.
		/// </summary>
		private IPort xPort;
		private IPort yPort;
		private IPort zPort;
		
		/// <summary>
		/// Data handlers bound to the axis ports; only these three set Enqueue, the control-port
		/// handlers below leave it at its default.
		/// </summary>
		private RessourceHandler xResH;
		private RessourceHandler yResH;
		private RessourceHandler zResH;
		
		private RessourceHandler xDisplacementResH;
		private RessourceHandler yDisplacementResH;
		private RessourceHandler zDisplacementResH;
		
		private RessourceHandler xScalingResH;
		private RessourceHandler yScalingResH;
		private RessourceHandler zScalingResH;
		
		private RessourceHandler dataSourcesResH;
		private RessourceHandler xDataSourceResH;
		private RessourceHandler yDataSourceResH;
		private RessourceHandler zDataSourceResH;
		
		/// <summary>
		/// Guards both the swap of xAxis, yAxis and zAxis in the DisplayMode setters and the reads
		/// in GetDisplayData.
		/// </summary>
		private object displayUpdateLock = new object();
		
		protected DataSetVisualizer.DisplayModes xAxisDisplayMode = DataSetVisualizer.DisplayModes.NONE;
		protected DataSetVisualizer.DisplayModes yAxisDisplayMode = DataSetVisualizer.DisplayModes.NONE;
		protected DataSetVisualizer.DisplayModes zAxisDisplayMode = DataSetVisualizer.DisplayModes.NONE;
		
		protected DataSetVisualizer.Axis xAxis;
		protected DataSetVisualizer.Axis yAxis;
		protected DataSetVisualizer.Axis zAxis;
		
		/// <summary>
		/// Every known "ChannelOutput" resource, filled by NewRessources and pruned by
		/// RessourcesLost, advertised through dataSourcesResH.
		/// </summary>
		protected List<URL> dataSources = new List<URL>();
		protected URL xDataSource;
		protected URL yDataSource;
		protected URL zDataSource;
		
		/// <summary>
		/// Written by the X, Y and Z setters and read by GetDisplayData, which copies all three
		/// into locals before using them.
		/// </summary>
		private volatile DataSetTypes.DataSet currentX;
		private volatile DataSetTypes.DataSet currentY;
		private volatile DataSetTypes.DataSet currentZ;
		
		//visual
		protected Thread viewUpdateThread;
		
		#endregion

		#region constructors

		public XYZDataSetView(string name)
			:base(name)
		{
		}

		#endregion
		
		#region protected methods

		protected override void InitElement()
		{
			// Base initialisation runs first, because the control handlers below are bound to
			// ControlPort.
			base.InitElement();
			
			xPort = new Port(this, "XPort");
			yPort = new Port(this, "YPort");
			zPort = new Port(this, "ZPort");
			
			xResH = new AttributeRessourceHandler("X", xPort);
			xResH.Enqueue = true;
			yResH = new AttributeRessourceHandler("Y", yPort);
			yResH.Enqueue = true;
			zResH = new AttributeRessourceHandler("Z", zPort);
			zResH.Enqueue = true;
			
			xDisplacementResH = new AttributeRessourceHandler("XDisplacement", ControlPort);
			yDisplacementResH = new AttributeRessourceHandler("YDisplacement", ControlPort);
			zDisplacementResH = new AttributeRessourceHandler("ZDisplacement", ControlPort);
			
			xScalingResH = new AttributeRessourceHandler("XScaling", ControlPort);
			yScalingResH = new AttributeRessourceHandler("YScaling", ControlPort);
			zScalingResH = new AttributeRessourceHandler("ZScaling", ControlPort);
			
			dataSourcesResH = new AttributeRessourceHandler("DataSources", ControlPort);
			
			xDataSourceResH = new AttributeRessourceHandler("XDataSource", ControlPort);
			yDataSourceResH = new AttributeRessourceHandler("YDataSource", ControlPort);
			zDataSourceResH = new AttributeRessourceHandler("ZDataSource", ControlPort);
			
			// Marks the sources unset, so the first call to a DataSource setter skips Quiet and
			// only calls Listen.
			xDataSource.IsValid = false;
			yDataSource.IsValid = false;
			zDataSource.IsValid = false;
		}

		protected override void InitializeAxes()
		{
			// Default plain axes; the Y axis spans -500 to 500, while X and Z start at the origin
			// and run to 500. The DisplayMode setters rebuild each axis with these same vertices.
			xAxis = new DataSetVisualizer.Axis(default(Vertex), new Vertex(500, 0, 0), new Vertex(0, -1, -1), View, "X");
			yAxis = new DataSetVisualizer.Axis(new Vertex(0, -500, 0), new Vertex(0, 500, 0), new Vertex(-1, 0, 1), View, "Y");
			zAxis = new DataSetVisualizer.Axis(default(Vertex), new Vertex(0, 0, 500), new Vertex(-1, -1, 0), View, "Z");
			
			// The DisplayMode setters read all three axes' Dimensions, so they need these axes to
			// exist first.
			AxesOrigin.AddChildren(xAxis, yAxis, zAxis);
		}
		
		#endregion
		
		#region public methods

		public override void NewRessources(URL[] newRessources)
		{
			base.NewRessources(newRessources);
			
			// Only resources named "ChannelOutput" become selectable sources. There is no
			// duplicate check, so a URL reported twice is listed twice.
			for(int i = 0; i < newRessources.Length; i++)
			{
				if(newRessources[i].Ressource == "ChannelOutput")
				{
					dataSources.Add(newRessources[i]);
				}
			}
			// Advertised even when nothing was added, so listeners always get the current list.
			dataSourcesResH.Advertise();
		}

		public override void RessourcesLost(URL[] lostRessources)
		{
			base.RessourcesLost(lostRessources);
			
			for(int i = 0; i < lostRessources.Length; i++)
			{
				// A lost source that is in use clears that axis: the URL becomes invalid and the
				// mode drops to NONE, which puts a plain Axis in place of the old one.
				if(xDataSource.Equals(lostRessources[i]))
				{
					xDataSource = new URL();
					xDataSource.IsValid = false;
					XDisplayMode = DataSetVisualizer.DisplayModes.NONE;
				}
				if(yDataSource.Equals(lostRessources[i]))
				{
					yDataSource = new URL();
					yDataSource.IsValid = false;
					YDisplayMode = DataSetVisualizer.DisplayModes.NONE;
				}
				if(zDataSource.Equals(lostRessources[i]))
				{
					zDataSource = new URL();
					zDataSource.IsValid = false;
					ZDisplayMode = DataSetVisualizer.DisplayModes.NONE;
				}
				// List.Remove drops only the first matching entry, and does nothing if the URL was
				// never listed.
				dataSources.Remove(lostRessources[i]);
			}
			dataSourcesResH.Advertise();
		}

		#endregion

		#region properties		
		public List<URL> DataSources
		{
			get
			{
				return dataSources;
			}
			protected set
			{
			}
		}
		
		
		public URL XDataSource
		{
			get
			{
				return xDataSource;
			}
			// The old source is quieted only while it is valid. Listen is called for every new
			// value, whether or not it is valid.
			set
			{
				if(xDataSource.IsValid)
				{
					xPort.Quiet(xDataSource.Device, xDataSource.Ressource, "X");
				}
				xDataSource = value;
				xPort.Listen(xDataSource.Device, xDataSource.Ressource, "X");
			}
		}
		
		public URL YDataSource
		{
			get
			{
				return yDataSource;
			}
			set
			{
				if(yDataSource.IsValid)
				{
					yPort.Quiet(yDataSource.Device, yDataSource.Ressource, "Y");
				}
				yDataSource = value;
				yPort.Listen(yDataSource.Device, yDataSource.Ressource, "Y");
			}
		}
		
		public URL ZDataSource
		{
			get
			{
				return zDataSource;
			}
			set
			{
				if(zDataSource.IsValid)
				{
					zPort.Quiet(zDataSource.Device, zDataSource.Ressource, "Z");
				}
				zDataSource = value;
				zPort.Listen(zDataSource.Device, zDataSource.Ressource, "Z");
			}
		}
		
		
		public virtual DataSetTypes.DataSet X
		{
			get
			{
				return currentX;
			}
			set
			{
				// The field is volatile, so the render path sees the newest reference. With the
				// view frozen, the data set is stored but no redraw is forced.
				currentX = value;
				
				if(!freezed)
				{
					ForceDisplayUpdate();
				}
			}
		}
		
		public virtual DataSetTypes.DataSet Y
		{
			get
			{
				return currentY;
			}
			set
			{
				currentY = value;
				
				if(!freezed)
				{
					ForceDisplayUpdate();
				}
			}
		}
		
		public virtual DataSetTypes.DataSet Z
		{
			get
			{
				return currentZ;
			}
			set
			{
				currentZ = value;
				
				if(!freezed)
				{
					ForceDisplayUpdate();
				}
			}
		}
		
		public virtual float XDisplacement
		{
			get
			{
				return xAxis.Displacement;
			}
			set
			{
				// The getter reads the live axis, so a later DisplayMode change returns whatever
				// the new axis holds. The value is advertised after it is applied.
				xAxis.Displacement = value;
				xDisplacementResH.Advertise(value);
			}
		}
		
		public virtual float YDisplacement
		{
			get
			{
				return yAxis.Displacement;
			}
			set
			{
				yAxis.Displacement = value;
				yDisplacementResH.Advertise(value);
			}
		}
		
		public virtual float ZDisplacement
		{
			get
			{
				return zAxis.Displacement;
			}
			set
			{
				zAxis.Displacement = value;
				zDisplacementResH.Advertise(value);
			}
		}
		
		public virtual float XScaling
		{
			get
			{
				return xAxis.Scaling;
			}
			set
			{
				// Same pattern as the displacement setters: apply to the current axis, then
				// advertise on the control port.
				xAxis.Scaling = value;
				xScalingResH.Advertise(value);
			}
		}
		
		public virtual float YScaling
		{
			get
			{
				return yAxis.Scaling;
			}
			set
			{
				yAxis.Scaling = value;
				yScalingResH.Advertise(value);
			}
		}
		
		public virtual float ZScaling
		{
			get
			{
				return zAxis.Scaling;
			}
			set
			{
				zAxis.Scaling = value;
				zScalingResH.Advertise(value);
			}
		}
		
		
		public virtual DataSetVisualizer.DisplayModes XDisplayMode
		{
			get
			{
				return xAxisDisplayMode;
			}
			set
			{
				xAxisDisplayMode = value;
				
				// The new axis is built outside the lock. Only the dispose-and-replace step blocks
				// a running GetDisplayData.
				DataSetVisualizer.Axis newAxis;
				switch(xAxisDisplayMode)
				{
				case DataSetVisualizer.DisplayModes.NONE:
					newAxis = new DataSetVisualizer.Axis(default(Vertex), new Vertex(500, 0, 0), new Vertex(0, -1, -1), View, "X");
					break;
				case DataSetVisualizer.DisplayModes.HISTORY:
					newAxis = new DataSetVisualizer.HistoryAxis(default(Vertex), new Vertex(500, 0, 0), new Vertex(0, -1, -1), View, "X");
					break;
				case DataSetVisualizer.DisplayModes.INCREMENT:
					newAxis = new DataSetVisualizer.IncrementAxis(default(Vertex), new Vertex(500, 0, 0), new Vertex(0, -1, -1), View, "X");
					break;
				case DataSetVisualizer.DisplayModes.SAMPLE_MASTER:
					newAxis = new DataSetVisualizer.DataSetMasterAxis(default(Vertex), new Vertex(500, 0, 0), new Vertex(0, -1, -1), View, "X");
					break;
				case DataSetVisualizer.DisplayModes.SAMPLE_SLAVE:
					newAxis = new DataSetVisualizer.DataSetSlaveAxis(default(Vertex), new Vertex(500, 0, 0), new Vertex(0, -1, -1), View, "X");
					break;
				// Unlisted modes fall back to a plain Axis, the same as NONE.
				default:
					newAxis = new DataSetVisualizer.Axis(default(Vertex), new Vertex(500, 0, 0), new Vertex(0, -1, -1), View, "X");
					break;
				}
				
				lock(displayUpdateLock)
				{
					// The check covers the first assignment, before InitializeAxes has created an
					// axis.
					if(xAxis != null)
					{
						xAxis.Dispose();
					}
					
					xAxis = newAxis;
					AxesOrigin.AddChild(xAxis);
				}
				
				// The display type is the sum of the three axes' Dimensions, so a mode that adds
				// dimensions to one axis changes the overall display type.
				SetDisplayType(xAxis.Dimensions + yAxis.Dimensions + zAxis.Dimensions);
			}
		}

		public virtual DataSetVisualizer.DisplayModes YDisplayMode
		{
			get
			{
				return yAxisDisplayMode;
			}
			set
			{
				// Mirrors XDisplayMode, using the Y axis vertices from -500 to 500.
				yAxisDisplayMode = value;
				
				DataSetVisualizer.Axis newAxis;
				switch(yAxisDisplayMode)
				{
				case DataSetVisualizer.DisplayModes.NONE:
					newAxis = new DataSetVisualizer.Axis(new Vertex(0, -500, 0), new Vertex(0, 500, 0), new Vertex(-1, 0, 1), View, "Y");
					break;
				case DataSetVisualizer.DisplayModes.HISTORY:
					newAxis = new DataSetVisualizer.HistoryAxis(new Vertex(0, -500, 0), new Vertex(0, 500, 0), new Vertex(-1, 0, 1), View, "Y");
					break;
				case DataSetVisualizer.DisplayModes.INCREMENT:
					newAxis = new DataSetVisualizer.IncrementAxis(new Vertex(0, -500, 0), new Vertex(0, 500, 0), new Vertex(-1, 0, 1), View, "Y");
					break;
				case DataSetVisualizer.DisplayModes.SAMPLE_MASTER:
					newAxis = new DataSetVisualizer.DataSetMasterAxis(new Vertex(0, -500, 0), new Vertex(0, 500, 0), new Vertex(-1, 0, 1), View, "Y");
					break;
				case DataSetVisualizer.DisplayModes.SAMPLE_SLAVE:
					newAxis = new DataSetVisualizer.DataSetSlaveAxis(new Vertex(0, -500, 0), new Vertex(0, 500, 0), new Vertex(-1, 0, 1), View, "Y");
					break;
				default:
					newAxis = new DataSetVisualizer.Axis(new Vertex(0, -500, 0), new Vertex(0, 500, 0), new Vertex(-1, 0, 1), View, "Y");
					break;
				}

				lock(displayUpdateLock)
				{
					if(yAxis != null)
					{
						yAxis.Dispose();
					}

					yAxis = newAxis;
					AxesOrigin.AddChild(yAxis);
				}

				SetDisplayType(xAxis.Dimensions + yAxis.Dimensions + zAxis.Dimensions);
			}
		}

		public virtual DataSetVisualizer.DisplayModes ZDisplayMode
		{
			get
			{
				return zAxisDisplayMode;
			}
			set
			{
				// Mirrors XDisplayMode with the Z axis vertices.
				zAxisDisplayMode = value;
				
				DataSetVisualizer.Axis newAxis;
				switch(zAxisDisplayMode)
				{
				case DataSetVisualizer.DisplayModes.NONE:
					newAxis = new DataSetVisualizer.Axis(default(Vertex), new Vertex(0, 0, 500), new Vertex(-1, -1, 0), View, "Z");
					break;
				case DataSetVisualizer.DisplayModes.HISTORY:
					newAxis = new DataSetVisualizer.HistoryAxis(default(Vertex), new Vertex(0, 0, 500), new Vertex(-1, -1, 0), View, "Z");
					break;
				case DataSetVisualizer.DisplayModes.INCREMENT:
					newAxis = new DataSetVisualizer.IncrementAxis(default(Vertex), new Vertex(0, 0, 500), new Vertex(-1, -1, 0), View, "Z");
					break;
				case DataSetVisualizer.DisplayModes.SAMPLE_MASTER:
					newAxis = new DataSetVisualizer.DataSetMasterAxis(default(Vertex), new Vertex(0, 0, 500), new Vertex(-1, -1, 0), View, "Z");
					break;
				case DataSetVisualizer.DisplayModes.SAMPLE_SLAVE:
					newAxis = new DataSetVisualizer.DataSetSlaveAxis(default(Vertex), new Vertex(0, 0, 500), new Vertex(-1, -1, 0), View, "Z");
					break;
				default:
					newAxis = new DataSetVisualizer.Axis(default(Vertex), new Vertex(0, 0, 500), new Vertex(-1, -1, 0), View, "Z");
					break;
				}

				lock(displayUpdateLock)
				{
					if(zAxis != null)
					{
						zAxis.Dispose();
					}

					zAxis = newAxis;
					AxesOrigin.AddChild(zAxis);
				}

				SetDisplayType(xAxis.Dimensions + yAxis.Dimensions + zAxis.Dimensions);
			}
		}
		#endregion

		#region protected methods

		/// <summary>
		/// Live mode lets each axis build values from its current data set. Frozen mode only
		/// replays stored history at the given position. Both modes return one array per axis in X,
		/// Y, Z order.
		/// </summary>
		protected override float[][][] GetDisplayData(int position)
		{
			lock(displayUpdateLock)
			{
				if(!freezed)
				{
					// The sample count is the smallest BlocksLength among the non-null data sets.
					// For example, with X at 256, Y at 128 and Z null the count is 128. If all
					// three are null, 100 is used.
					int count = int.MaxValue;
					// The locals stop a concurrent setter from changing a data set between the
					// length check and CreateValues.
					DataSetTypes.DataSet x = currentX;
					DataSetTypes.DataSet y = currentY;
					DataSetTypes.DataSet z = currentZ;
					
					if(x != null && x.BlocksLength < count)
					{
						count = x.BlocksLength;
					}
					if(y != null && y.BlocksLength < count)
					{
						count = y.BlocksLength;
					}
					if(z != null && z.BlocksLength < count)
					{
						count = z.BlocksLength;
					}
					if(count == int.MaxValue)
					{
						count = 100;
					}
					
					xAxis.CurrentDataSet = x;
					yAxis.CurrentDataSet = y;
					zAxis.CurrentDataSet = z;
					
					xAxis.CreateValues(count);
					yAxis.CreateValues(count);
					zAxis.CreateValues(count);
				}
				else
				{
					// The position is clamped to each axis's history in turn, so it ends at the
					// smallest HistoryCount - 1. For example, position 10 with history counts 5, 8
					// and 12 becomes 4. An axis with an empty history makes it -1.
					if(position >= xAxis.HistoryCount)
					{
						position = xAxis.HistoryCount - 1;
					}
					if(position >= yAxis.HistoryCount)
					{
						position = yAxis.HistoryCount - 1;
					}
					if(position >= zAxis.HistoryCount)
					{
						position = zAxis.HistoryCount - 1;
					}
				}
			
				// Indices 0, 1 and 2 hold X, Y and Z, which match the values of AxisName below.
				float[][][] ret = new float[3][][];
				ret[0] = xAxis.GetValues(position);
				ret[1] = yAxis.GetValues(position);
				ret[2] = zAxis.GetValues(position);
				return ret;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Values equal the axis indices in the array that GetDisplayData returns.
	/// </summary>
	public enum AxisName : int
	{
		X = 0,
		Y = 1,
		Z = 2
	}
}
