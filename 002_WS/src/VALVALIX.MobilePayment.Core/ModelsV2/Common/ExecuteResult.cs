/*
 * Gives the shared base execute-result types a local name here, in an untyped form and in a form
 * with a typed Result payload.
 */
using BririDex.Shared.Core.Models;

namespace VALVALIX.MobilePayment.Core.ModelsV2.Common
{
    public class ExecuteResult : BaseExecuteResult
    {
        public ExecuteResult()
        {
        }
    }

    public class ExecuteResult<T> : BaseExecuteResult<T>
    {
        public ExecuteResult()
        {
        }
    }
}
