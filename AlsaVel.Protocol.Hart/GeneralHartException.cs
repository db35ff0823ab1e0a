/*
 * Error type deriving from ProtocolException; its three constructors pass message and inner
 * exception to the base unchanged.
 */
using System;

using AlsaVel.Protocol;

namespace AlsaVel.Protocol.Hart
{
	public class GeneralHartException : ProtocolException
	{
		public GeneralHartException()
			: base() {}
		public GeneralHartException(string message)
			: base(message) {}
		public GeneralHartException(string message, Exception inner)
			: base(message, inner) { }
	}
}
