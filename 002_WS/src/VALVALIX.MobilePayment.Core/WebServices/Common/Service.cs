/*
 * Base class for the app's web-service calls. Each subclass passes its method URL segment and
 * request, and this constructor pairs them with the configured base URL. It also sets Basic
 * authentication using the configured username and password.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace VALVALIX.MobilePayment.Core.WebServices.Common
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class Service : BaseService
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public Service(string sMethodUrlSegment, Request oRequest)
            : base(ServiceConfiguration.BaseUrl, sMethodUrlSegment, oRequest)
        {
            Logger.Trace("[Service:Service]");

            // The credentials are read once for each service instance, at construction.
            this.AuthenticationType = AuthenticationType.Basic;
            this.Username = ServiceConfiguration.Username;
            this.Password = ServiceConfiguration.Password;
        }
    }
}
