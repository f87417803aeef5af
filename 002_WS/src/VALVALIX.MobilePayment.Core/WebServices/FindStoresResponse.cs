using System.Collections.Generic;
using VALVALIX.MobilePayment.Core.WebServices.Common;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class FindStoresResponse : Response
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public List<MPayStoreLocation> Stores { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public FindStoresResponse()
        {
        }
    }
}
