using System;

namespace DataSetTypes
{
	/// <summary>
	/// This structure is used to mark locations in the DataSet 
	/// </summary>
	public struct Marker
	{
		/// <summary>
		/// Creates a Marker
		/// </summary>
		/// <param name="timeStamp">The position of the Marker</param>
		/// <param name="type">The MarkerType of the Marker</param>
		public Marker (DateTime timeStamp, MarkerType type)
		{
			this.timeStamp = timeStamp;
			this.markerType = type;
			this.comment = "";
		}
		/// <summary>
		/// Creates a Marker
		/// </summary>
		/// <param name="timeStamp">The position of the Marker</param>
		/// <param name="type">The MarkerType of the Marker</param>
		/// <param name="comment">The Comment assigned to the Marker</param>
		public Marker(DateTime timeStamp, MarkerType type, string comment)
		{
			this.timeStamp = timeStamp;
			this.markerType = type;
			// May store null, whereas the other constructors always start with an empty comment.
			this.comment = comment;
		}
		/// <summary>
		/// Creates a Marker
		/// </summary>
		/// <remarks>The current DateTime is used as a TimeStamp for this Marker</remarks>
		public Marker(MarkerType type)
		{
			// DateTime.Now yields local time; the other constructors keep whatever Kind the caller
			// passes.
			timeStamp = DateTime.Now;
			markerType = type;
			comment = "";
		}

		/// <summary>
		/// default(Marker) bypasses the constructors: comment is null, timestamp is
		/// DateTime.MinValue and type is TRIGGER, the first enum member.
		/// </summary>
		private DateTime timeStamp;
	
		private MarkerType markerType;

		private string comment;

		public string Comment
		{
			get
			{
				return comment;
			}
			set
			{
				comment = value;
			}
		}

		public MarkerType MarkerType
		{
			get
			{
				return markerType;
			}
		}

		/// <summary>
		/// Returns a System.Type of <see cref="System.UInt64">UInt64</see>
		/// </summary>
		public Type Type
		{
			get
			{
				return typeof(UInt64);
			}
		}
		
		/// <summary>
		/// Gets or sets the data object for this marker
		/// </summary>
		/// <remarks>Do not confuse Data with the <see cref="Comment">Comment</see> property.  The Data is the TimeStamp of the Marker (stored as a <see cref="System.DateTime">DateTime</see> object.  Comment is a separate string property.</remarks>
		public object Data
		{
			get
			{
				return timeStamp;
			}
			set
			{
				// Unboxing throws InvalidCastException unless value is a boxed DateTime, and
				// NullReferenceException for null.
				timeStamp = (DateTime)value;
			}
		}

		/// <summary>
		/// Gets or sets the TimeStamp position for this marker.
		/// </summary>
		public DateTime TimeStamp
		{
			get
			{
				return timeStamp;
			}
			set
			{
				timeStamp = value;
			}
		}
	}
}
