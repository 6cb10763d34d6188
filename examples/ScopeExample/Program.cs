/*
 * Connects a FramePrinter's control port to a Channel's output so that delivered frames reach its
 * Frame property and are printed. It then sets three ressources, on the channel, on its first data
 * source's device owner and on its trigger, one second apart.
 */
using System;
using System.Threading;
using DataSetTypes;
using Elements;
using SimpleScope;
using VirtualSignalGeneratorDriver;

namespace ScopeExample
{
    // Listens to a scope channel and prints the frames it delivers
    public class FramePrinter : Element
    {
        public FramePrinter() : base("FramePrinter")
        {
        }

        protected override void InitElement()
        {
            base.InitElement();
            new AttributeRessourceHandler("Frame", controlPort);
        }

        public DataSet Frame
        {
            // Reading gives null; only the setter does any work.
            get { return null; }
            set
            {
                byte[] samples = value.Buffer;
                Console.Write("frame of " + samples.Length + " samples:");
                // Prints at most the first 8 bytes: a 512-byte buffer shows 8 values, a 3-byte
                // buffer shows 3.
                for (int i = 0; i < 8 && i < samples.Length; i++)
                    Console.Write(" " + samples[i]);
                Console.WriteLine();
            }
        }

        // Sets a ressource of another element through its ControlPort
        public void Set(IElement element, string ressource, object value)
        {
            URL target = element.ControlPort.URL;
            target.Ressource = ressource;
            controlPort.SendRequest(new Request(target, new object[] { value }, controlPort.URL, Verb.Set));
        }
    }

    public static class Program
    {
        public static void Main()
        {
            Channel channel = new Channel();
            FramePrinter printer = new FramePrinter();
            printer.ControlPort.Listen(channel.ChannelOutputPort, "ChannelOutput", "Frame");

            Console.WriteLine("source: the channel's generator, sine");
            printer.Set(channel, "Source", 1);
            // Each pause lets frames arrive and print under the new setting; Main returns after
            // the last pause.
            Thread.Sleep(1000);

            Console.WriteLine("waveform: square");
            printer.Set(channel.DataSources[0].Device.Owner, "SignalType", SignalType.SQUARE);
            Thread.Sleep(1000);

            Console.WriteLine("trigger level: 0.5");
            printer.Set(channel.Trigger, "LevelRatio", 0.5f);
            Thread.Sleep(1000);
        }
    }
}
