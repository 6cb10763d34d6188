/*
 * Enumerator that finds no devices and returns a new virtual signal generator for any id.
 */
using System;

namespace VirtualSignalGenerator
{
    public class VirtualSignalGeneratorEnumerator : Driver.Enumerator
    {
        protected override void FindDevices()
        {}

        public override Driver.AbstractDriver GetDriver(UInt32 id)
        {
            return new VirtualSignalGenerator();
        }
    }
}
