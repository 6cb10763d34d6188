namespace sndCrdInDrv
{
/// <summary>
///   Channels enumerator to define the channels possibles of a device driver.</summary>
/// <remarks>
///   The driver can be MONO (one channel) or STEREO (two channels).</remarks>

	public enum Channels { MONO = 1, STEREO = 2 }
}
