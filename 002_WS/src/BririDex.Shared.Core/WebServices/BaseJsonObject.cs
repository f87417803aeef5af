/*
 * Base types for web service request and response objects: ToString renders any of them through
 * StringUtilities.GetProperties, and the abstract request and response classes only add a
 * constructor trace.
 */
using BririDex.Shared.Core.Utilities;
using Logger = BririDex.Shared.Core.Diagnostics.Logger;

namespace BririDex.Shared.Core.WebServices
{
	public class BaseJsonObject
	{
		public BaseJsonObject()
		{
		}

		public override string ToString()
		{
			return (StringUtilities.GetProperties(this));
        }
	}

	public abstract class BaseRequest : BaseJsonObject
	{
		public BaseRequest() : base()
		{
			Logger.Trace("[BaseRequest:BaseRequest]");
		}
	}

	public abstract class BaseResponse : BaseJsonObject
	{
		public BaseResponse() : base()
		{
            Logger.Trace("[BaseResponse:BaseResponse]");
		}
	}
}
