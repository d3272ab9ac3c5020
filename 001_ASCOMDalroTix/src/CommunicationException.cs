/*
 * Exception type for communication failures, offering the three standard constructors, which pass
 * the message and inner exception to Exception.
 */
using System;

namespace ASCOM.DalroTix
{
	[Serializable()]
	public sealed class CommunicationException : Exception
	{
		public CommunicationException()
			: base()
		{ }

		public CommunicationException(string message)
			: base(message)
		{ }

		public CommunicationException(string message, Exception innerException)
			: base(message, innerException)
		{ }
	}
}
