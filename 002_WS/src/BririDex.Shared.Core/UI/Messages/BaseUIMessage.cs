using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.UI.Messages
{
	public class BaseUIMessage
	{
		public BaseUIMessage()
		{
			// Traces every message constructed, including each subclass instance.
			Logger.Trace("[BaseUIMessage:BaseUIMessage]");
		}

		public override string ToString()
		{
			return StringUtilities.GetProperties(this);
		}
	}

	/// <summary>
	/// Not derived from the non-generic BaseUIMessage, so a BaseUIMessage variable cannot hold one.
	/// </summary>
	public class BaseUIMessage<T>
	{
		// PROPERTIES

		// The payload to be sent for this UI message - much like a function argument
		public T Payload { get; set; }


		// METHODS

		public BaseUIMessage()
		{
			Logger.Trace("[BaseUIMessage<T>:BaseUIMessage]");
		}

		public override string ToString()
		{
			return StringUtilities.GetProperties(this);
		}
	}
}
