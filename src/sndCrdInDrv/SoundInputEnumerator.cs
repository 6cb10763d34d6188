/*
 * Finds sound capture devices through DirectSound and builds a driver for each device plus one
 * channel interface for each driver channel. The channels go into the inherited data interface
 * list, and each is registered with its driver. A static flag guards enumeration, so it runs once
 * per process even with several enumerator instances. The entry point here runs the test form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Design;

using System.Xml.Serialization;
using DeviceDriver;
using Elements;
using sndCrdInDrv.Test;
using DataSetTypes;
using Microsoft.DirectX.DirectSound;
using Buffer = Microsoft.DirectX.DirectSound.CaptureBuffer;

namespace sndCrdInDrv
{
    public sealed class SoundInputEnumerator : InterfaceEnumerator
    {
        //Interfaces
        private List<SoundInputDriver> soundInputDrivers =
            new List<SoundInputDriver>();

        //Mutex
        private static bool enumerated=false;
        private static object typeLock = new object();

        //Methods
        public SoundInputEnumerator()
            : base()
        {
        }
        public SoundInputEnumerator(IContainer container) :
            base(container)
        {
        }
        public override string ToString()
        {
            return "Sound Card Input Enumerator";
        }
        public override void AddServiceToSite()
        {
            IServiceContainer srvsCont = 
                Site.GetService(typeof(IServiceContainer)) 
                                as IServiceContainer;
            // Publishes this instance in the site's service container under its own type, so other
            // components can look it up.
            srvsCont.AddService(typeof(SoundInputEnumerator), this);
        }
        protected override void FindDevices()
        {
            //critical section - enumerate once only
            lock (typeLock)
            {
                // The flag is tested and set under typeLock, so only the first caller proceeds;
                // nothing clears it.
                if(!enumerated)
                    enumerated = true;
                else
                    return;
            }

            CaptureDevicesCollection coll = new CaptureDevicesCollection();
            // This first MoveNext consumes the first entry without building a driver for it. The
            // loop then runs Count-1 times, so drivers come only from the entries after it. An
            // empty collection returns here.
            if (!coll.MoveNext())
                return;

            for (int i = 0; i < coll.Count-1; i++)
            {
                if (!coll.MoveNext())
                    break;
                try
                {
                    DeviceInformation info = (DeviceInformation)coll.Current;
                    SoundInputDriver driver = new SoundInputDriver(info);
                    // Channel numbers run from 0 to driver.Channels-1, which is the index
                    // SoundInputChannel uses to find its bytes in each frame.
                    for (uint j = 0; j < (uint)driver.Channels; j++)
                    {
                        SoundInputChannel channel =
                        new SoundInputChannel(driver, j);
                        dataInterfaces.Add(channel);
                        driver.RegisterSoundInputChannel(channel);
                    }
                    soundInputDrivers.Add(driver);
                }
                catch (NullReferenceException)
                {
                    // A device whose setup throws NullReferenceException is skipped, and
                    // enumeration goes on with the next entry.
                    continue;
                }
            }
            coll.Reset();
        }
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new DriverTest());
        }
    }
}
