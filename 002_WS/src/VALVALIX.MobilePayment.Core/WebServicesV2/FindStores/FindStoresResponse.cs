/*
 * Response to FindStores: the error block plus the list of store locations found.
 */
using VALVALIX.MobilePayment.Core.WebServicesV2.Common;
using System.Collections.Generic;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.FindStores
{
    public class FindStoresResponse : Response
    {
        public List<MPayStoreLocation> Stores { get; set; }
    }
}
