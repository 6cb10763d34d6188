extern alias OldGenerator;
using System;
using System.Collections.Generic;
using System.Threading;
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
        generator.RessourceChanged += delegate(IElement sender, string ressource)
        {
            lock (published)
                published.Add(ressource);
        };
        controller.Send(generator.ControlPort, "Start", Verb.Set);
        Assert.True(Wait.Until(() => published.Contains("OutputSignal")));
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
        Assert.Equal(1000, generator.OutputSignal.BufferLength);
    }

    [Fact]
    public void OlderVirtualSignalGeneratorStartsAndPublishes()
    {
        OldGenerator::VirtualSignalGenerator.VirtualSignalGenerator generator = new OldGenerator::VirtualSignalGenerator.VirtualSignalGenerator();
        AssertPublishesWhileStarted(generator);
        Assert.Equal(1f, generator.OutputSignal.UpperReference);
    }

    [Fact]
    public void OlderSoundChannelDeliversASampleAfterStart()
    {
        SoundCardInputDriver.SoundInputChannel channel = (SoundCardInputDriver.SoundInputChannel)new SoundCardInputDriver.SoundInputEnumerator().Drivers[0];
        ValueElement samples = new ValueElement("Samples");
        samples.ListenTo(channel.SamplePort, "Sample");
        channel.Start();
        Assert.True(Wait.Until(() => samples.Value != null));
        Assert.Equal(128, ((DataSet)samples.Value).BufferLength);
        channel.Stop();
    }
}
