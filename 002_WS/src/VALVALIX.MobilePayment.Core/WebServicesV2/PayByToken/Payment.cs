/*
 * Payment body: one Transaction and a list of sales lines, both created in the constructor so
 * neither is null when a request is built.
 */
using VALVALIX.MobilePayment.Core.WebServicesV2.Types;
using BririDex.Shared.Core.WebServices;
using System.Collections.Generic;

namespace VALVALIX.MobilePayment.Core.WebServicesV2.PayByToken
{
    public class Payment : BaseJsonObject
    {
        public Transaction Transaction { get; set; }
        public List<SalesInfo> SalesDetail { get; set; }

        public Payment()
        {
            this.Transaction = new Transaction();

            this.SalesDetail = new List<SalesInfo>();
        }
    }
}
