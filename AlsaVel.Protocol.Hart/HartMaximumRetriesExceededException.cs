/*
 * Derives from GeneralHartException, so handlers catching that type or ProtocolException also
 * catch it; each constructor only forwards to the base.
 */
using System;

namespace AlsaVel.Protocol.Hart
{
	public class HartMaximumRetriesExceededException : GeneralHartException
	{
		public HartMaximumRetriesExceededException()
			: base() {}
		public HartMaximumRetriesExceededException(string message)
			: base(message) {}
		public HartMaximumRetriesExceededException(string message, Exception inner)
			: base(message, inner) { }
	}
}
