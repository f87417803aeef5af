using System.Threading.Tasks;
using BririDex.Shared.Core.Database.Outbox;

namespace BririDex.Shared.Core.Models.Outbox
{
    // Sends the outbox messages of one message type; registered under the message type's full name
    public interface IOutboxSender
    {
        Task<bool> SendMessage(OutboxMessage oOutboxMessage);
    }
}
