using System;
using System.IO;
using System.Threading;

namespace DataSetTypes
{
	/// <summary>
	/// Represents a set of data managed by a data manager.
	/// </summary>
	/// <remarks>
	/// Derived classes may override the virtual members to handle their own data format.
	/// <para>A DataSet makes decisions like determining how data blocks are read or few details of how to parse a byte set.  It stores a data buffer, and gives that data to the DataManager that called upon its ability to provide a DataSet.  The methods defined in this class are what a <see cref="DataManagers.BinaryConnection">BinaryConnection</see> relies on to handle data.
	/// </para>
	/// </remarks>
	/// <seealso cref="DataSetTypes.Parameter">Parameter</seealso>
	/// <seealso cref="BlockSize">Use this property to define how long a block is in your DataSet (this may be in multiple bytes; therefore specify this).</seealso>
	/// <seealso cref="DataManagers.BinaryConnection">BinaryConnection</seealso>
	public class DataSet
	{
		/// <summary>
		/// Set after the first Dispose. Later calls do nothing.
		/// </summary>
		protected bool disposed;
		/// <summary>
		/// Only the Buffer and BlockSize setters take this lock. Lock and Unlock use a monitor on
		/// the DataSet itself, so the two locks do not exclude each other.
		/// </summary>
		protected object objectLock = new object();
		
		protected string mainUnit = "No Units";

		protected string secondUnit = "No Units";
		
		/// <summary>
		/// Create a DataSetTypes.DataSet for the specified buffer
		/// </summary>
		/// <param name="data">The data buffer to get data from.</param>
		/// <param name="blockSize">The size of a block in bytes</param>
		/// <remarks>Use this constructor if your data is not double-stamped.
		/// <para>This constructor leaves both the <see cref="MainUnit">MainUnit</see> and the <see cref="SecondUnit">SecondUnit</see> at "No Units".  This is a clear indication that the data is <b>not</b> double-stamped.</para>
		/// </remarks>
		public DataSet(MemoryStream data, ushort blockSize)
		{
			// The stream is kept by reference, so whoever passed it sees every write and every
			// change of Position made here.
			this.data = data;
			this.blockSize = blockSize;
		}

		/// <summary>
		/// Create a DataSetTypes.DataSet for the specified buffer
		/// </summary>
		/// <param name="buffer">The byte array to read data from</param>
		/// <param name="blockSize">The size of a block in bytes</param>
		/// <remarks>Use this constructor if your data is not double-stamped.  That is, if you are only attempting to graph one unit of data.</remarks>
		public DataSet(byte[] buffer, ushort blockSize)
		{
			// A MemoryStream over an array wraps that array without copying and cannot grow.
			// Writes land in the caller's array, and writing past its end throws
			// NotSupportedException.
			data = new MemoryStream(buffer);
			this.blockSize = blockSize;
		}
		
		/// <summary>
		/// Create a DataSetTypes.DataSet for the specified buffer and double-stamp units
		/// </summary>
		/// <param name="data">The buffer to read data from</param>
		/// <param name="mainUnit">The main (master) unit that data is stamped with</param>
		/// <param name="secondUnit">The secondary (slave) unit that the data is stamped with</param>
		/// <param name="blockSize">The size of a block in bytes</param>
		/// <remarks>
		/// For example, if you are reading Voltage over time, the Voltage would be the main unit, or the unit that you are attempting to graph.  The time would be the secondary unit, which would be placed on the slave axis when graphing.  In this case, both the master and the slave axis should paint the same color, because they represent the same unit.
		/// </remarks>
		/// <seealso cref="MainUnit">MainUnit will specify the master unit</seealso>
		/// <seealso cref="SecondUnit">SecondUnit will specify the slave unit</seealso>
		public DataSet(MemoryStream data, string mainUnit, string secondUnit, ushort blockSize)
		{
			this.data = data;
			this.mainUnit = mainUnit;
			this.secondUnit = secondUnit;
			this.blockSize = blockSize;
		}

		/// <summary>
		///Create a DataSetTypes.DataSet for the specified buffer and double-stamp units
		/// </summary>
		/// <param name="buffer">The buffer to read data from</param>
		/// <param name="mainUnit">The main (master) unit that data is stamped with</param>
		/// <param name="secondUnit">The secondary (slave) unit that the data is stamped with</param>
		/// <param name="blockSize">The size of a block in bytes</param>
		/// <remarks>
		/// For example, if you are reading Voltage over time, the Voltage would be the main unit, or the unit that you are attempting to graph.  The time would be the secondary unit, which would be placed on the slave axis when graphing.  In this case, both the master and the slave axis should paint the same color, because they represent the same unit.
		/// </remarks>
		/// <seealso cref="MainUnit">MainUnit will specify the master unit</seealso>
		/// <seealso cref="SecondUnit">SecondUnit will specify the slave unit</seealso>
		public DataSet(byte[] buffer, string mainUnit, string secondUnit, ushort blockSize)
		{
			this.data = new MemoryStream(buffer);
			this.mainUnit = mainUnit;
			this.secondUnit = secondUnit;
			this.blockSize = blockSize;
		}

		/// <summary>
		/// Create a DataSetTypes.DataSet for the specified buffer and limit parameters
		/// </summary>
		/// <param name="buffer">The buffer to read data from</param>
		/// <param name="master">The limits of the main (master) values</param>
		/// <param name="slave">The limits of the secondary (slave) values</param>
		/// <param name="blockSize">The size of a block in bytes</param>
		/// <seealso cref="MasterParameter">MasterParameter</seealso>
		/// <seealso cref="SlaveParameter">SlaveParameter</seealso>
		public DataSet(byte[] buffer, IParameter<float> master, IParameter<float> slave, ushort blockSize)
		{
			// Only this constructor sets the parameters; the other constructors leave them null
			// until assigned through the properties.
			this.data = new MemoryStream(buffer);
			this.masterParameter = master;
			this.slaveParameter = slave;
			this.blockSize = blockSize;
		}
	
		/// <summary>
		/// Dispose this DataSet, allowing it to release resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			
		}
		
		/// <summary>
		/// Dispose resoures, used by Dispose() and the finalizer
		/// </summary>
		/// <param name="disposing">Whether or not to dispose managed resources</param>
		protected virtual void Dispose(bool disposing)
		{
			if(!disposed)
			{
		
				if(disposing)
				{
					// After disposal, members that use the stream's Position or Length throw
					// ObjectDisposedException.
					data.Dispose();
					GC.SuppressFinalize(this);
				}
			}
			disposed = true;
		}

		/// <summary>
		/// Get or set the current buffer.
		/// </summary>
		/// <remarks>
		/// Set/get the underlying bytes in this DataSet
		/// <para>
		/// Retrieving an array via the get statement of this property bounces back to the caller a copy of the underlying buffer.</para>
		/// <para>
		/// Writing to this buffer will set the Buffer to reference the passed buffer, instead of copying the bytes over.  It is a shallow copy in this sense.
		/// </para>
		///	</remarks>
		///	<exception cref="NullReferenceException">Data is null.</exception>
		///	<exception cref="NotSupportedException">Data is not written or retrevied sequentially.</exception>
		///	/// <exception cref="ArgumentNullException">Data passed to the buffer is null.</exception>
		///	/// <example>
		///	<code>
		/// byte[] buffer = { (byte)0x01, (byte) 0x02, (byte) 0x03 };
		///	data.Buffer = buffer;  //After this code executes, data.Buffer references buffer, no copy is made
		///	</code>
		///	</example>
		///	<example>
		///	<code>
		/// data.Buffer[0] = (byte)0xFF;  //This does not set the first byte of the buffer.  It sets the first byte of the array returned - a copy of the underlying buffer.
		///	</code>
		///	</example>
		///		
		public virtual Byte[] Buffer
		{
			get
			{
				// ToArray copies the whole content up to Length, whatever the current Position is.
				return data.ToArray();
			}
			set
			{
				lock(objectLock)
				{
					// The old stream is replaced without being disposed. The new one is fixed at
					// the array's length, and a null value throws ArgumentNullException.
					data = new MemoryStream(value);
				}
			}
		}
		/// <summary>
		/// Gets or sets the byte at the specified location in the buffer for this DataSet
		/// </summary>
		/// <remarks>
		/// This property accesses the underlying buffer for its value.  This can be used to set or get the underlying data for this dataset.
		/// </remarks>
		/// <param name="index">The location in the buffer to set or get the value from.</param>
		/// <exception cref="IndexOutOfRangeException">Index must be greater than or equal to 0, and less than <see cref="BufferLength">BufferLength</see></exception>
		/// <exception cref="ArgumentNullException">A byte at index location was not specified to be set</exception>
		/// <exception cref="NotSupportedException">The DataSetTypes.DataSet does not support writing to these indices because the underlying buffer is read-only.</exception>
		/// <exception cref="NotSupportedException">Setting an index of the buffer means that there must be a stream allowing writing of the underlying buffer.  This exception is thrown when a method called by the setter does not allow writing.</exception>
		public virtual byte this[int index]
		{
			get
			{
				// Only the upper bound is checked here. A negative index makes the Position setter
				// throw ArgumentOutOfRangeException.
				if(index >= data.Length)
					throw new IndexOutOfRangeException();
				// The indexer moves the shared Position, so it changes where the next CurrentByte,
				// ReadBytes or ReadBlocks call starts.
				data.Position = index;
				return (byte)data.ReadByte();
			}
			set
			{
				// There is no bounds check. On a fixed-size stream, writing at or past the end
				// throws NotSupportedException; an expandable stream grows instead.
				data.Position = index;
				data.WriteByte(value);
			}
		}
		public virtual int Position
		{
			get
			{
				return (int)data.Position;
			}
			set
			{
				data.Position = value;
			}
		}
	
		/// <summary>
		/// Gets or sets the current byte where this DataSet's position is.
		/// </summary>
		public virtual byte CurrentByte
		{
			get
			{
				// At the end of the stream ReadByte returns -1, which casts to 255, so reading
				// past the end yields 255 instead of throwing.
				return (byte)data.ReadByte();
			}
			set
			{
				// Each read or write advances Position by one byte.
				data.WriteByte(value);
			}
		}

		/// <summary>
		/// The length of the buffer for this set
		/// </summary>
		public  virtual int BufferLength
		{
			get
			{
				return (int)data.Length;
			}
		}
		
		/// <summary>
		/// The number of blocks in this DataSet
		/// </summary>
		public virtual int BlocksLength
		{
			get
			{
				// Integer division drops a trailing partial block, e.g. 10 bytes with blockSize 4
				// give 2 blocks. A blockSize of 0 throws DivideByZeroException.
				return (int)(data.Length / blockSize);
			}
		}
		
		protected ushort blockSize;

		/// <summary>
		/// Gets or sets the size of a block
		/// </summary>
		/// <remarks>As an example consider a dataset that consisted of individual bytes.  If this dataset read and presented each 
		/// byte (each byte representing a sample), then this would be set to 1.  If it read and presented each 2 bytes, then this would 
		/// be set to 2.</remarks>
		public virtual ushort BlockSize
		{
			get
			{
				return blockSize;
			}
			set
			{
				lock(objectLock)
				{
					blockSize = value;
				}
			}
		}
		protected MemoryStream data;

		/// <summary>
		/// Gets or sets the Main unit for this DatatSet.
		/// </summary>
		/// <remarks>This allows you specify the main "stamp" for the data.  If your data has a main stamp as, for example, time, you would set this to time (e.g. "MainUnits = "s"").  This results in the default behavior that the xAxis of the graph 
		/// represents the main "stamp."  In turn, SecondUnit allows you specify the secondary "stamp."</remarks>
		virtual public string MainUnit
		{
			get
			{
				return mainUnit;
			}
			set
			{
				mainUnit = value;
			}
		}
		virtual public string SecondUnit
		{
			get
			{
				return secondUnit;
			}
			set
			{
				secondUnit = value;
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether or not this DataSet has been disposed (true) or not (false)
		/// </summary>
		/// <remarks>Disposing is a way to release memory in your DataSetTypes.DataSet</remarks>
		/// <seealso cref="Dispose()">Dispose</seealso>
		public virtual bool Disposed
		{
			get
			{
				return disposed;
			}
		}

		private IParameter<float> masterParameter;

		public IParameter<float> MasterParameter
		{
			get
			{
				return masterParameter;
			}
			set
			{
				masterParameter = value;
			}
		}

		private IParameter<float> slaveParameter;

		public IParameter<float> SlaveParameter
		{
			get
			{
				return slaveParameter;
			}
			set
			{
				slaveParameter = value;
			}
		}
		/// <summary>
		/// Locks the DataSet (used in derived DataSet classes as well), which is used for synchronization.
		/// </summary>
		/// <remarks>
		/// Use this method within the DataSet for locking (which ensures consistent retrevial of data)
		/// </remarks>
		public void Lock()
		{
			// Locks on this object, not on objectLock. The monitor is reentrant, so each Lock
			// needs a matching Unlock on the same thread.
			Monitor.Enter(this);
		}
		
		/// <summary>
		/// Locks the DataSet (used in derived DataSet classes as well), which is used for synchronization
		/// </summary>
		/// <remarks>
		/// Use this method within the DataSetTypes.DataSet for locking (which ensures consistent retrevial of data)
		/// <para>
		///The timeoutMS parameter specifies the amount of time to wait before failing to lock the DataSet.  This method will terminate even if the lock is not obtained, and will return false to prevent a hang due to deadlock.
		/// </para>
		/// </remarks>
		/// <returns>False if the lock fails</returns>
		public bool Lock(int timeoutMs)
		{
			// Returns false when the timeout elapses; only call Unlock after a true result.
			// Timeout.Infinite (-1) waits without limit.
			return Monitor.TryEnter(this, timeoutMs);
		}

		/// <summary>
		/// Unlocks the DataSetTypes.DataSet (used in derived DataSet classe)s, which decrements internal lock counter, and releases data if reaches zero.
		/// </summary>
		/// <remarks>
		/// Use this method within the DataSetTypes.DataSet for unlocking (which ensures that lock count does not fall out of sync)
		/// </remarks>
		public void Unlock()
		{
			// Throws SynchronizationLockException if the calling thread does not hold the lock.
			Monitor.Exit(this);
		}
		
		/// <summary>
		/// Reads the specified number of bytes from the specified posiiton
		/// </summary>
		/// <param name="position">The position to read from </param>
		/// <param name="count">The number of bytes to read</param>
		/// <returns>Bytes read from buffer</returns>
		/// <remarks>Use this whenver you wish to read a specified byte number.  The position parameter indicates where in the buffer to read the bytes.
		/// </remarks>
		public virtual byte[] ReadBytes(int position, int count)
		{
			// Read may return fewer bytes near the end of the stream. The rest of the result stays
			// zero, and its length is always count.
			data.Position = position;
			byte[] buffer = new byte[count];
			data.Read(buffer, 0, count);
			return buffer;
		}

		/// <summary>
		/// Reads specified bytes
		/// </summary>
		/// <param name="blockPosition">The position to read from </param>
		/// <param name="count">The number of blocks to read</param>
		/// <returns>Byte converted Blocks</returns>
		/// <remarks>Use this whenever you wish to read a specified number of blocks.  The position parameter indicates where in the buffer to read the bytes, with a block position that accounts for BlockSize.  The returns object will be of the type that is required to store the block.</remarks>
		public virtual object[] ReadBlocks(int blockPosition, int count)
		{
			object[] blocks = new object[count];
			byte[] buffer = new byte[blockSize * count];
			// Block positions are converted to bytes, e.g. block 3 with blockSize 2 starts at byte
			// 6.
			data.Position = blockPosition * blockSize;
			data.Read(buffer, 0, buffer.Length);
			for(int index = 0; index < count; index++)
			{
				// Values are decoded in the platform byte order (BitConverter.IsLittleEndian).
				// Block sizes other than 1, 2, 4 or 8 leave the entries null. Blocks past the end
				// of the stream decode as zero.
				switch(blockSize)
				{
					case 1:
						blocks[index] = buffer[index];
					break;
					case 2:
						blocks[index] = BitConverter.ToUInt16(buffer, index*2);
					break;
					case 4:
						blocks[index] = BitConverter.ToUInt32(buffer, index*4);
					break;
					case 8:
						blocks[index] = BitConverter.ToUInt64(buffer, index*8);
					break;
					default:
					//BlockSize is of an unsupported length
					break;
				}//switch
			}//for index
			return blocks;
		}
	}
}
