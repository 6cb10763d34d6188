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
    public DriverTest Window = new DriverTest();

    public SoundInputEnumerator Enumerator
    {
        get { return (SoundInputEnumerator)Field(Window, "soundInputEnumerator"); }
    }

    public SoundInputDriver Driver
    {
        get { return ((System.Collections.Generic.List<SoundInputDriver>)Field(Enumerator, "soundInputDrivers"))[0]; }
    }

    public static object Field(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }
}

public class SoundCardTests : IClassFixture<DriverTestWindow>
{
    DriverTestWindow fixture;

    public SoundCardTests(DriverTestWindow fixture)
    {
        this.fixture = fixture;
    }


    [Fact]
    public void EnumeratorFindsTheTwoChannelsOfTheDevice()
    {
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
        rate.ListenTo(channel.SettingsPort, "CurrentRate");
        bits.ListenTo(channel.SettingsPort, "BitsPerSample");
        size.ListenTo(channel.SettingsPort, "BufferSize");
        samples.ListenTo(channel.SamplePort, "Sample");
        try
        {
            controller.Send(channel.SettingsPort, "CurrentRate", Verb.Set, Rates.R_22KHz);
            controller.Send(channel.SettingsPort, "BitsPerSample", Verb.Set, Bps.B_16Bits);
            controller.Send(channel.SettingsPort, "BufferSize", Verb.Set, 1024u);
            Assert.Equal(Rates.R_22KHz, rate.Value);
            Assert.Equal(Bps.B_16Bits, bits.Value);
            Assert.Equal(1024u, size.Value);
            controller.Send(channel.SettingsPort, "Start", Verb.Set);
            Assert.True(Wait.Until(() => samples.Value != null));
            Assert.Equal(1024, ((DataSet)samples.Value).BufferLength);
            Assert.Equal(Rates.R_22KHz, fixture.Driver.CurrentRate);
            Assert.Equal(Bps.B_16Bits, fixture.Driver.BitsPerSample);
            Assert.Equal(1024u, fixture.Driver.BufferSize);
        }
        finally
        {
            controller.Send(channel.SettingsPort, "Stop", Verb.Set);
            controller.Send(channel.SettingsPort, "CurrentRate", Verb.Set, Rates.R_11KHz);
            controller.Send(channel.SettingsPort, "BitsPerSample", Verb.Set, Bps.B_8Bits);
            controller.Send(channel.SettingsPort, "BufferSize", Verb.Set, 512u);
        }
    }

    [Fact]
    public void StartedChannelSendsItsOwnSamplesUntilStopped()
    {
        SoundInputChannel channel = (SoundInputChannel)fixture.Enumerator.Drivers[1];
        ValueElement controller = new ValueElement("Controller");
        ValueElement samples = new ValueElement("Samples");
        samples.ListenTo(channel.SamplePort, "Sample");
        controller.Send(channel.SettingsPort, "State", Verb.Set, States.STARTED);
        Assert.True(Wait.Until(() => samples.Value != null));
        byte[] sample = ((DataSet)samples.Value).Buffer;
        Assert.Equal(512, sample.Length);
        // both channels carry the same tone: interleaved, every sample would stand twice
        Assert.Contains(Enumerable.Range(1, 100), i => sample[2 * i] != sample[2 * i + 1]);
        controller.Send(channel.SettingsPort, "Stop", Verb.Set);
        Thread.Sleep(200);
        samples.Value = null;
        Thread.Sleep(300);
        Assert.Null(samples.Value);
    }

    [Fact]
    public void DriverTestWindowHasAColumnPerChannelThatShowsTheSamples()
    {
        fixture.Window.Show();
        Control panel = fixture.Window.Controls["deviceLayoutPanel"];
        DriverTestControlGUI[] columns = panel.Controls.OfType<DriverTestControlGUI>().ToArray();
        Assert.Equal(2, panel.Controls.OfType<SoundInputChannelControlGUI>().Count());
        Assert.Equal(2, columns.Length);
        Assert.Equal(2, ((TreeView)panel.Controls["deviceTreeView"]).Nodes.Count);
        ((Button)columns[0].Controls["startButton"]).PerformClick();
        TextBox info = (TextBox)columns[0].Controls["diagInfoTextBox"];
        Assert.True(Wait.Until(() => info.Text.Contains("Sample received")));
        ((Button)columns[0].Controls["stopButton"]).PerformClick();
    }
}
