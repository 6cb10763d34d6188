/*
 * Checks the generator reached through the OldGenerator extern alias, its GUI, the
 * SoftwareSignalGenerator and a SoundCardInputDriver channel. AssertPublishesWhileStarted drives
 * any Element's ControlPort with Start and Stop and watches its RessourceChanged event, so both
 * generators go through the same start and stop checks. The GUI test reuses
 * SignalChainTests.AssertOffsetFirst, and the channel test reuses SoundCardTests.StereoFrames.
 * Private members of the channel and its driver are reached by reflection, so renaming them breaks
 * these tests at run time rather than at compile time.
 */
extern alias OldGenerator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DataSetTypes;
using Elements;
using SoftSigGen;
using SoundCardInputDriver;
using Xunit;

public class OlderCopiesTests
{
    // Starts the generator through its ControlPort, and tells whether it publishes before and after Stop
    static void AssertPublishesWhileStarted(Element generator)
    {
        ValueElement controller = new ValueElement("Controller");
        List<string> published = new List<string>();
        // Each addition takes the list's lock, as does the clearing below, so an event arriving
        // during the clear cannot interleave with it.
        generator.RessourceChanged += delegate(IElement sender, string ressource)
        {
            lock (published)
                published.Add(ressource);
        };
        controller.Send(generator.ControlPort, "Start", Verb.Set);
        // Passes once any OutputSignal change has been seen, which is all that Start has to cause
        // here.
        Assert.True(Wait.Until(() => published.Contains("OutputSignal")));
        // After Stop, 200 ms let any publication already under way land; only what arrives after
        // the clear, during a further 300 ms, fails the test.
        controller.Send(generator.ControlPort, "Stop", Verb.Set);
        Thread.Sleep(200);
        lock (published)
            published.Clear();
        Thread.Sleep(300);
        Assert.Empty(published);
    }

    [Fact]
    public void SoftwareSignalGeneratorStartsAndPublishes()
    {
        SoftwareSignalGenerator generator = new SoftwareSignalGenerator();
        AssertPublishesWhileStarted(generator);
        // After the run the software generator's output holds 1000 samples.
        Assert.Equal(1000, generator.OutputSignal.BufferLength);
    }

    [Fact]
    public void OlderVirtualSignalGeneratorStartsAndPublishes()
    {
        OldGenerator::VirtualSignalGenerator.VirtualSignalGenerator generator = new OldGenerator::VirtualSignalGenerator.VirtualSignalGenerator();
        AssertPublishesWhileStarted(generator);
        Assert.Equal(1f, generator.OutputSignal.UpperReference);
        Assert.Equal(new byte[] { 128, 136, 143 }, generator.OutputSignal.Buffer.Take(3)); // one period of sine over its 100 samples
        // The sine's samples must span the full byte range, from 0 to 255.
        Assert.Equal(new byte[] { 0, 255 }, new[] { generator.OutputSignal.Buffer.Min(), generator.OutputSignal.Buffer.Max() });
        generator.SamplesPerPeriod = 300; // 1000 samples are three periods and a third of 10 ms
        // The master parameter's upper bound follows the new period: 1000 / 300 * 10 ≈ 33.333, and
        // the 0.01 tolerance absorbs float rounding. The wait allows the change to reach
        // OutputSignal later.
        Assert.True(Wait.Until(() => Math.Abs(generator.OutputSignal.MasterParameter.Upper - 33.333f) < 0.01f));
    }

    [Fact]
    public void OlderGeneratorGUISetsTheAmplitudeOfItsOwner()
    {
        OldGenerator::VirtualSignalGenerator.VirtualSignalGenerator generator = new OldGenerator::VirtualSignalGenerator.VirtualSignalGenerator();
        // The GUI is built on the generator it will change.
        OldGenerator::VirtualSignalGenerator.GUI.VirtualSignalGeneratorGUI gui = new OldGenerator::VirtualSignalGenerator.GUI.VirtualSignalGeneratorGUI(generator);
        ((NumericUpDown)gui.Controls.Find("amplitudeUpDown", true)[0]).Value = 6;
        // Amplitude 6 around the new generator's offset puts the references at -3 and 3.
        Assert.Equal(new[] { -3f, 3f }, new[] { generator.LowerReference, generator.UpperReference });
        // The factory lambda assigns each new generator to the captured local, so the references
        // lambda always reads the generator behind the current GUI.
        SignalChainTests.AssertOffsetFirst(() => new OldGenerator::VirtualSignalGenerator.GUI.VirtualSignalGeneratorGUI(generator = new OldGenerator::VirtualSignalGenerator.VirtualSignalGenerator()), () => new[] { generator.LowerReference, generator.UpperReference });
    }

    [Fact]
    public void OlderSoundChannelDeliversASampleAfterStart()
    {
        // The cast fails if the enumerator's first driver is not a SoundInputChannel.
        SoundCardInputDriver.SoundInputChannel channel = (SoundCardInputDriver.SoundInputChannel)new SoundCardInputDriver.SoundInputEnumerator().Drivers[0];
        ValueElement samples = new ValueElement("Samples");
        // Listening starts before Start so that the first Sample published is caught. The test
        // waits for it and expects 128 bytes.
        samples.ListenTo(channel.SamplePort, "Sample");
        channel.Start();
        Assert.True(Wait.Until(() => samples.Value != null));
        Assert.Equal(128, ((DataSet)samples.Value).BufferLength);
        channel.Stop();

        // the driver's current sample stays readable after the event, and it tells its block align
        SoundInputDriver driver = (SoundInputDriver)typeof(SoundInputChannel).GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(channel);
        // CurrentPcmSample is a non-public property of the driver, so it is read by reflection.
        // Its length field must match its stream's length.
        PcmSample current = (PcmSample)typeof(SoundInputDriver).GetProperty("CurrentPcmSample", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(driver);
        Assert.Equal(current.length, current.sample.Length);
        Assert.Equal(2, driver.BlockAlign);

        // a 16-bit channel takes both bytes of its own sample in each stereo frame
        byte[] frames = SoundCardTests.StereoFrames(128);
        // The channel is switched to 16 bits only for the conversion and set back to 8 bits before
        // the assert, so later uses of this channel see 8 bits again.
        channel.BitsPerSample = Bps.B_16Bits;
        // 16-bit stereo with a block align of 4: each frame holds two bytes for each channel.
        PcmSample pcm = new PcmSample { rate = Rates.R_11KHz, bps = Bps.B_16Bits, blockAlign = 4, length = frames.Length, channels = Channels.STEREO, sample = new System.IO.MemoryStream(frames) };
        // Convert is non-public, so it is invoked by reflection on the hand-built sample.
        byte[] converted = ((DataSet)typeof(SoundInputChannel).GetMethod("Convert", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(channel, new object[] { pcm })).Buffer;
        channel.BitsPerSample = Bps.B_8Bits;
        // Bytes whose index mod 4 is 0 or 1 are the first channel's pair in each frame. For frame
        // k that is k and 1, so 128 frames give 256 bytes.
        Assert.Equal(frames.Where((b, i) => i % 4 < 2), converted);
    }
}
