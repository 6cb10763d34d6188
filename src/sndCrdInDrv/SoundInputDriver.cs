using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Microsoft.DirectX.DirectSound;

using DeviceDriver;
using DataSetTypes;

namespace sndCrdInDrv
{
	/// <summary>
	/// This is a class that represent a generic Sound Input Driver.
	/// It creates a driver based on DirectSound and countains the main methods
	/// and attributes to control the device.
	/// <pre>
	/// Default values
	/// ==============
	/// Sample rate = 11 kHz (11025)
	/// Bits per sample = 8 bits
	/// Channels = MONO (1 channel)
	/// Buffer size = 1024 samples
	/// </pre>
	/// </summary>
	public class SoundInputDriver
	{
		#region CONSTANTS

		// This constants determine default values for format, buffer size and controlling
		// effects (DirectSound functionality).
		// DO NOT MODIFY DEFAULT VALUES
		// For modifying format type and rest of attributes, see DirectSound developer
		// documentation.
		protected const Int32				DEFAULT_BUFFER_BYTES = 1024;
		protected const CaptureEffectDescription[]
										DEFAULT_CAPTURE_EFFECT_DESCRITPION = null;
		protected const Boolean				DEFAULT_CONTROL_EFFECTS = false;
		/// <summary>
		/// Equals the sample rate because one block (8-bit mono) is one byte per sample.
		/// </summary>
		protected const Int32				DEFAULT_AVERAGE_BYTES_PER_SECOND = 11025;
		protected const Int16				DEFAULT_BITS_PER_SAMPLE = 8;
		/// <summary>
		/// Channels times bits / 8: 1 * 8 / 8 = 1.
		/// </summary>
		protected const Int16				DEFAULT_BLOCK_ALIGN = 1;
		protected const Int32				DEFAULT_CHANNELS = 1;
		private const WaveFormatTag			DEFAULT_FORMAT_TAG = WaveFormatTag.Pcm;
		/// <summary>
		/// 220500 / 20 = 11025.
		/// </summary>
		protected const Int32				DEFAULT_SAMPLES_PER_SECOND = 220500 / 20;
		protected const Boolean				DEFAULT_WAVE_MAPPED = false;
		#endregion
		#region FIELDS

		// DirectSound variables
		protected DeviceInformation			devInfo = null;
		protected CaptureCaps				captureCaps = null;
		protected Capture					capture = null;
		protected CaptureBufferDescription	captureBufferDescription = null;
		protected CaptureBuffer				captureBuffer = null;
		protected Notify					notify = null;

		protected Thread					waitingThread = null;
		// Processing capabilities
		protected PcmSample					currentPcmSample;
		private NewPcmSampleHandler			OnNewPcmSampleEvent = null;
		protected Boolean					disposed = false;
		protected List<SoundInputChannel>	registeredSoundInputChannels = new List<SoundInputChannel>();
		protected AutoResetEvent			bufferFullEvent = new AutoResetEvent(false);

		protected DeviceDriver.States				state = DeviceDriver.States.Pause;
		protected static CaptureBufferDescription	defaultCaptureBufferDescription = InitializeDefaultCaptureBufferDescription();

		protected Object					objectLock = new Object();
		protected Object					sampleLock = new Object();
		protected Object					descriptionLock = new Object();
		
		#endregion
		#region CONSTRUCTORS

		/// <remarks>
		/// This is an internal constructor because it achieves more safety and control because it
		/// must be called only by the enumerator. This also allows multiple constructors with derivation
		/// of the specific implementation (Executable Platform constructor, Win32 constructor, etc).
		/// </remarks>
		
		protected internal SoundInputDriver(DeviceInformation devInfo)
		{
			this.devInfo = devInfo;
			capture = new Capture(devInfo.DriverGuid);
			captureCaps = capture.Caps;
			captureBufferDescription = InitializeDefaultCaptureBufferDescription(); // a description of its own

			// Runs before the thread starts and before any buffer exists, so StopAcquisition does
			// nothing and state Pause prevents a restart.
			if (captureCaps.Channels == 2)
				this.Channels = sndCrdInDrv.Channels.STEREO;

			// Background thread, so it does not keep the process alive. It only wakes once
			// StartAcquisition registers a notification on bufferFullEvent.
			waitingThread = new Thread(this.WaitForBufferFull);
			waitingThread.IsBackground = true;
			waitingThread.Start();
		}
		#endregion

		// Methods
		public virtual String Name { get { return devInfo.Description; } }

		/// <summary>
		///   PROPERTY: Returns the capabilities of the capturer.</summary>
		/// <remarks>
		///   The CaptureCaps expose the capabilities of the capturer of the current soundinput.</remarks>
		/// <value>
		///   The CaptureCaps object that represents the capabilities of the capturer.</value>

		public virtual CaptureCaps CaptureCaps { get { return captureCaps; } }

		/// <summary>
		///   METHOD: Dispose all resources from the soundInput and the underlying driver.</summary>
		/// <remarks>
		///   User must call this method when he has finished using the soundInput as to NOT have
		///   any memory leaks.</remarks>
		
		public virtual void Dispose() { Dispose(true); }

		/// <summary>
		///   METHOD: A method to allow the sound input to dispose its resources.</summary>
		protected virtual void Dispose(Boolean disposing)
		{
			// The flag makes repeated Dispose calls no-ops.
			if (!disposed)
			{
				disposed = true;
				if (disposing)
				{
					// Stop returns early if a channel is still started. The waiting thread is
					// aborted before the buffers it reads are disposed.
					this.Stop();
					waitingThread.Abort();
					lock (objectLock)
					{
						if (notify != null) notify.Dispose();
						if (captureBuffer != null) captureBuffer.Dispose();
					}
					capture.Dispose();
					// Closed last, after notify, which was given its handle, is disposed.
					bufferFullEvent.Close();
				}
			}
		}

		/// <summary>
		///   METHOD: Registers the soundInput channel with the soundInput.
		///   .</summary>
		/// <remarks>
		///   The method registers the sense in the list of active senses.
		///   </remarks>
		/// <param name="s">
		///   The soundInput channel that should be registered.</param>

		public void RegisterSoundInputChannel(SoundInputChannel s) { registeredSoundInputChannels.Add(s); }

		/// <summary>
		///   INTERNAL STATIC METHOD: Initializes default capture buffer description.</summary>
		private static CaptureBufferDescription InitializeDefaultCaptureBufferDescription()
		{
			CaptureBufferDescription captureBufferDescription = new CaptureBufferDescription();
			WaveFormat wf = captureBufferDescription.Format;
			captureBufferDescription.BufferBytes = DEFAULT_BUFFER_BYTES;
			captureBufferDescription.CaptureEffectDescription = DEFAULT_CAPTURE_EFFECT_DESCRITPION;
			captureBufferDescription.ControlEffects = DEFAULT_CONTROL_EFFECTS;
			wf.AverageBytesPerSecond = DEFAULT_AVERAGE_BYTES_PER_SECOND;
			wf.BitsPerSample = DEFAULT_BITS_PER_SAMPLE;
			wf.BlockAlign = DEFAULT_BLOCK_ALIGN;
			wf.Channels = DEFAULT_CHANNELS;
			wf.FormatTag = DEFAULT_FORMAT_TAG;
			wf.SamplesPerSecond = DEFAULT_SAMPLES_PER_SECOND;
			captureBufferDescription.WaveMapped = DEFAULT_WAVE_MAPPED;
			captureBufferDescription.Format = wf;
			return captureBufferDescription;
		}

		/// <summary>
		///   PROTECTED EVENT: An event handler to encapsulate calls for new samples.</summary>
		/// <value>
		///   The event handler a pcm sample using a {@link NewPcmSampleHandler}.</value>

		protected internal event NewPcmSampleHandler OnNewPcmSample
		{
			// Add and remove lock on this; the raise copies the delegate to a local first.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { OnNewPcmSampleEvent += value; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { OnNewPcmSampleEvent -= value; }
		}

		/// <summary>
		///   PROPERTY: Gets or sets the sample rate of the device input.</summary>
		/// <value>
		///   The rates object that represents the sample rate of the device.
		///   <example>
		///   <code>
		///   soundInput.CurrentRate = Rates.R_44KHz; // Sets a 44.1 KHz sample rate on the soundInput</code>
		///   </example>
		///   
		///   <example>
		///   <code>
		///   if (soundInput.CurrentRate == Rates.R_48 KHz) // The rate is the DAT 48 KHz
		///   {
		///   }</code>
		///   </example></value>
		///   
		public virtual Rates CurrentRate
		{
			get
			{
				WaveFormat wf = captureBufferDescription.Format;
				// Any rate outside these five throws, so every format set here must use one of
				// them.
				switch (wf.SamplesPerSecond)
				{
					case 11025:	return Rates.R_11KHz;
					case 22050:	return Rates.R_22KHz;
					case 44100:	return Rates.R_44KHz;
					case 48000:	return Rates.R_48KHz;
					case 96000:	return Rates.R_96KHz;
					default:	throw(new ArgumentException());
				}
			}
			set
			{
				// The applied rate is the highest among the requested value and the registered
				// channels, e.g. a request of 11025 with channels at 22050 and 44100 gives 44100.
				// An unchanged rate returns early and avoids a buffer rebuild.
				Rates minRate = value;
				Rates maxRate = Rates.R_96KHz;

				foreach (SoundInputChannel s in registeredSoundInputChannels)
				{
					if (s.CurrentRate > minRate) minRate = s.CurrentRate;
					if (s.CurrentRate < maxRate) maxRate = s.CurrentRate;
				}
				if (minRate == this.CurrentRate) return;
				
				StopAcquisition();
				lock (descriptionLock)
				{
					WaveFormat wf = captureBufferDescription.Format;
					// The cast assumes Rates values are the rate in Hz.
					wf.SamplesPerSecond = (Int32) minRate;
					// e.g. BlockAlign 2 (8-bit stereo) at 22050 gives 44100 bytes/s.
					wf.AverageBytesPerSecond = wf.BlockAlign * (Int32) minRate;
					captureBufferDescription.Format = wf;
				}
				if (state == DeviceDriver.States.Start)
					StartAcquisition();
			}
		}

		/// <summary>
		///   PROPERTY: Gets or sets the bits per sample of the device input.</summary>
		/// <value>
		///   The bits per sample object that represents the bits resolution of the samples provided by the device.
		///   <example>
		///   <code>
		///   soundInput.BitsPerSample = Bps.16Bits; // Sets a 16 bits resolution of the soundInput</code>
		///   </example>
		///   <example>
		///   <code>
		///   if (soundInput.BitsPerSample == Bps.8Bits) // The resolution is 8 bits per sample
		///   {
		///   }</code>
		///   </example>
		///   </value>
		/// 
		
		public virtual Bps BitsPerSample
		{
			get
			{
				WaveFormat wf = captureBufferDescription.Format;
				switch ((Int32) wf.BitsPerSample)
				{
					case 8:		return Bps.B_8Bits;
					case 16:	return Bps.B_16Bits;
					default:	throw(new ArgumentException());
				}
			}
			set
			{
				// The highest depth requested among the value and the channels wins. The cast
				// below assumes Bps values are the bit count.
				Bps minBits = value;
				WaveFormat wf;
				UInt32 bufSize;

				lock(registeredSoundInputChannels)
				{
					foreach (SoundInputChannel c in registeredSoundInputChannels)
						if (c.BitsPerSample > minBits) minBits = c.BitsPerSample;
				}
				if (minBits == this.BitsPerSample) return;

				StopAcquisition();
				lock (descriptionLock)
				{
					wf = captureBufferDescription.Format;
					// Read in samples before the depth changes. Reassigning it afterwards
					// recomputes BufferBytes, e.g. 1024 mono samples grow from 1024 to 2048 bytes
					// at 16 bits, subject to that setter's own checks.
					bufSize = BufferSize;
					wf.BitsPerSample = (Int16) minBits;
					// e.g. stereo at 16 bits gives 4 bytes per frame.
					wf.BlockAlign = (Int16) (wf.Channels * (Int16) minBits / 8);
					wf.AverageBytesPerSecond = wf.BlockAlign * wf.SamplesPerSecond;
					captureBufferDescription.Format = wf;
					// Helps prevent buffer fill accumulation
					BufferSize = bufSize;
				}
				if (state == DeviceDriver.States.Start)
					StartAcquisition();
			}
		}

		/// <summary>
		///   PROPERTY: Gets or sets the buffer size of the device input.</summary>
		/// <value>
		///   The number of samples in the buffer. The buffer is the container of samples that provide the hardware device.
		///   <example>
		///   <code>
		///   soundInput.BufferSize = 500; // Sets a 500 samples buffer size on the soundInput</code>
		///   </example>
		///   <example>
		///   <code>
		///   if (soundInput.BufferSize == 1024) // The buffer is 1024 samples
		///   {
		///   }</code>
		///   </example></value>
		/// 
		
		public virtual UInt32 BufferSize
		{
			get
			{
				WaveFormat wf;
				Int32 bufferBytes;

				lock (descriptionLock)
				{
					wf = captureBufferDescription.Format;
					bufferBytes = captureBufferDescription.BufferBytes;
				}
				// Bytes to frames, truncating: 4096 bytes of 16-bit stereo give 1024.
				return ((UInt32) bufferBytes) / ((UInt32) (wf.Channels * (wf.BitsPerSample / 8)));
			}
			set
			{
				// The early return compares only the largest registered channel size with the
				// current one; value is validated and applied only when they differ.
				UInt32 minBufferSize = 0;
				WaveFormat wf;
				
				lock(registeredSoundInputChannels)
				{
					foreach (SoundInputChannel s in registeredSoundInputChannels)
						if (s.BufferSize > minBufferSize) minBufferSize = s.BufferSize;
				}
				if (minBufferSize == this.BufferSize) return;

				// 128 itself passes; odd sizes and anything below 128 throw.
				if ((value < 128) || ((value % 2) == 1))
					throw new ArgumentOutOfRangeException("Buffer Size", "The buffer size must be even and higher than 128 samples");

				// Stop DirectSound buffer for changing it
				StopAcquisition();
				lock (descriptionLock)
				{
					wf = captureBufferDescription.Format;
					// e.g. 1024 samples of 16-bit stereo give 4096 bytes.
					captureBufferDescription.BufferBytes = (Int32) value * wf.Channels * (wf.BitsPerSample / 8);
				}
				if (state == DeviceDriver.States.Start)
					StartAcquisition();
			}
		}

		/// <summary>
		///   PROPERTY: Gets the state of the sound input.</summary>
		/// <value>
		///   The state of the sound input.</value>

		public virtual DeviceDriver.States State { get { return state; } }

		/// <summary>
		///   PROPERTY: Gets or sets the number of channels of the device input.</summary>
		/// <value>
		///   The channels.</value>

		public virtual Channels Channels
		{
			get
			{
				// Reported from the device caps rather than the format; only caps of exactly 1
				// channel read as MONO.
				if (captureCaps.Channels == 1)
					return sndCrdInDrv.Channels.MONO;
				else
					return sndCrdInDrv.Channels.STEREO;
			}
			protected set
			{
				// Stop DirectSound buffer for changing it
				StopAcquisition();
				lock (descriptionLock)
				{
					WaveFormat wf = captureBufferDescription.Format;
					wf.Channels = (Int16) value;
					wf.BlockAlign = (Int16) ((Int16) value * wf.BitsPerSample / 8);
					wf.AverageBytesPerSecond = wf.BlockAlign * wf.SamplesPerSecond;
					captureBufferDescription.Format = wf;
				}
				if (state == DeviceDriver.States.Start)
					StartAcquisition();
			}
		}

		/// <summary>
		///   PROPERTY: Gets the average bytes/s of the device.</summary>
		/// <value>
		///   Integer that represents the bytes/s of the device.</value>

		public UInt32 AverageBytesPerSecond { get { return (UInt32) captureBufferDescription.Format.AverageBytesPerSecond; } }

		/// <summary>
		///   PROPERTY: Gets the block align (the minimum dynamic of a sample) of the device.</summary>
		/// <value>
		///   Integer that represents the block align of the device.</value>

		public UInt16 BlockAlign { get { return (UInt16) captureBufferDescription.Format.BlockAlign; } }

		/// <summary>
		///   PROPERTY: Gets the Wave Format type of the device.</summary>
		/// <remarks>
		///   It can be PCM (wave of typed samples), ADPCM (wave of compressed samples) or MP3 (wave of MP3 chunks).</remarks>
		/// <value>
		///   String defining the type of wave output of the device.</value>

		public String WaveFormatType { get { return "PCM"; } }

		/// <summary>
		///   PROPERTY: Returns the current PCM sampling.</summary>
		/// <value>
		///   A pcm_sample object.</value>

		protected internal PcmSample CurrentPcmSample
		{
			get
			{
				lock (sampleLock)
				{
					return currentPcmSample;
				}
			}
		}

		/// <summary>
		///   METHOD: Start the soundInput capture.</summary>
		///   <seealso cref="Stop"/>

		public virtual void Start()
		{
			if (state == DeviceDriver.States.Start) return;
			StartAcquisition();
		}

		protected virtual void StartAcquisition()
		{
			// Locks are always taken descriptionLock then objectLock; setters hold descriptionLock
			// when they call StopAcquisition. Keeping this order avoids deadlock.
			lock (descriptionLock) // the buffer is replaced under the lock it is read under
			lock (objectLock)
			{
				// Test if the capture buffer is free
				try
				{
					// Notify wraps the buffer, so it is disposed first.
					if (notify != null) notify.Dispose();
					if (captureBuffer != null) captureBuffer.Dispose();
				}
				catch(NullReferenceException)
				{
				}

				// Allocate a capture buffer
				captureBuffer = new CaptureBuffer(captureBufferDescription, capture);
				notify = new Notify(captureBuffer);

				BufferPositionNotify[] bufferPositionNotify = new BufferPositionNotify[1];
				// A single notification at the last byte fires each time the buffer fills, e.g.
				// offset 1023 for a 1024-byte buffer.
				bufferPositionNotify[0].Offset = captureBufferDescription.BufferBytes - 1;
				bufferPositionNotify[0].EventNotifyHandle = bufferFullEvent.Handle;
				notify.SetNotificationPositions(bufferPositionNotify);
				// Looping capture keeps overwriting the same buffer; each notification reads it
				// whole.
				captureBuffer.Start(true);
				state = DeviceDriver.States.Start;
			}
		}
		
		/// <summary>
		///   METHOD: Stop the soundInput capture.</summary>
		///   <seealso cref="Start"/>
		
		public virtual void Stop()
		{
			// One channel's Stop cannot halt capture that another started channel still uses.
			foreach (SoundInputChannel s in registeredSoundInputChannels)
				if (s.State == DeviceDriver.States.Start)
					return;

			lock (objectLock)
			{
				// State leaves Start first, so setters running afterwards do not restart
				// acquisition.
				state = DeviceDriver.States.Pause;
			}
			StopAcquisition();
		}

		protected virtual void StopAcquisition()
		{
			lock (objectLock)
			{
				if (captureBuffer != null)
					captureBuffer.Stop();
			}
			return;
		}

		/// <summary>
		///   INTERNAL METHODS: Manage buffer full, invoke event when PCM sample is available from
		///   soundInput.</summary>

		protected virtual void WaitForBufferFull()
		{
			while (true)
			{
				// Loops until Dispose aborts the thread.
				bufferFullEvent.WaitOne();
				Int32 bufferBytes;
				MemoryStream ms;
				PcmSample ps;

				// Held during the read, so the format fields and the buffer come from the same
				// description.
				lock (descriptionLock)
				{
					bufferBytes = captureBufferDescription.BufferBytes;

					ps.length = BufferSize;
					ps.rate = CurrentRate;
					ps.bps = BitsPerSample;
					ps.blockAlign = BlockAlign;
					ps.channels = Channels;
					ms = new MemoryStream();
	
					// Every subscriber gets this same stream, called in turn on this thread, and
					// must set its position before reading.
					captureBuffer.Read(0, ms, bufferBytes, LockFlag.None);
				}
				ps.sample = ms;
				// Stored before handlers run, so CurrentPcmSample already returns this buffer
				// during their calls.
				lock (sampleLock) currentPcmSample = ps;
				// The local copy keeps a concurrent remove from nulling the delegate between the
				// check and the call.
				NewPcmSampleHandler handler = OnNewPcmSampleEvent;
				if (handler != null)
					handler.Invoke(ps);
			}
		}
	}
}
