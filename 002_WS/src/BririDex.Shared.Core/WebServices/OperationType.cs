/*
 * Choices of request operation and authentication for web service calls.
 */
namespace BririDex.Shared.Core.WebServices
{
    public enum OperationType
    {
        Get,
        Post
    }

    public enum AuthenticationType
    {
        None,
        Basic
    }
}
