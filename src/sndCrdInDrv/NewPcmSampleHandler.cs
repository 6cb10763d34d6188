using System;
using System.IO;
using DataSetTypes;
namespace sndCrdInDrv
{
/// <summary>
///   STRUCT: Represent a sample of device, including the sample itself and all the format info
///   (sample rate, bits per sample, etc).
///   <remarks>
///   Need for return it when a new sample event is launched.</remarks>
///   </summary>
	
	public struct PcmSample
	{
		public Rates			rate;
		public Bps			bps;
		/// <summary>
		/// Bytes per PCM frame, channels times bps/8; STEREO with B_16Bits gives 2 * 16/8 = 4.
		/// </summary>
		public UInt16			blockAlign;
		public UInt32			length;
		public Channels			channels;
		public MemoryStream		sample;
	}

/// <summary>
///   Delegate for new Pcm sample event.</summary>

	public delegate void NewPcmSampleHandler(PcmSample currentSample);
}
