/*
 * Holds the outcome of an operation; the constructor starts every result as a failure with
 * ErrorCode -1 and an empty message, so a caller that never fills it in reports failure.
 */
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Models
{
    public class BaseExecuteResult
    {
        public BaseExecuteResult()
        {
            Success = false;
            ErrorCode = -1;
            ErrorMessage = "";
        }

        public bool Success { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }

    /// <summary>
    /// Adds a typed payload that stays default(T) until the operation assigns it.
    /// </summary>
    public class BaseExecuteResult<T>: BaseExecuteResult
    {
        public BaseExecuteResult()
        {
            Result = default(T);
        }
        
        public T Result { get; set; }
    }
}
