/*
 * Card number to display, together with the bar code format used to render it.
 * GetAuthTokenResponse carries one for a pseudo card and one for a loyalty card, and
 * ServiceConfiguration keeps one as DisplayCardResponse.
 */
using VALVALIX.MobilePayment.Core.WebServices.Types;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class DisplayCard
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string CardNumber { get; set; }
        public eBarCodeFormatType BarCodeFormat { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public DisplayCard()
        {
        }
    }
}
