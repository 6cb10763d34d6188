namespace DataParadigm
{
	/// <summary>
	/// An interface representing a single unit of computation in the data flow paradigm.
	/// </summary>
	public interface IDataHandler
	{
		/// <summary>
		/// Gets the number of different sinks that send information to this instance.
		/// </summary>
		uint NumberOfSinks{get;}
		/// <summary>
		/// Gets the number of sources that receive data from this instance.
		/// </summary>
		uint NumberOfSources{get;}
		/// <summary>
		/// Gets the name of this instance.  This is used to create a relationship
		/// between the interface and a human-readable format.
		/// </summary>
		string Name{get;}
		/// <summary>
		/// This event is fired from this instance and is handled by the sinks to receive it.
		/// This represents a push-model of the dataflow paradigm.
		/// </summary>
		event NewDataEventHandler OnNewData;

		/// <summary>
		/// This instance handles a batch of information and may process it, however internal implementation deicdes.
		/// This allows for a pull-model of the dataflow paradigm.  The implementation may specify a push or node-model,
		/// however.
		/// </summary>
		/// <param name="data">The info to operate on.</param>
		/// <returns>An array of any event information to send to sinks.</returns>
		IData[] Operation(IData[] data); 
	}
		
}
