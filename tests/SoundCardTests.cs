/*
 * Tests the sound-card input driver through one DriverTest window shared by the class fixture. The
 * enumerator, its driver list and the channels are reached through private fields of the window
 * and the enumerator. The channel tests send settings on SettingsPort and listen on SamplePort.
 * The first channel is put back to 11 kHz, 8 bits and a 512 buffer in a finally block, because
 * another test expects that format of the shared driver. StereoFrames builds 16-bit stereo data
 * for checking the private Convert method, here and in the aliased channel test. OwnDriver derives
 * from SoundInputDriver to expose its waiting thread and check that Dispose ends it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DataSetTypes;
using DeviceDriver;
using Elements;
using sndCrdInDrv;
using sndCrdInDrv.Test;
using Xunit;

// The enumerator finds the devices once a process: one DriverTest window holds it for all the tests
public class DriverTestWindow
{
    /// <summary>
    /// xUnit builds the fixture once for the test class, so every SoundCardTests test shares this
    /// window, its enumerator and its drivers.
    /// </summary>
    public DriverTest Window = new DriverTest();

    public SoundInputEnumerator Enumerator
    {
        // Reads the window's private soundInputEnumerator field by reflection.
        get { return (SoundInputEnumerator)Field(Window, "soundInputEnumerator"); }
    }

    public SoundInputDriver Driver
    {
        // The first entry of the enumerator's private driver list. Settings sent to the first
        // channel are expected to show up here.
        get { return ((System.Collections.Generic.List<SoundInputDriver>)Field(Enumerator, "soundInputDrivers"))[0]; }
    }

    public static object Field(object owner, string name)
    {
        // Looks up a non-public instance field on owner's runtime type. GetField returns null for
        // an absent name, and the GetValue call on it then throws NullReferenceException.
        return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }
}

// A driver of its own on the stand-in device
public class OwnDriver : SoundInputDriver
{
    /// <summary>
    /// Built over a DeviceInformation described as Own, separate from the fixture's driver, so
    /// format changes on it can be compared against that driver.
    /// </summary>
    public OwnDriver() : base(new Microsoft.DirectX.DirectSound.DeviceInformation { Description = "Own" }) { }
    /// <summary>
    /// Exposes the inherited waitingThread so a test can wait for it to end.
    /// </summary>
    public Thread Waiting { get { return waitingThread; } }
}

public class SoundCardTests : IClassFixture<DriverTestWindow>
{
    /// <summary>
    /// xUnit injects the same instance into every test of this class.
    /// </summary>
    DriverTestWindow fixture;

    public SoundCardTests(DriverTestWindow fixture)
    {
        this.fixture = fixture;
    }


    [Fact]
    public void EnumeratorFindsTheTwoChannelsOfTheDevice()
    {
        // Channel names are the device description with _Ch_1 and _Ch_2 appended, in that order.
        Assert.Equal(new[] { "Stand-in Capture Device_Ch_1", "Stand-in Capture Device_Ch_2" },
            fixture.Enumerator.Drivers.Select(d => d.ModuleName));
    }

    [Fact]
    public void SettingsSentToAChannelAreAdvertisedAndUsedForTheNextCapture()
    {
        SoundInputChannel channel = (SoundInputChannel)fixture.Enumerator.Drivers[0];
        ValueElement controller = new ValueElement("Controller");
        ValueElement rate = new ValueElement("Rate"), bits = new ValueElement("Bits"), size = new ValueElement("Size");
        ValueElement samples = new ValueElement("Samples");
        // Listeners are attached before any setting is sent, so each advertised value is seen.
        rate.ListenTo(channel.SettingsPort, "CurrentRate");
        bits.ListenTo(channel.SettingsPort, "BitsPerSample");
        size.ListenTo(channel.SettingsPort, "BufferSize");
        samples.ListenTo(channel.SamplePort, "Sample");
        try
        {
            // Each Set is expected to be advertised back on SettingsPort at once; the three
            // asserts below read the listeners without waiting.
            controller.Send(channel.SettingsPort, "CurrentRate", Verb.Set, Rates.R_22KHz);
            controller.Send(channel.SettingsPort, "BitsPerSample", Verb.Set, Bps.B_16Bits);
            controller.Send(channel.SettingsPort, "BufferSize", Verb.Set, 1024u);
            Assert.Equal(Rates.R_22KHz, rate.Value);
            Assert.Equal(Bps.B_16Bits, bits.Value);
            Assert.Equal(1024u, size.Value);
            controller.Send(channel.SettingsPort, "Start", Verb.Set);
            Assert.True(Wait.Until(() => samples.Value != null));
            byte[] captured = ((DataSet)samples.Value).Buffer;
            Assert.Equal(2048, captured.Length); // 1024 samples of two bytes
            // A nonzero byte in the second half shows the whole buffer was filled, not only its
            // start.
            Assert.Contains(captured.Skip(1024), b => b != 0);
            // The settings sent to the channel must have reached the shared driver.
            Assert.Equal(Rates.R_22KHz, fixture.Driver.CurrentRate);
            Assert.Equal(Bps.B_16Bits, fixture.Driver.BitsPerSample);
            Assert.Equal(1024u, fixture.Driver.BufferSize);

            // the channel's own bytes of each frame, captured at its rate and below it
            byte[] frames = StereoFrames(1024);
            MethodInfo convert = typeof(SoundInputChannel).GetMethod("Convert", BindingFlags.NonPublic | BindingFlags.Instance);
            // Conversion is checked at the channel's 22 kHz and at 11 kHz.
            foreach (Rates captureRate in new[] { Rates.R_22KHz, Rates.R_11KHz })
            {
                PcmSample pcm = new PcmSample { rate = captureRate, bps = Bps.B_16Bits, blockAlign = 4, length = 1024, channels = Channels.STEREO, sample = new System.IO.MemoryStream(frames) };
                // i % 4 < 2 picks bytes 0 and 1 of each 4-byte frame, for frame k the bytes k and
                // 1.
                Assert.Equal(frames.Where((b, i) => i % 4 < 2), ((DataSet)convert.Invoke(channel, new object[] { pcm })).Buffer);
            }
        }
        finally
        {
            // Runs even when an assert fails: stops capture and restores the format that
            // EachDriverKeepsItsOwnFormatAndEndsOnDispose expects of the shared driver.
            controller.Send(channel.SettingsPort, "Stop", Verb.Set);
            controller.Send(channel.SettingsPort, "CurrentRate", Verb.Set, Rates.R_11KHz);
            controller.Send(channel.SettingsPort, "BitsPerSample", Verb.Set, Bps.B_8Bits);
            controller.Send(channel.SettingsPort, "BufferSize", Verb.Set, 512u);
        }
    }

    [Fact]
    public void StartedChannelSendsItsOwnSamplesUntilStopped()
    {
        // The second channel is started through its State setting rather than the Start command.
        SoundInputChannel channel = (SoundInputChannel)fixture.Enumerator.Drivers[1];
        ValueElement controller = new ValueElement("Controller");
        ValueElement samples = new ValueElement("Samples");
        samples.ListenTo(channel.SamplePort, "Sample");
        controller.Send(channel.SettingsPort, "State", Verb.Set, States.STARTED);
        Assert.True(Wait.Until(() => samples.Value != null));
        byte[] sample = ((DataSet)samples.Value).Buffer;
        // A sample of 512 bytes is expected.
        Assert.Equal(512, sample.Length);
        // both channels carry the same tone: interleaved, every sample would stand twice
        Assert.Contains(Enumerable.Range(1, 100), i => sample[2 * i] != sample[2 * i + 1]);
        // Stop, 200 ms for samples in flight, then a clear and 300 ms in which nothing new may
        // arrive.
        controller.Send(channel.SettingsPort, "Stop", Verb.Set);
        Thread.Sleep(200);
        samples.Value = null;
        Thread.Sleep(300);
        Assert.Null(samples.Value);
    }

    // Stereo 16-bit frames: the bytes of the first channel's sample k are k and 1, those of the second's 0xAA and 0xBB
    internal static byte[] StereoFrames(int count)
    {
        // Four bytes per frame, two per channel at 16 bits. (byte)k wraps past 255, so counts
        // above 256 repeat values.
        byte[] frames = new byte[4 * count];
        for (int k = 0; k < count; k++)
        {
            frames[4 * k] = (byte)k;
            frames[4 * k + 1] = 1;
            frames[4 * k + 2] = 0xAA;
            frames[4 * k + 3] = 0xBB;
        }
        return frames;
    }

    [Fact]
    public void EachDriverKeepsItsOwnFormatAndEndsOnDispose()
    {
        // This driver is not in the enumerator's list, so changing its format must leave the
        // fixture's driver at 11 kHz and 8 bits.
        OwnDriver own = new OwnDriver();
        own.CurrentRate = Rates.R_22KHz;
        own.BitsPerSample = Bps.B_16Bits;
        Assert.Equal(new object[] { Rates.R_22KHz, Bps.B_16Bits }, new object[] { own.CurrentRate, own.BitsPerSample });
        Assert.Equal(new object[] { Rates.R_11KHz, Bps.B_8Bits }, new object[] { fixture.Driver.CurrentRate, fixture.Driver.BitsPerSample });
        own.Dispose();
        // Dispose must end the waiting thread; the wait gives it time to exit.
        Assert.True(Wait.Until(() => !own.Waiting.IsAlive));
    }

    [Fact]
    public void DriverTestWindowHasAColumnPerChannelThatShowsTheSamples()
    {
        // Show creates the window's handles before the controls are looked up by name.
        fixture.Window.Show();
        Control panel = fixture.Window.Controls["deviceLayoutPanel"];
        DriverTestControlGUI[] columns = panel.Controls.OfType<DriverTestControlGUI>().ToArray();
        // Each of the two channels must have a channel control and a test column, and the tree
        // view must have two nodes.
        Assert.Equal(2, panel.Controls.OfType<SoundInputChannelControlGUI>().Count());
        Assert.Equal(2, columns.Length);
        Assert.Equal(2, ((TreeView)panel.Controls["deviceTreeView"]).Nodes.Count);
        ((Button)columns[0].Controls["startButton"]).PerformClick();
        TextBox info = (TextBox)columns[0].Controls["diagInfoTextBox"];
        Assert.True(Wait.Until(() => info.Text.Contains("Sample received")));
        ((Button)columns[0].Controls["stopButton"]).PerformClick();
    }
}
