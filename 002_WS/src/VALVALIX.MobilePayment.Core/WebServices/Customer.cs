/*
 * Login request body passed to GetAuthTokenService. The constructor copies the email, PIN,
 * merchant, site authorization and card-display choice from ServiceConfiguration, and builds a
 * fresh CustomerLocation and DebugInfo. Changing ServiceConfiguration after construction leaves an
 * existing instance as it was.
 */
using VALVALIX.MobilePayment.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class Customer : Request
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string Email { get; set; }
        public string PIN { get; set; }
        public string MerchantID { get; set; }
        public CustomerLocation CustomerLocation { get; set; }
        public int SiteAuthorizationType { get; set; }
        public bool ReturnPseudoCardNumber { get; set; }
        public bool ReturnLoyaltyCardNumber { get; set; }
        public DebugInfo DebugInfo { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public Customer()
        {
            this.Email = ServiceConfiguration.Email;
            this.PIN = ServiceConfiguration.PIN;
            this.MerchantID = ServiceConfiguration.MerchantID;
            this.CustomerLocation = new CustomerLocation();
            // The enum is sent as its integer value. For example, SiteLevelAuthorizationCardPAN
            // gives 3 and the NotSpecified default gives 0.
            this.SiteAuthorizationType = (int)ServiceConfiguration.SiteAuthorization;

            // Maps the single display choice onto two flags, and at most one of them is true. A
            // value outside the three cases leaves both at their default of false.
            switch (ServiceConfiguration.DisplayCardRequest)
            {
                case ServiceConfiguration.DisplayCardType.None:
                    this.ReturnPseudoCardNumber = false;
                    this.ReturnLoyaltyCardNumber = false;
                    break;

                case ServiceConfiguration.DisplayCardType.PseudoCard:
                    this.ReturnPseudoCardNumber = true;
                    this.ReturnLoyaltyCardNumber = false;
                    break;

                case ServiceConfiguration.DisplayCardType.LoyaltyCard:
                    this.ReturnPseudoCardNumber = false;
                    this.ReturnLoyaltyCardNumber = true;
                    break;
            }

            // Each request gets its own DebugInfo, stamped with the UTC time of this construction.
            this.DebugInfo = new DebugInfo();
        }
    }
}
