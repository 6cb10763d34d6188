using System;

namespace DataParadigm
{
	/// <summary>
	/// The EventHandler that must be called when a IDataHandler
	/// has new data to transmit to a sink.
	/// </summary>
	public delegate void NewDataEventHandler(IDataHandler sender, NewDataArgs args);

	/// <summary>
	/// Interface representing the information, similar to a physical attribute for
	/// computer programs.  In short, an attribute is a piece of information or a way
	/// of encoding information.
	/// </summary>
	public interface IData
	{
		/// <summary>
		/// Gets or sets the data.  The user of the IData type must know what to
		/// cast the data as, and it should throw an Exception is the data is invalid.
		/// </summary>
		object Data { get; set; }
		/// <summary>
		/// Gets the represented by this object.
		/// </summary>
		IDataSemantics Semantics{get;}
		/// <summary>
		/// Clones this object.  It should make a deep copy, but it may not.
		/// </summary>
		IData Clone();
	}

	/// <summary>
	/// A somewhat more useful and usable instance of the IData interface.
	/// </summary>
	public interface IDataSemantics : IData
	{
		/// <summary>
		/// Gets the type that this instance stores.
		/// </summary>
		Type Type{get;}
	}

	public class NewDataArgs : EventArgs
	{
		protected IData[] data;
		/// <summary>
		/// Local time taken when the args are built, not when a sink handles them.
		/// </summary>
		protected DateTime timeStamp = DateTime.Now;
		/// <summary>
		/// Kept only by the parameterless constructor; the others overwrite it, even with null.
		/// </summary>
		protected string source = "No Specified Source";

		/// <summary>
		/// Stored by reference, so later changes to the caller's array show through Data.
		/// </summary>
		public NewDataArgs(IData[] data, string source)
		{
			this.data = data;
			this.source = source;
		}

		public NewDataArgs(string source)
		{
			this.source = source;
		}

		public NewDataArgs()
		{
		}

		public IData[] Data
		{
			get{return data;}
		}

		public bool HasData
		{
			// An empty array still counts as data; only null makes this false.
			get{if (data == null){return false;}return true;}
		}

		public DateTime TimeStamp
		{
			get{return timeStamp;}
		}

		public string Source
		{
			get{return source;}
			set{source = value;}
		}

		public override string ToString()
		{
			// Time of day only, so events from different days print alike.
			return timeStamp.TimeOfDay + ": Data received from " + source;
		}
	}
}
