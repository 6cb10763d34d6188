using System;
using System.IO;

namespace DataSetTypes
{
	/// <summary>
	/// A DataSet of analog samples: the master parameter spans the time the samples cover, the slave parameter
	/// the references of the values.
	/// </summary>
	public class AnalogDataSet : DataSet
	{
		/// <summary>
		/// Create an AnalogDataSet for the specified buffer
		/// </summary>
		/// <param name="buffer">The samples</param>
		/// <param name="span">The time the samples cover, in seconds</param>
		/// <param name="blockSize">The size of a sample in bytes</param>
		/// <param name="upper">The value of the highest sample, in volts</param>
		/// <param name="lower">The value of the lowest sample, in volts</param>
		public AnalogDataSet(byte[] buffer, float span, ushort blockSize, float upper, float lower) : this(new MemoryStream(buffer), span, blockSize, upper, lower)
		{
		}

		/// <summary>
		/// Create an AnalogDataSet for the specified stream
		/// </summary>
		public AnalogDataSet(MemoryStream data, float span, ushort blockSize, float upper, float lower) : base(data, blockSize)
		{
			// The master parameter runs from span down to 0 seconds, in the same upper-then-lower
			// order as the slave parameter.
			MasterParameter = new Parameter<float>(span, 0f, "Seconds");
			SlaveParameter = new Parameter<float>(upper, lower, "Volts");
		}

		/// <summary>
		/// The value of the highest sample
		/// </summary>
		public float UpperReference
		{
			// Reads and writes SlaveParameter directly, so a change here shows through
			// SlaveParameter and the reverse.
			get
			{
				return SlaveParameter.Upper;
			}
			set
			{
				SlaveParameter.Upper = value;
			}
		}

		/// <summary>
		/// The value of the lowest sample
		/// </summary>
		public float LowerReference
		{
			get
			{
				return SlaveParameter.Lower;
			}
			set
			{
				SlaveParameter.Lower = value;
			}
		}
	}
}
