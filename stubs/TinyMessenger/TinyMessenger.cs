// Stand-in for TinyMessenger (ITinyMessengerHub, TinyMessengerHub): the message bus that BaseApplication registers; nothing in the project subscribes or publishes yet.
namespace TinyMessenger
{
    public interface ITinyMessengerHub { }

    public class TinyMessengerHub : ITinyMessengerHub { }
}
