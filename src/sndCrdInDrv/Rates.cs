namespace sndCrdInDrv
{
	#region DOCUMENTATION
	/// <summary>
	///   Rates enumerator to define the sample rate possibles of a device driver.</summary>
	/// <remarks>
	///   When a SoundIO module is creating it are checked the rates of the device and included
	///   in the list of properties of the module.</remarks>
	#endregion

	public enum Rates { R_11KHz = 11025, R_22KHz = 22050, R_44KHz = 44100, R_48KHz = 48000, R_96KHz = 96000 }
}
