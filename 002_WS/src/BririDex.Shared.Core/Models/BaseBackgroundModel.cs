using BririDex.Shared.Core.Diagnostics;


namespace BririDex.Shared.Core.Models
{
    //
    //  BaseBackgroundModel - Base model class providing the base functionality to subscribe to 
    //                        a background task to perform database queries and also accept messages,
    //                        process them, and enqueue them to a background task
    //
    public class BaseBackgroundModel : BaseModel
    {
        /// <summary>
        /// The virtual call below runs a derived override before the derived constructor body, so
        /// an override sees field initializers but nothing the derived constructor assigns.
        /// </summary>
        public BaseBackgroundModel()
        {
            Logger.Trace("[BaseBackgroundModel:BaseBackgroundModel]");

            SubscribeToMessengerEvents();
        }

        /// <summary>
        /// Returns false here; derived models override this to subscribe and report whether they
        /// did.
        /// </summary>
        protected virtual bool SubscribeToMessengerEvents()
        {
            bool bSuccess = false;
            Logger.Trace("[BaseBackgroundModel:SubscribeToMessengerEvents] bSuccess=" + bSuccess);
            return bSuccess;
        }
    }
}
