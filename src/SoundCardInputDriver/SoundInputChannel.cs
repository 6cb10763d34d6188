/*
 * Exposes one channel of a DirectSound capture device as a driver element. Each channel subscribes
 * to its owner's new-buffer event and, while started, picks its own interleaved samples out of the
 * shared PCM buffer. It drops samples down to its own rate and advertises the result on its sample
 * port. Changing any channel setting pushes it to the owner, which recomputes one capture format
 * from all its channels.
 */
using System;
using Driver;
using Microsoft.DirectX.DirectSound;
using System.IO;
using Elements;
using DataSetTypes;

namespace SoundCardInputDriver {
  public class SoundInputChannel : AbstractDriver {
    protected SoundInputDriver owner;

    /// <summary> Current "read from the sound card"-Rate of this channel.
    /// </summary>
    protected Rates currentRate;

    /// <summary> Current number of bits per sample of this channel.
    /// </summary>
    protected Bps bitsPerSample;

    /// <summary> Current buffer size of this channel.
    /// </summary>
    protected int bufferSize;

    /// <summary> Current pcm sample of this channel.
    /// </summary>
    protected PcmSample currentPcmSample;
    protected volatile bool invalid = false;
    protected object sampleLock = new object();
    protected DataSet analogSample;

    protected Port samplePort;

    private RessourceHandler currentRateResH;
    private RessourceHandler bufferSizeResH;
    private RessourceHandler bitsPerSampleResH;
    private RessourceHandler sampleResH;


    /// <summary> Generate an instance of the SoundInputChannel class.
    /// </summary>
    protected internal SoundInputChannel(SoundInputDriver owner, uint channelNumber)
        : base(owner.Name + "_Ch_" + (channelNumber + 1))
    {
      this.interfaceNumber = channelNumber;
      this.owner = owner;
      // Subscribing here delivers every buffer the owner reads to this channel, even before Start;
      // NewPcmSample filters by state.
      owner.OnNewPcmSample += new NewPcmSampleHandler(NewPcmSample);
      // Initial settings are copied from the owner's shared format, so a new channel starts out
      // matching what the card captures.
      currentRate = owner.CurrentRate;
      bufferSize = owner.BufferSize;
      bitsPerSample = owner.BitsPerSample;
    }

    #region  Element & Ressource defining utility functions

    protected override void InitElement() {
      base.InitElement();

      #region Ports
      samplePort = new Port(this, "SamplePort");
      #endregion

      #region Ressources
      currentRateResH = new AttributeRessourceHandler("CurrentRate", this.controlPort);
      bufferSizeResH = new AttributeRessourceHandler("BufferSize", this.controlPort);
      bitsPerSampleResH = new AttributeRessourceHandler("BitsPerSample", this.controlPort);

      sampleResH = new AttributeRessourceHandler("Sample", this.samplePort);
      sampleResH.Enqueue = true;
      sampleResH.BlockOnInvoke = true;
      #endregion
    }

    #endregion

    #region Getters/Setters

    public virtual Rates CurrentRate {
      get { return currentRate; }
      set {
        lock (propertiesLock) {
          currentRate = value;
        }
        // The owner ignores the passed value and recomputes its format from every registered
        // channel, so this field must be written before the call.
        owner.CurrentRate = value;
        currentRateResH.Advertise(value);
      }
    }

    public virtual int BufferSize {
      get { return bufferSize; }
      set {
        lock (propertiesLock) {
          bufferSize = value;
        }
        owner.BufferSize = value;
        bufferSizeResH.Advertise(bufferSize);
      }
    }

    public virtual Bps BitsPerSample {
      get { return bitsPerSample; }
      set {
        lock (propertiesLock) {
          bitsPerSample = value;
        }
        owner.BitsPerSample = value;
        bitsPerSampleResH.Advertise(value);
      }
    }

    public virtual Port SamplePort {
      get { return samplePort; }
    }


    public virtual DataSet Sample {
      get { return analogSample; }
    }
    #endregion

    /// <summary>Called when the soundcard sent out a new packet of data
    /// </summary>
    protected virtual void NewPcmSample(PcmSample sample) {
      lock (objectLock) {
        // Buffers arriving while stopped are dropped before any conversion.
        if (state == States.STOPPED) { return; }
      }

      lock (sampleLock) {
        currentPcmSample = sample;
      }
      invalid = true;

      analogSample = Convert(currentPcmSample);
      sampleResH.Advertise(analogSample);
    }

    #region AbstractDriver Member

    public override void Start() {
      lock (objectLock) {
        state = States.STARTED;
      }
      // Reassigning each property pushes this channel's settings to the owner and re-advertises
      // them, so the owner's format includes this channel before capture begins.
      BitsPerSample = bitsPerSample;
      BufferSize = bufferSize;
      CurrentRate = currentRate;
      owner.Start();
    }

    public override void Stop() {
      lock (objectLock) {
        state = States.STOPPED;
      }
      // The owner keeps capturing while any other registered channel is still started.
      owner.Stop();
    }

    #endregion

    /// <summary> Converts pcm data to analog data.
    /// </summary>
    /// <param name="s">Sample of pcm data.</param>
    protected virtual DataSet Convert(PcmSample s) {
      // Calculate bytes between converted samples
      int skip = 0;
      // skip is the byte distance between two kept samples in the interleaved card stream: rate
      // ratio times bytes per sample times channel count, so a 44100 Hz, 16-bit stereo buffer read
      // by an 11025 Hz channel gives 4 * 2 * 2 = 16. start picks this channel's slot in the first
      // frame, e.g. 2 bytes for the second channel.
      int start; //Startposition in the stream
      int bytePerSample = (int)bitsPerSample / 8;

      // Adjust sample rate
      skip += (int)s.rate / (int)currentRate;
      // Adjust sample size
      skip *= (int)s.bps / 8;
      // Adjust channel number
      skip *= (int)s.channels;

      // Calulate startposition in memorystream
      start = (int)((int)s.bps / 8 * interfaceNumber);

      int copyctr;
      // copyctr is the number of output samples: the configured buffer size, or fewer when the
      // card buffer is shorter, e.g. 256 bytes with skip 16 give at most 16.
      if (skip * bufferSize > s.length) {
        copyctr = s.length / skip;
      } else {
        copyctr = bufferSize;
      }

      s.sample.Position = start;
      byte[] nsample = new byte[bufferSize * bytePerSample];
      byte[] osample = new byte[s.sample.Length];
      s.sample.Read(osample, 0, copyctr * skip - start);
      int i = 0; int j = 0;

      // Each step copies one output sample of one or two bytes and jumps skip bytes ahead in the
      // source, keeping every ratio-th frame without averaging.
      while (i < copyctr * bytePerSample) {
        nsample[i] = osample[j];
        if (bitsPerSample == Bps.B_16Bits) {
          nsample[i + 1] = osample[j + 1];
        }
        i += bytePerSample;
        j += skip;
      }

      // The time parameter is copyctr samples at this channel's rate, e.g. 128 samples at 11025 Hz
      // give about 0.0116 seconds; the amplitude range is fixed at plus or minus 0.7 volts.
      return new DataSet(nsample, new Parameter<float>(1f / (int)currentRate * copyctr, 0f, "Seconds"), new Parameter<float>(0.7f, -0.7f, "Volts"), (ushort)bytePerSample);
    }
  }

  #region Enums

  /// <summary>Value type representing the sample rate.</summary>
  public enum Rates {
    /// <summary>
    /// Values are the rates in hertz, so the int casts used in the arithmetic yield samples per
    /// second.
    /// </summary>
    R_11KHz = 11025,
    R_22KHz = 22050,
    R_44KHz = 44100,
    R_48KHz = 48000,
    R_96KHz = 96000
  }

  /// <summary>Value type representing the sample size.</summary>
  public enum Bps {
    /// <summary>
    /// Values are bit counts, so dividing by 8 gives bytes per sample.
    /// </summary>
    B_8Bits = 8,
    B_16Bits = 16
  }

  /// <summary>Value type representing the channel number.</summary>
  public enum Channels {
    MONO = 1,
    STEREO = 2
  }
  #endregion

  #region PcmSample
  public delegate void NewPcmSampleHandler(PcmSample currentSample);

  /// <summary>
  /// One captured buffer: length is its byte count, blockAlign the bytes per frame, sample the
  /// interleaved PCM bytes.
  /// </summary>
  public struct PcmSample {
    public Rates rate;
    public Bps bps;
    public ushort blockAlign;
    public int length;
    public Channels channels;
    public MemoryStream sample;
  }
  #endregion

}
