// Stand-in for TinyMessenger (ITinyMessengerHub, TinyMessengerHub): the message bus, subscribe and publish by message type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TinyMessenger
{
    public interface ITinyMessage
    {
        object Sender { get; }
    }

    public sealed class TinyMessageSubscriptionToken { }

    public interface ITinyMessengerHub
    {
        TinyMessageSubscriptionToken Subscribe<T>(Action<T> oDeliveryAction) where T : class, ITinyMessage;
        void Unsubscribe<T>(TinyMessageSubscriptionToken oToken) where T : class, ITinyMessage;
        void Publish<T>(T oMessage) where T : class, ITinyMessage;
    }

    public class TinyMessengerHub : ITinyMessengerHub
    {
        private readonly List<(TinyMessageSubscriptionToken Token, Type Type, Action<object> Deliver)> m_oSubscriptions = new List<(TinyMessageSubscriptionToken, Type, Action<object>)>();

        public TinyMessageSubscriptionToken Subscribe<T>(Action<T> oDeliveryAction) where T : class, ITinyMessage
        {
            var oToken = new TinyMessageSubscriptionToken();
            lock (m_oSubscriptions) { m_oSubscriptions.Add((oToken, typeof(T), o => oDeliveryAction((T)o))); }
            return oToken;
        }

        public void Unsubscribe<T>(TinyMessageSubscriptionToken oToken) where T : class, ITinyMessage
        {
            lock (m_oSubscriptions) { m_oSubscriptions.RemoveAll(s => s.Token == oToken); }
        }

        public void Publish<T>(T oMessage) where T : class, ITinyMessage
        {
            List<Action<object>> oTargets;
            lock (m_oSubscriptions) { oTargets = m_oSubscriptions.Where(s => s.Type.IsInstanceOfType(oMessage)).Select(s => s.Deliver).ToList(); }
            foreach (var oDeliver in oTargets) oDeliver(oMessage);
        }
    }
}
