namespace sndCrdInDrv
{
/// <summary>
///   Resolution of the samples (1 channel) of a device.</summary>

	public enum Bps { B_8Bits = 8 , B_16Bits = 16 }
}
