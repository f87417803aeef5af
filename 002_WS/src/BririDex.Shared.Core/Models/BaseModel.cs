/*
 * Root model type whose only behavior is a ToString that lists the object's properties through
 * StringUtilities.GetProperties.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Messaging;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Models
{
    public class BaseModel
    {
        public BaseModel()
        {
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }
}
