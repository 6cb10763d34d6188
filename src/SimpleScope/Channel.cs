/*
 * Feeds one selectable signal source through a performance filter and then a trigger into the
 * channel's own output port. The list of candidate sources starts with the virtual signal
 * generator's resources, grows with newly announced "Sample" resources and shrinks as resources
 * are lost. Setting Source switches which source the filter listens to. A shared static counter
 * numbers the channels.
 */
using Elements;
using SignalProcessing;
using DataSetTypes;
using System.Collections.Generic;
using VirtualSignalGeneratorDriver;
using Driver;

namespace SimpleScope
{
	public class Channel : Element
	{
		static private uint channels;
		private IPort channelOutputPort;
		private Trigger trigger = new Trigger("Trigger");
		private PerformanceFilter performanceFilter = new PerformanceFilter("PerformanceFilter");
		/// <summary>
		/// Field initializers run before the base constructor, so the first channel gets number 0,
		/// and "Channel"+channels then names it "Channel1".
		/// </summary>
		private uint channelNumber=channels++;
		private List<URL> dataSources = new List<URL>();
		private VirtualSignalGenerator virtualSignalGenerator= new VirtualSignalGenerator();
		
		private URL sourceURL;
		
		private DataSet channelOutput;
		private RessourceHandler channelOutputResH;
		private RessourceHandler sourceResH;
		private int source;
		
		public Channel() : base("Channel"+channels)
		{
			dataSources.AddRange(virtualSignalGenerator.OutputPort.AvailableRessources);
			sourceURL.IsValid=false;
		}

		protected override void InitElement()
		{
			base.InitElement();
			channelOutputPort = new Port(this, "ChannelOutput");
			channelOutputResH=new AttributeRessourceHandler("ChannelOutput",this.channelOutputPort);
			// Wires the chain: the filter's output feeds the trigger, and the trigger's output
			// becomes the channel output.
			this.trigger.SignalInputPort.Listen(this.performanceFilter.SignalOutputPort,"OutputSignal","InputSignal");
			channelOutputPort.Listen(this.trigger.SignalOutputPort,"OutputSignal","ChannelOutput");
			sourceResH=new AttributeRessourceHandler("Source",this.controlPort);
		}
		
		public override void NewRessources(URL[] newRessources) {
			base.NewRessources (newRessources);
			for(int i=0;i<newRessources.Length;i++) {
				// Only "Sample" resources become selectable sources.
				if(newRessources[i].Ressource=="Sample") {
					this.dataSources.Add(newRessources[i]);
				}
			}
		}
		
		public override void RessourcesLost(URL[] lostRessources) {
			base.RessourcesLost (lostRessources);
			for(int i=0;i<lostRessources.Length;i++) {
				this.dataSources.Remove(lostRessources[i]);
			}
		}
		
		public DataSet ChannelOutput {
			get {
				return channelOutput;
			}
			set {
				this.channelOutput = value;
				this.channelOutputResH.Advertise(value);
			}
		}
		
		public IPort ChannelOutputPort {
			get {
				return this.channelOutputPort;
			}
		}
		
		public uint Number{
			get {
				return channelNumber;
			}
		}
		
		public Trigger Trigger {
			get {
				return this.trigger;
			}
		}
		
		public PerformanceFilter PerformanceFilter {
			get {
				return this.performanceFilter;
			}
		}
		
		public URL SourceURL {
			get {return sourceURL;}
		}
				
		public List<URL>DataSources {
			get {
				return dataSources;
			}
		}
		
		public int Source {
			get { return source; }
			set {
				// Unsubscribe from the previous source first so the filter never listens to two
				// sources.
				if(this.sourceURL.IsValid) {
					this.performanceFilter.SignalInputPort.Quiet(this.sourceURL.Device,this.sourceURL.Ressource,"InputSignal");
				}
				source=value;
				if(source!=0) {
					// Source is one-based into DataSources and 0 means none, so value must lie
					// between 0 and DataSources.Count.
					sourceURL=dataSources[value-1];
					((AbstractDriver)sourceURL.Device.Owner).Start();
					this.performanceFilter.SignalInputPort.Listen(sourceURL.Device,sourceURL.Ressource,"InputSignal");
				}
				this.sourceResH.Advertise(value);
			}
		}
		
		protected override void DisposeElement() {
			base.DisposeElement();
			this.trigger.Dispose();
			this.performanceFilter.Dispose();
			channelOutputPort.Dispose();
			// The counter drops only when the highest-numbered channel is disposed; with channels
			// at 3, disposing channel 2 makes it 2.
			if(this.channelNumber+1==channels) {
				channels--;
			}
		}
	}
}
