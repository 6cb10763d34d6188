namespace DataSetTypes
{
	/// <summary>
	/// A structure that represents the allowable maximum and minimum value for a dataMember
	/// </summary>
	/// <remarks>These may be used by some controls (like the <see cref="DataGraphControl.DataGraph">DataGraph</see>) to set their scale</remarks>
	public struct Parameter<T> : IParameter<T>
	{
		/// <summary>
		/// default(Parameter&lt;T&gt;) leaves both limits at default(T) and name null.
		/// </summary>
		private T upper;
		private T lower;
		private string name;

		/// <summary>
		/// Creates a Parameter
		/// </summary>
		/// <param name="upper">The upper limit of the Parameter</param>
		/// <param name="lower">The lower limit of the Parameter</param>
		public Parameter(T upper, T lower)
		{
			// Arguments come upper first; no check keeps lower at or below upper, so swapped
			// values are stored as given.
			this.lower = lower;
			this.upper = upper;
			name = "";
		}

		/// <summary>
		/// Creates a Parameter
		/// </summary>
		/// <param name="upper">The upper limit of the Parameter</param>
		/// <param name="lower">The lower limit of the Parameter</param>
		/// <param name="name">The name of the Parameter</param>
		public Parameter(T upper, T lower, string name)
		{
			this.lower = lower;
			this.upper = upper;
			// Unlike the two-argument constructor, this one can store a null name.
			this.name = name;
		}
		#region IParameter Members

		public T Upper
		{
			get
			{
				return upper;
			}
			set
			{
				upper = value;
			}
		}

		public T Lower
		{
			get
			{
				return lower;
			}
			set
			{
				lower = value;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		#endregion
	}
}
