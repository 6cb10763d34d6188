/*
 * Wraps one DirectSound capture device and feeds one looping capture buffer to all channels
 * registered on it. A background thread waits for the buffer-full notification, copies the buffer
 * into a PcmSample and raises OnNewPcmSample, whose handlers run on that thread.
 * UpdateAcquisitionParameters merges the channels' settings into one format and rebuilds the
 * buffer when started. descriptionLock guards the format fields shared by the rebuild and the
 * reader thread.
 */
using System;
using System.Collections.Generic;
using Driver;
using Microsoft.DirectX.DirectSound;
using System.Threading;
using System.IO;

namespace SoundCardInputDriver {
  public class SoundInputDriver {
    protected DeviceInformation devInfo;
    protected CaptureCaps captureCaps;
    protected Capture capture;
    protected CaptureBufferDescription captureBufferDescription;
    protected CaptureBuffer captureBuffer;
    protected Notify notify;
    protected AutoResetEvent bufferFullEvent = new System.Threading.AutoResetEvent(false);
    protected Thread waitingThread;
    protected PcmSample currentPcmSample;

    protected States state = States.STOPPED;
    protected bool disposed = false;

    protected object objectLock = new object();
    protected object sampleLock = new object();
    protected object descriptionLock = new object();

    protected List<SoundInputChannel> registeredSoundInputChannels
        = new List<SoundInputChannel>();

    protected internal event NewPcmSampleHandler OnNewPcmSample;

    protected internal SoundInputDriver(DeviceInformation devInfo) {
      this.devInfo = devInfo;
      this.capture = new Capture(devInfo.DriverGuid);
      this.captureCaps = capture.Caps;
      // Channels defaults to MONO, so only a device reporting exactly two channels is captured as
      // stereo.
      if (captureCaps.Channels == 2) {
        channels = Channels.STEREO;
      }
      // The reader thread starts at once and blocks on bufferFullEvent until a capture buffer
      // signals; being a background thread, it does not keep the process alive.
      waitingThread = new Thread(new ThreadStart(WaitForBufferFull));
      waitingThread.IsBackground = true;
      waitingThread.Start();
    }

    #region Descriptive properties

    public virtual string Name {
      get { return devInfo.Description; }
    }
    #endregion

    #region IDisposable Member

    public virtual void Dispose() {
      Dispose(true);
    }

    protected virtual void Dispose(bool disposing) {
      // The flag makes repeated Dispose calls do nothing.
      if (!disposed) {
        disposed = true;
        if (disposing) {
          Stop();
          if (captureBuffer != null) { captureBuffer.Dispose(); }
          capture.Dispose();
          if (notify != null) { notify.Dispose(); }
        }
      }
    }

    #endregion

    public void RegisterSoundInputChannel(SoundInputChannel s) {
      registeredSoundInputChannels.Add(s);
    }

    public bool Disposed {
      get { return disposed; }
    }

    private Rates rate = Rates.R_11KHz;
    private Bps bitsPerSample = Bps.B_8Bits;
    private int bufferSize = 128;
    private Channels channels = Channels.MONO;

    public virtual Rates CurrentRate {
      get { return rate; }
      // The assigned value is not stored; the format is recomputed from all registered channels,
      // each of which has already written its own field.
      protected internal set { UpdateAcquisitionParameters(); }
    }

    public virtual Bps BitsPerSample {
      get { return bitsPerSample; }
      protected internal set { UpdateAcquisitionParameters(); }
    }

    public virtual int BufferSize {
      get { return bufferSize; }
      protected internal set { UpdateAcquisitionParameters(); }
    }

    public virtual States State {
      get { return state; }
    }

    public virtual Channels Channels {
      get { return channels; }
      protected internal set { UpdateAcquisitionParameters(); }
    }

    public ushort BlockAlign {
      get { return (ushort)captureBufferDescription.Format.BlockAlign; }
    }


    protected internal PcmSample CurrentPcmSample {
      get {
        PcmSample ret;
        lock (sampleLock) {
          // PcmSample is a struct, so the copy taken under the lock stays consistent even if the
          // reader thread replaces the field afterwards.
          ret = currentPcmSample;
        }
        return ret;
      }
    }


    protected virtual void UpdateAcquisitionParameters() {
      int newBufferSize = 0;
      Bps newBitsPerSample = Bps.B_8Bits;
      Rates newRate = Rates.R_11KHz;
      // threads must not modify rate/bufferSize of their channels
      lock (registeredSoundInputChannels) {
        // Rate and sample size are maxima over channels; the buffer size scales each channel's
        // buffer by the highest rate so far over its own rate so it spans the same time, e.g.
        // 44100 Hz with 64 then 11025 Hz with 100 give 64, then 4 * 100 = 400 frames.
        foreach (SoundInputChannel s in registeredSoundInputChannels) {
          if (s.BitsPerSample > newBitsPerSample) {
            newBitsPerSample = s.BitsPerSample;
          }
          if (s.CurrentRate > newRate) {
            newRate = s.CurrentRate;
          }
          if ((int)newRate / (int)s.CurrentRate * s.BufferSize > newBufferSize) {
            newBufferSize = (int)newRate / (int)s.CurrentRate * s.BufferSize;
          }
        }
      }

      lock (descriptionLock) {
        this.bufferSize = newBufferSize;
        this.bitsPerSample = newBitsPerSample;
        this.rate = newRate;
      }

      // The buffer is stopped before any rebuild and recreated with the new format only while the
      // driver is started.
      StopAcquisition();
      if (state == States.STARTED) { StartAcquisition(); }
    }

    public virtual void Start() {
      if (state == States.STARTED) {
        return;
      }
      state = States.STARTED;

      // state is set first because UpdateAcquisitionParameters restarts capture only when it reads
      // STARTED.
      UpdateAcquisitionParameters();
    }

    protected virtual void StartAcquisition() {
      captureBufferDescription = new CaptureBufferDescription();
      WaveFormat waveFormat = new WaveFormat();

      lock (descriptionLock) // the buffer is replaced under the lock it is read under
      lock (objectLock) {
        // Frames times bytes per sample times channels, e.g. 128 frames of 16-bit stereo give 512
        // bytes.
        captureBufferDescription.BufferBytes = bufferSize * ((int)bitsPerSample / 8) * (int)channels;

        waveFormat.AverageBytesPerSecond = (int)rate * ((int)bitsPerSample / 8) * (int)channels;
        waveFormat.BitsPerSample = (System.Int16)bitsPerSample;
        waveFormat.BlockAlign = (System.Int16)((System.Int16)bitsPerSample / 8 * (System.Int16)channels);
        waveFormat.Channels = (System.Int16)channels;
        waveFormat.FormatTag = WaveFormatTag.Pcm;
        waveFormat.SamplesPerSecond = (int)rate;
        captureBufferDescription.WaveMapped = false;

        captureBufferDescription.Format = waveFormat;

        try {
          if (notify != null) { notify.Dispose(); }
          if (captureBuffer != null) { captureBuffer.Dispose(); }
        } catch (NullReferenceException) { }

        captureBuffer = new CaptureBuffer(captureBufferDescription, capture);
        notify = new Notify(captureBuffer);

        BufferPositionNotify[] p = new BufferPositionNotify[1];
        // A single notification at the last byte signals bufferFullEvent each time capture fills
        // the buffer.
        p[0].Offset = captureBufferDescription.BufferBytes - 1;
        p[0].EventNotifyHandle = bufferFullEvent.Handle;
        notify.SetNotificationPositions(p);

        // Looping capture keeps the buffer running, so the notification repeats on every pass.
        captureBuffer.Start(true);
        state = States.STARTED;
      }
    }

    public virtual void Stop() {
      foreach (SoundInputChannel s in registeredSoundInputChannels) {
        if (s.State == States.STARTED) {
          return;
        }
      }
      lock (objectLock) {
        state = States.STOPPED;
      }
      StopAcquisition();
    }

    protected virtual void StopAcquisition() {
      lock (objectLock) {
        if (captureBuffer != null) { captureBuffer.Stop(); }
      }
    }


    private void WaitForBufferFull() {
      while (true) {
        bufferFullEvent.WaitOne();

        MemoryStream localsample;
        PcmSample localpcmsample;

        // Format fields and buffer are read under descriptionLock so a concurrent rebuild cannot
        // change them between computing the length and reading the bytes.
        lock (descriptionLock) {
          localpcmsample.length = bufferSize * ((int)bitsPerSample / 8) * (int)channels;
          localpcmsample.rate = CurrentRate;
          localpcmsample.bps = BitsPerSample;
          localpcmsample.blockAlign = (ushort)((System.Int16)bitsPerSample / 8 * (System.Int16)channels);
          localpcmsample.channels = Channels;

          localsample = new MemoryStream();
          try {
            // The whole buffer is read from offset 0; an exception is swallowed and the sample is
            // delivered with whatever the stream holds.
            captureBuffer.Read(0, localsample, bufferSize * ((int)bitsPerSample / 8) * (int)channels, LockFlag.None);
          } catch (Exception) {
            // Ignore strange bug in the Microsoft Assembly
          }
        }

        localpcmsample.sample = localsample;

        // Set current PCM sample, on a stream of its own: the event's stream is released below
        lock (sampleLock) {
          currentPcmSample = localpcmsample;
          currentPcmSample.sample = new MemoryStream(localsample.ToArray());
        }

        // Invoke the event
        OnNewPcmSample(localpcmsample);

        // Handlers run synchronously, so the stream can be released once they return;
        // CurrentPcmSample keeps its own copy.
        localsample.Dispose();
      }
    }
  }

}
