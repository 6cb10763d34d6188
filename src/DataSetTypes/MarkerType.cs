namespace DataSetTypes
{
	/// <summary>
	/// Represents a type of marker
	/// </summary>
	public enum MarkerType
	{
		/// <summary>
		/// Specifies a trigger marker.
		/// </summary>
		/// <remarks>
		/// A trigger marker represents the moment that the <see cref="DataGraphControl.DataGraph">DataGraph</see> begins to graph data for this set.  That is, it tells the <see cref="DataGraphControl.DataGraphPane">DataGraphPane</see> to begin (is a hint to the DataGraph to begin) drawing the data from that point on, given that the control had been stopped drawing at an earlier moment.
		/// <para>	For example, consider a user is graphing data in real-time.  The user stops the <see cref="DataGraphControl.DataGraph">DataGraph</see>, changes intensity, then wishes to resume the graph.  In this case, the <see cref="DataManagers.DataManager">DataManager</see> would create a "Trigger" <see cref="DataSetTypes.Marker">Marker</see>, and provide the current time as a point to resume graphing with.  Upon resume, the <see cref="DataGraphControl.DataGraphPane">DataGraphPane</see> would skip drawing until there was a point in time specified in the marker.</para>
		/// </remarks>
		TRIGGER,
		/// <summary>
		/// Specifies an event marker.
		/// </summary>
		/// <remarks>
		/// An event marker is meant as a general stamp on the data to give a user an idea of when something happened.  These markers are aesthethic only and do not imply any special form of intervention in the <see cref="DataGraphControl.DataGraph">DataGraph</see> or <see cref="DataGraphControl.DataGraphPane">DataGraphPane</see>.
		/// </remarks>
		EVENT
	}
}
