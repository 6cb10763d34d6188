/*
 * Builds one sine period as bytes, scaling -1..1 onto 0..255.
 */
using System;

namespace SoftSigGen
{
    struct Sine : ISignalGenerator
    {
        public byte[] GenerateSignal(int samples)
        {
            Byte[] sampleSet = new Byte[samples];
            double stepSize = 2 * Math.PI / samples;

            // With 4 samples the step is pi/2, giving bytes 128, 255, 128, 0.
            for (int i = 0; i < samples; i++)
                sampleSet[i] = (byte)Math.Round((Math.Sin(stepSize * i) + 1) * 127.5);

            return sampleSet;
        }
    }
}
