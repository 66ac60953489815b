/*
 * A serializable exception type with the standard message, inner-exception and parameterless
 * constructors, so callers can throw and catch this case separately.
 */
using System;
using System.Runtime.Serialization;

namespace TELVORIX.PaveIR.PPM.Controller
{
    [Serializable]
    public class NoMaffFileException : Exception
    {
        public NoMaffFileException(string message) : base(message)
        {
        }

        public NoMaffFileException(string message, Exception inner) : base(message, inner)
        {
        }

        public NoMaffFileException()
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data by handing that data to the base class.
        /// </summary>
        protected NoMaffFileException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
