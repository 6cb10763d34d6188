/*
 * Exercises the signal chain: the VirtualSignalGenerator's waveforms and publishing, the Trigger
 * and PerformanceFilter steps, the Channel that takes frames from a source, and the GUIs that set
 * and follow each of these. Signal builds DataSets with a master parameter of 100 and 0 seconds
 * and a slave parameter of 1 and -1 volts, so the time and level values asserted below follow from
 * those bounds. AssertOffsetFirst is internal so that the aliased generator's GUI test can run the
 * same control sequence. It relies on the GUI's control names and on private scroll handlers found
 * by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DataSetTypes;
using Elements;
using SignalProcessing;
using SignalProcessing.GUI;
using SimpleScope;
using VirtualSignalGeneratorDriver;
using VirtualSignalGeneratorDriver.GUI;
using Xunit;

public class SignalChainTests
{
    /// <summary>
    /// blockSize is the number of bytes per sample. The ramp test places each value in the last
    /// byte of its block.
    /// </summary>
    static DataSet Signal(byte[] samples, ushort blockSize = 1)
    {
        return new DataSet(samples, new Parameter<float>(100, 0, "Seconds"), new Parameter<float>(1, -1, "Volts"), blockSize);
    }

    /// <summary>
    /// Searches the whole control tree by name and takes the first match. An absent name leaves the
    /// array empty, and indexing it throws IndexOutOfRangeException.
    /// </summary>
    static T Find<T>(Control gui, string name) where T : Control
    {
        return (T)gui.Controls.Find(name, true)[0];
    }

    // Works a generator GUI's controls in turn (a slider as a user scrolls it), each row from the state the row before left:
    // the offset touched first, by slider and by up-down, each on a new GUI, then one step across the amplitude up-down's range,
    // to its minimum around an offset where the references' float difference falls just below it.
    // After each, the generator's references and the amplitude shown
    internal static void AssertOffsetFirst(Func<Control> newGui, Func<float[]> references)
    {
        // The names must match the GUI's controls exactly, dcOffetUpDown included. Each entry
        // pairs with the row at the same index.
        string[] controls = { "dcOffsetTrackBar", "amplitudeTrackBar", "dcOffetUpDown", "dcOffetUpDown", "amplitudeUpDown", "dcOffetUpDown", "dcOffetUpDown", "amplitudeUpDown" };
        // Each row holds the value to set, the expected lower and upper reference, and the
        // expected amplitude shown. Row 0: the slider at 20 with amplitude 2 gives 1 and 3, an
        // offset of 2. Row 4: amplitude 10 around offset 5 gives 0 and 10. Row 5: offset 0.1 gives
        // -4.9 and 5.1. Row 7: amplitude 0.1 around offset 1 gives 0.95 and 1.05.
        double[,] rows = { { 20, 1, 3, 2 }, { 30, 0.5, 3.5, 3 }, { 2, 1, 3, 2 }, { 5, 4, 6, 2 }, { 10, 0, 10, 10 }, { 0.1, -4.9, 5.1, 10 }, { 1, -4, 6, 10 }, { 0.1, 0.95, 1.05, 0.1 } };
        Control gui = null;
        for (int i = 0; i < controls.Length; i++)
        {
            // Only rows 0 and 2 start on a new GUI, so the slider and the up-down each touch the
            // offset first on fresh state. Every other row continues from the state the row before
            // left.
            if (i == 0 || i == 2)
                gui = newGui();
            Control control = Find<Control>(gui, controls[i]);
            if (control is TrackBar)
            {
                ((TrackBar)control).Value = (int)rows[i, 0];
                gui.GetType().GetMethod(controls[i] + "_Scroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gui, new object[] { control, EventArgs.Empty });
            }
            else
                ((NumericUpDown)control).Value = (decimal)rows[i, 0];
            // The references are compared to 5 decimal places; the amplitude shown is compared
            // exactly, as a decimal.
            Assert.Equal(rows[i, 1], references()[0], 5);
            Assert.Equal(rows[i, 2], references()[1], 5);
            Assert.Equal((decimal)rows[i, 3], Find<NumericUpDown>(gui, "amplitudeUpDown").Value);
        }
    }

    [Theory]
    [InlineData(SignalType.SINE, new byte[] { 127, 216, 254, 216, 127, 37, 0, 37 })]
    [InlineData(SignalType.COSINE, new byte[] { 254, 216, 127, 37, 0, 37, 126, 216 })]
    [InlineData(SignalType.SQUARE, new byte[] { 0, 0, 0, 0, 255, 255, 255, 255 })]
    [InlineData(SignalType.TRIANGLE, new byte[] { 0, 63, 127, 191, 255, 191, 127, 63 })]
    public void GeneratorMakesEachWaveform(SignalType type, byte[] period)
    {
        VirtualSignalGenerator generator = new VirtualSignalGenerator();
        // With 8 samples per period, each InlineData row lists one period.
        generator.SamplesPerPeriod = 8;
        generator.SignalType = type;
        // OutputSignal may still be null, so it is checked before reading. The first 16 bytes must
        // be two copies of the period, which shows the wave restarts cleanly at sample 8.
        Assert.True(Wait.Until(() => generator.OutputSignal != null
            && generator.OutputSignal.ReadBytes(0, 16).SequenceEqual(period.Concat(period))));
    }

    [Fact]
    public void GeneratorPublishesOutputSignalOnlyWhileStarted()
    {
        VirtualSignalGenerator generator = new VirtualSignalGenerator();
        ValueElement sink = new ValueElement("Sink");
        sink.ListenTo(generator.OutputPort, "OutputSignal");
        // Without Start, 300 ms pass and nothing may reach the sink.
        Thread.Sleep(300);
        Assert.Null(sink.Value);
        generator.Start();
        Assert.True(Wait.Until(() => sink.Value is DataSet));
        Assert.Equal(1000, ((DataSet)sink.Value).BufferLength);
        generator.Stop();
        // The same stop check as for the aliased generator: 200 ms for anything in flight, then a
        // clear and 300 ms in which no new value may arrive.
        Thread.Sleep(200);
        sink.Value = null;
        Thread.Sleep(300);
        Assert.Null(sink.Value);

        generator.SamplesPerPeriod = 300; // 1000 samples are three periods and a third of 10 ms
        Assert.True(Wait.Until(() => Math.Abs(generator.OutputSignal.MasterParameter.Upper - 33.333f) < 0.01f));
        // The private generator thread is fetched to show that it is a background thread, which
        // cannot keep the process alive, and that Dispose ends it.
        Thread thread = (Thread)typeof(VirtualSignalGenerator).GetField("signalGeneratorThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(generator);
        Assert.True(thread.IsBackground);
        generator.Dispose();
        Assert.True(Wait.Until(() => !thread.IsAlive));
    }

    [Theory]
    [InlineData(true, true, 64, 1)]   // ramp 0, 2, 4 ... crosses 127 upwards between 126 and 128
    [InlineData(false, false, 36, 1)] // ramp 198, 196 ... crosses 127 downwards between 128 and 126
    [InlineData(true, true, 64, 2)]   // the same ramp in the last byte of two-byte blocks
    public void TriggerCutsTheWindowAtTheEdgeOfARamp(bool rising, bool risingEdge, int index, int blockSize)
    {
        // Only the last byte of each block carries the ramp value; the others stay 0. With
        // blockSize 2, sample i sits at byte 2i+1.
        byte[] samples = new byte[100 * blockSize];
        for (int i = 0; i < 100; i++)
            samples[(i + 1) * blockSize - 1] = (byte)(rising ? 2 * i : 198 - 2 * i);
        Trigger trigger = new Trigger("Trigger");
        // Ratio 0.5 of the -1 to 1 V range puts the level where the ramps cross 127.
        trigger.LevelRatio = 0.5f;
        trigger.IsRisingEdge = risingEdge;
        // A pre-trigger ratio of 0.1 over 100 samples keeps 10 samples before the crossing index.
        trigger.PreTriggerRatio = 0.1f;
        DataSet output = trigger.ProcessSignal(Signal(samples, (ushort)blockSize));
        // The window holds 10 pre-trigger samples and up to 50 after the crossing, cut short at
        // the end of the data. Index 64 gives 10 + min(50, 36) = 46 samples; index 36 gives 10 +
        // 50 = 60.
        int length = 10 + Math.Min(50, 100 - index);
        Assert.Equal(samples.Skip((index - 10) * blockSize).Take(length * blockSize), output.Buffer);
        // The master range scales with the window: 100 seconds over 100 samples, so a 46-sample
        // window ends at 46.
        Assert.Equal(100f * length / 100, output.MasterParameter.Upper, 3);
    }

    [Fact]
    public void TriggerPassesThroughWhenDisabledAndGivesNothingWithoutCrossing()
    {
        Trigger trigger = new Trigger("Trigger");
        trigger.LevelRatio = 0.5f;
        DataSet flat = Signal(Enumerable.Repeat((byte)10, 100).ToArray());
        // A constant 10 never crosses the level, so nothing is returned.
        Assert.Null(trigger.ProcessSignal(flat));
        trigger.Enable = false;
        // When disabled, the trigger returns the very input object, not a copy.
        Assert.Same(flat, trigger.ProcessSignal(flat));
    }

    [Fact]
    public void PerformanceFilterSkipsAndDecimates()
    {
        PerformanceFilter filter = new PerformanceFilter("Filter");
        filter.Skip = 1;
        filter.Decimate = 2;
        DataSet bytes = Signal(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
        // With Skip 1 the first call returns null and the next one passes. Decimate 2 then keeps
        // every other sample: 0, 2, 4, 6, 8.
        Assert.Null(filter.ProcessSignal(bytes));
        Assert.Equal(new byte[] { 0, 2, 4, 6, 8 }, filter.ProcessSignal(bytes).Buffer);
        // The same ten bytes as five two-byte blocks.
        DataSet words = new DataSet(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, 2);
        // The skip count carries across calls, so the third call is skipped again.
        Assert.Null(filter.ProcessSignal(words));
        // Decimation keeps whole blocks, here the first and third of the five: {0,1} and {4,5}.
        Assert.Equal(new byte[] { 0, 1, 4, 5 }, filter.ProcessSignal(words).Buffer);
    }

    [Fact]
    public void ChannelDeliversTriggeredFramesOfItsGenerator()
    {
        Channel channel = new Channel();
        ValueElement sink = new ValueElement("Sink");
        sink.ListenTo(channel.ChannelOutputPort, "ChannelOutput");
        // Setting Source on the ControlPort is what makes frames start arriving at the sink.
        sink.Send(channel.ControlPort, "Source", Verb.Set, 1);
        Assert.True(Wait.Until(() => sink.Value is DataSet));
        byte[] frame = ((DataSet)sink.Value).Buffer;
        // Each frame is 500 bytes.
        Assert.Equal(500, frame.Length);
        Assert.Equal(0, frame[0]); // the default level 0 triggers where the sine touches 0
        // A peak above 250 shows the frame spans the sine's full swing.
        Assert.True(frame.Max() > 250);

        // NewRessources adds the advertised URL to DataSources, and RessourcesLost removes it
        // again.
        URL sample = new URL("Sound", "SamplePort", "Sample", null);
        channel.NewRessources(new[] { sample });
        Assert.Contains(sample, channel.DataSources);
        channel.RessourcesLost(new[] { sample });
        Assert.DoesNotContain(sample, channel.DataSources);
    }

    [Fact]
    public void TriggerGUISetsAndFollowsItsOwner()
    {
        Trigger trigger = new Trigger("Trigger");
        TriggerGUI gui = new TriggerGUI(trigger);
        // The up-down works in percent: 40 sets the ratio to 0.4, and the slider follows to 40.
        Find<NumericUpDown>(gui, "levelNumericUpDown").Value = 40;
        Assert.Equal(0.4f, trigger.LevelRatio, 3);
        Assert.Equal(40, Find<TrackBar>(gui, "levelTrackBar").Value);
        // A change made on the trigger itself must reach the GUI's radio buttons.
        trigger.IsRisingEdge = false;
        Assert.True(Find<RadioButton>(gui, "fallingRadioButton").Checked);
    }

    [Fact]
    public void PerformanceFilterGUISetsAndFollowsItsOwner()
    {
        PerformanceFilter filter = new PerformanceFilter("Filter");
        PerformanceFilterGUI gui = new PerformanceFilterGUI(filter);
        // Skip is unsigned, hence 3u. Setting Decimate on the filter must update the GUI.
        Find<NumericUpDown>(gui, "skipIntervalUpDown").Value = 3;
        Assert.Equal(3u, filter.Skip);
        filter.Decimate = 4;
        Assert.Equal(4, Find<NumericUpDown>(gui, "decimateIntervalUpDown").Value);
    }

    [Fact]
    public void VirtualSignalGeneratorGUISetsAndFollowsItsOwner()
    {
        VirtualSignalGenerator generator = new VirtualSignalGenerator();
        VirtualSignalGeneratorGUI gui = new VirtualSignalGeneratorGUI(generator);
        NumericUpDown amplitude = Find<NumericUpDown>(gui, "amplitudeUpDown");
        // The amplitude shown by default is 2.
        Assert.Equal(2, amplitude.Value);
        // Raising only the upper reference to 3 while the lower stays -1 shows an amplitude of 4,
        // the span 3 - (-1).
        generator.UpperReference = 3;
        Assert.Equal(4, amplitude.Value);
        Assert.Equal(-1, generator.LowerReference); // what the GUI shows is not sent back
        amplitude.Value = 2; // around the generator's offset
        // The offset is the midpoint (3 + -1) / 2 = 1, so amplitude 2 gives 0 and 2.
        Assert.Equal(new[] { 0f, 2f }, new[] { generator.LowerReference, generator.UpperReference });
        // Offset 1 equals the current midpoint, so the references stay where they are.
        Find<NumericUpDown>(gui, "dcOffetUpDown").Value = 1;
        Assert.Equal(new[] { 0f, 2f }, new[] { generator.LowerReference, generator.UpperReference });
        // Amplitude 6 around offset 1 gives 1 - 3 and 1 + 3.
        amplitude.Value = 6;
        Assert.Equal(new[] { -2f, 4f }, new[] { generator.LowerReference, generator.UpperReference });
        ListBox types = Find<ListBox>(gui, "typeListBox");
        types.SelectedItem = SignalType.SQUARE;
        // Setting SelectedItem in code does not raise Click, so the private handler is invoked by
        // reflection.
        gui.GetType().GetMethod("typeListBox_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gui, new object[] { types, EventArgs.Empty });
        Assert.Equal(SignalType.SQUARE, generator.SignalType);
        // A SignalType sent on the ControlPort must be reflected in the list's selection.
        new ValueElement("Controller").Send(generator.ControlPort, "SignalType", Verb.Set, SignalType.TRIANGLE);
        Assert.Equal(SignalType.TRIANGLE, types.SelectedItem);
        // Each new GUI gets a fresh generator, tracked through the captured local for the
        // references lambda.
        AssertOffsetFirst(() => new VirtualSignalGeneratorGUI(generator = new VirtualSignalGenerator()), () => new[] { generator.LowerReference, generator.UpperReference });
    }
}
