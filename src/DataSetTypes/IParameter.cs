namespace DataSetTypes
{
	/// <summary>
	/// Allows for a paramater during run-time, where the type (visibility) can't be used.
	/// </summary>
	public interface IParameter<T>
	{
		/// <summary>
		/// Implementations need not keep Lower at or below Upper.
		/// </summary>
		T Upper { get; set;}
		T Lower { get; set; }
		string Name { get; set; }
	}
}
