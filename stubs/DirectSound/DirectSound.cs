// Stand-in for Managed DirectX's DirectSound capture (Microsoft.DirectX.DirectSound), which runs only
// on Windows and is served by no package registry. It holds only the members that 018 (sndCrdInDrv) and
// 020 (SoundCardInputDriver) call. It lists a primary entry and one stereo capture device; a started
// capture buffer is filled at the format's byte rate with a generated 440 Hz tone in the format's PCM
// layout, and each notification event is set as the write position passes its offset.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Microsoft.DirectX.DirectSound
{
    /// <summary>
    /// Imitates DirectSound capture: Start runs a background thread that writes sine frames at the
    /// format's byte rate into a wrapping byte array, Read copies from it modulo its length, and
    /// Notify swaps in offsets whose events are set as writes pass them.
    /// </summary>
    public enum WaveFormatTag { Pcm = 1 }

    public enum LockFlag { None = 0 }

    public class CaptureEffectDescription
    {
    }

    public struct WaveFormat
    {
        public short Channels;
        public int SamplesPerSecond;
        public int AverageBytesPerSecond;
        public short BlockAlign;
        public short BitsPerSample;
        public WaveFormatTag FormatTag;
    }

    public class DeviceInformation
    {
        public Guid DriverGuid;
        public string Description;
    }

    public class CaptureCaps
    {
        public int Channels;
    }

    // The capture devices: entry 0 is the primary driver, then the stereo stand-in device
    public class CaptureDevicesCollection
    {
        /// <summary>
        /// The list is fixed, unlike DirectSound, which enumerates the capture devices installed on
        /// the system.
        /// </summary>
        private DeviceInformation[] devices = {
            new DeviceInformation { DriverGuid = Guid.Empty, Description = "Primary Sound Capture Driver" },
            new DeviceInformation { DriverGuid = new Guid("5e1d5e1d-0000-4000-8000-000000000001"), Description = "Stand-in Capture Device" } };
        private int index = -1;

        public int Count { get { return devices.Length; } }

        public object Current { get { return devices[index]; } }

        public bool MoveNext()
        {
            if (index + 1 >= devices.Length)
                return false;
            index++;
            return true;
        }

        public void Reset()
        {
            index = -1;
        }
    }

    public class Capture : IDisposable
    {
        /// <summary>
        /// The driver GUID is ignored in this stub, while DirectSound opens the device it names.
        /// </summary>
        public Capture(Guid driverGuid)
        {
        }

        /// <summary>
        /// This always reports two channels, whatever device was chosen, whereas DirectSound
        /// reports the device's own capabilities.
        /// </summary>
        public CaptureCaps Caps { get { return new CaptureCaps { Channels = 2 }; } }

        public void Dispose()
        {
        }
    }

    public class CaptureBufferDescription
    {
        public int BufferBytes;
        public WaveFormat Format;
        public CaptureEffectDescription[] CaptureEffectDescription;
        public bool ControlEffects;
        public bool WaveMapped;
    }

    public struct BufferPositionNotify
    {
        public int Offset;
        public IntPtr EventNotifyHandle;
    }

    public class CaptureBuffer : IDisposable
    {
        private byte[] buffer;
        private WaveFormat format;
        private int writePosition;
        private long frames;
        private Thread writer;
        private volatile bool running;
        internal BufferPositionNotify[] notifications = new BufferPositionNotify[0];

        /// <summary>
        /// The capture argument is ignored, and the buffer gets a generated tone rather than sound
        /// recorded from a device as in DirectSound.
        /// </summary>
        public CaptureBuffer(CaptureBufferDescription description, Capture capture)
        {
            buffer = new byte[description.BufferBytes];
            format = description.Format;
        }

        public void Start(bool looping)
        {
            Stop();
            running = true;
            writer = new Thread(() => Fill(looping));
            writer.IsBackground = true;
            writer.Start();
        }

        public void Stop()
        {
            running = false;
            if (writer != null && writer != Thread.CurrentThread)
                writer.Join();
            writer = null;
        }

        public void Read(int start, Stream stream, int bytes, LockFlag flags)
        {
            lock (buffer)
                for (int i = 0; i < bytes; i++)
                    stream.WriteByte(buffer[(start + i) % buffer.Length]);
        }

        public void Dispose()
        {
            Stop();
        }

        // Writes the tone at the format's byte rate, one frame (a sample of each channel) at a time
        private void Fill(bool looping)
        {
            Stopwatch clock = Stopwatch.StartNew();
            long written = 0;
            while (running)
            {
                long due = clock.ElapsedMilliseconds * format.AverageBytesPerSecond / 1000;
                for (; written + format.BlockAlign <= due && running; written += format.BlockAlign)
                {
                    if (!looping && written + format.BlockAlign > buffer.Length)
                        running = false;
                    else
                        WriteFrame();
                }
                Thread.Sleep(5);
            }
        }

        private void WriteFrame()
        {
            double value = Math.Sin(2 * Math.PI * 440 * frames++ / format.SamplesPerSecond);
            int from = writePosition;
            lock (buffer)
                for (int channel = 0; channel < format.Channels; channel++)
                {
                    if (format.BitsPerSample == 16)
                    {
                        short sample = (short)(value * 10000);
                        buffer[writePosition] = (byte)sample;
                        buffer[writePosition + 1] = (byte)(sample >> 8);
                    }
                    else
                        buffer[writePosition] = (byte)(128 + value * 100);
                    writePosition = (writePosition + format.BitsPerSample / 8) % buffer.Length;
                }
            foreach (BufferPositionNotify notification in notifications)
            {
                int passed = (notification.Offset - from + buffer.Length) % buffer.Length;
                if (passed < format.BlockAlign)
                {
                    EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.AutoReset);
                    handle.SafeWaitHandle = new SafeWaitHandle(notification.EventNotifyHandle, false);
                    handle.Set();
                }
            }
        }
    }

    public class Notify : IDisposable
    {
        private CaptureBuffer captureBuffer;

        public Notify(CaptureBuffer captureBuffer)
        {
            this.captureBuffer = captureBuffer;
        }

        public void SetNotificationPositions(BufferPositionNotify[] positions)
        {
            captureBuffer.notifications = positions;
        }

        public void Dispose()
        {
            captureBuffer.notifications = new BufferPositionNotify[0];
        }
    }
}
