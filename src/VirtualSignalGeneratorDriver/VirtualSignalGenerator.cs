/*
 * Produces a repeating byte waveform and publishes it as a DataSet. A background thread waits on
 * an auto-reset event, reads the current settings, builds one period with the selected generator,
 * tiles it to the requested length and stores the result. A timer fires every intervalMs and,
 * while the driver is started, passes the stored DataSet through the OutputSignal setter, which
 * advertises it. Setters that change the waveform's shape signal the event so the next waveform
 * uses the new values.
 */
using System;
using System.Threading;
using Elements;
using DataSetTypes;
using Driver;

namespace VirtualSignalGeneratorDriver {
	public class VirtualSignalGeneratorEnumerator : Enumerator {
		#region implemented abstract members of Enumerator

		protected override void FindDevices () { }

		/// <summary>
		/// The id is ignored, so each call returns a new generator instance.
		/// </summary>
		public override AbstractDriver GetDriver (uint id)
		{
			return new VirtualSignalGenerator ();
		}

		#endregion
	}

	public class VirtualSignalGenerator : AbstractDriver {
		private IPort outputPort;
		private RessourceHandler outputSignalResH, lowRefResH, upRefResH, signalTypeResH,
			samplesPerPeriodResH, periodLengthMsResH, intervalMsResH;
		protected Timer timer;
		/// <summary>
		/// Volatile because the generator thread writes it and the timer callback reads it.
		/// </summary>
		private volatile DataSet outputSignal;

		private SignalType signalType = SignalType.NONE;
		private ISignalGenerator signal = new Sine();

		protected Type sampleType = typeof(byte);
		private AutoResetEvent generateEvent;
		private int intervalMs = 100;
		private int samplesPerPeriod = 100;
		private int periodLengthMs = 10;
		private int numberOfSamples = 1000;
		private float lowerRef = -1, upperRef = 1;
		private Thread signalGeneratorThread;

		public VirtualSignalGenerator() : base("VirtualSignalGenerator") {
			// Starts signalled, so the generator thread builds a first waveform at once, without
			// any setter being called.
			generateEvent = new AutoResetEvent (true);
			timer = new Timer(TimerCallBack);
			// A due time of 0 runs the callback immediately, then every intervalMs.
			timer.Change (0, this.intervalMs);
			signalGeneratorThread = new Thread (GenerateSignal);
			signalGeneratorThread.IsBackground = true;
			signalGeneratorThread.Start ();
		}

		#region implemented abstract members of AbstractDriver

		protected override void InitElement ()
		{
			base.InitElement ();
			this.outputPort = new Port (this, "OutputPort");
			this.outputSignalResH = new AttributeRessourceHandler ("OutputSignal", outputPort);	
			this.lowRefResH = new AttributeRessourceHandler("LowerReference", this.ControlPort);
			this.upRefResH = new AttributeRessourceHandler("UpperReference", this.ControlPort);
			this.signalTypeResH = new AttributeRessourceHandler("SignalType", this.ControlPort);
		}

		#endregion

		protected override void DisposeElement ()
		{
			base.DisposeElement ();
			signalGeneratorThread.Abort ();
		}

		public IPort OutputPort {
			get { return outputPort; }
		}

		public DataSet OutputSignal {
			get { return outputSignal; }
			set {
				outputSignal = value;
				outputSignalResH.Advertise (value);
			}
		}
		public SignalType SignalType {
			get { return signalType; }
			set {
				signalType = value;
				// NONE and values without a case (SAWTOOTH, DC and the rest) keep the previous
				// generator, but still trigger regeneration and are advertised.
				switch(signalType) {
				case SignalType.SINE:
					signal = new Sine ();
					break;
				case SignalType.COSINE:
					signal = new Cosine ();
					break;
				case SignalType.SQUARE:
					signal = new Square ();
					break;
				case SignalType.TRIANGLE:
					signal = new Triangle ();
					break;
				default:
					break;
				}
				generateEvent.Set ();
				this.signalTypeResH.Advertise (value);
			}
		}

		public int IntervalMs {
			get { return intervalMs; }
			set {
				intervalMs = value; 
				// Only restarts the timer with an immediate tick; the waveform is not rebuilt.
				timer.Change (0, value);
			}
		}
		public int SamplesPerPeriod {
			get { return samplesPerPeriod; }
			set { 
				samplesPerPeriod = value; 
				generateEvent.Set ();
			}
		}
		public int PeriodLengthMs {
			get { return periodLengthMs; }
			set { 
				periodLengthMs = value; 
				generateEvent.Set ();
			}
		}
		public int NumberOfSamples {
			get { return numberOfSamples; }
			set { 
				numberOfSamples = value;
				generateEvent.Set ();
			}
		}
		public float LowerReference {
			get { return lowerRef; }
			set { 
				lowerRef = value;
				// Patches the current DataSet in place. The next generated DataSet reads the new
				// value, but this setter does not itself trigger regeneration.
				if (outputSignal != null) {
					outputSignal.SlaveParameter.Lower = lowerRef;
				}
				this.lowRefResH.Advertise (value); 
			}
		}
		public float UpperReference {
			get { return upperRef; }
			set { 
				upperRef = value; 
				if (outputSignal != null) {
					outputSignal.SlaveParameter.Upper = upperRef;
				}
				this.upRefResH.Advertise (value); 
			}
		}

		private void GenerateSignal() {
			while(true) {
				generateEvent.WaitOne ();
				byte[] samples, int_samples;
				{
					// Each setting is read once here, so it stays fixed while the loops below run.
					ISignalGenerator  tmp_signalType = signal;
					int tmp_samplesPerPeriod = samplesPerPeriod;
					int tmp_periodLengthMs = periodLengthMs;
					int tmp_numberSamples = numberOfSamples;
					float tmp_lowReference = lowerRef, tmp_upReference = upperRef;

					int_samples = tmp_signalType.GenerateSignal (tmp_samplesPerPeriod);
					samples = new byte[tmp_numberSamples];

					// j wraps at samplesPerPeriod to repeat the period. With the defaults of 100
					// and 1000, the period is copied ten times.
					for (int i = 0, j = 0; i < tmp_numberSamples; i++, j++) {
						if (j > tmp_samplesPerPeriod - 1) {
							j = 0;
						}
						samples [i] = int_samples [j];
					}
					// Time span = periodLengthMs × numberOfSamples / samplesPerPeriod, so the
					// defaults give 10 × 1000 / 100 = 100. This assigns the field directly, so
					// nothing is advertised until the timer's next tick.
					outputSignal = new DataSet (samples, new Parameter<float> ((float)tmp_periodLengthMs * tmp_numberSamples / tmp_samplesPerPeriod, 0, "Seconds"),
						new Parameter<float> (tmp_upReference, tmp_lowReference, "Volts"), 1);
					Thread.Sleep (0);
				}
			}
		}

		public virtual void TimerCallBack(Object state) {
			// Ticks are ignored until the driver is in the STARTED state.
			if (!(this.State.Equals (Driver.States.STARTED))) {
				return;
			}

			if (outputSignal != null) {
				OutputSignal = outputSignal;
			}
		}
	}

	internal struct Sine: ISignalGenerator {
		public byte[] GenerateSignal(int samples) {
			var output = new byte[samples];
			double increment = 2.0 * Math.PI / samples;

			for (int j = 0; j < samples; j++) {
				// Scales −1..1 to 0..254. A peak of 1 gives 254, and a trough of −1 gives 0.
				output [j] = (byte)(Math.Sin (increment * j) * 127 + 127);
			}
			return output;
		}
	}

	internal struct Cosine: ISignalGenerator {
		public byte[] GenerateSignal(int samples) {
			var output = new byte[samples];
			double increment = 2.0 * Math.PI / samples;

			for (int j = 0; j < samples; j++) {
				output [j] = (byte)(Math.Cos (increment * j) * 127 + 127);
			}
			return output;
		}
	}

	internal struct Triangle: ISignalGenerator {
		public byte[] GenerateSignal(int samples) {
			var output = new byte[samples];
			// The first half rises and the second half falls from 255. For 100 samples the
			// increment is 5.1, so index 49 gives 249. With an odd count the last element stays 0.
			float increment = (255f * 2f) / samples;

			for (int j = 0; j < samples / 2; j++) {
				output [j] = (byte)(increment * j);
			}
			for (int j = 0; j < samples / 2; j++) {
				output [j + (samples / 2)] = (byte)(255f - (increment * j));
			}
			return output;
		}
	}

	internal struct Square: ISignalGenerator {
		public byte[] GenerateSignal(int samples) {
			var output = new byte[samples];
			// Odd counts put the extra sample in the high (255) half. For example, 5 samples give
			// 0,0,255,255,255.
			for (int j = 0; j < samples/2; j++) {
				output[j] = 0;
			}
			for (int j = samples/2; j < samples; j++) {
				output[j] = 255;
			}
			return output;
		}
	}

	internal interface ISignalGenerator {
		byte[] GenerateSignal (int samples);
	}

	public enum SignalType {
		NONE = 0,
		SINE,
		COSINE,
		SQUARE,
		TRIANGLE,
		SAWTOOTH,
		DC,
		RAMP,
		FILE,
		MATH,
		ARRAY
	};
}
