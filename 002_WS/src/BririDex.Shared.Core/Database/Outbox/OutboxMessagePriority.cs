namespace BririDex.Shared.Core.Database.Outbox
{
    // A lower value is sent first
    public enum OutboxMessagePriority
    {
        High = 0,
        Normal = 1,
        Low = 2
    }
}
