using System;

namespace Motr3D.Exceptions
{
    /// <summary>
    /// Exceptions that occur within Motr3D classes
    /// </summary>
    public class Motr3DException : Exception
    {
        /// <summary>
        /// This is the base of the library's exceptions, so catching it also catches
        /// OutOfVideoMemoryException.
        /// </summary>
        public Motr3DException()
            : base()
        {
        }
    }

    /// <summary>
    /// This class represents an exception that occurs when Motr3D is unable to allocate video resources
    /// </summary>
    public class OutOfVideoMemoryException : Motr3DException
    {
        /// <summary>
        /// No message or inner exception is carried.
        /// </summary>
        public OutOfVideoMemoryException()
            : base()
        {
        }
    }
}
