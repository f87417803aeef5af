/*
 * Tests BaseOutboxBackgroundModel with ReceiptSender, which fails while offline and records each
 * message's Text once online. The test queues messages at three priorities, checks that failed
 * sends stay pending, goes online, and polls with Until until the queue drains. It then checks the
 * send order and that a stopped outbox refuses new messages.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Models.Outbox;
using Newtonsoft.Json;
using TinyIoC;
using Xunit;

namespace MobilePayment.Tests.Core
{
    public class ReceiptMessage
    {
        public string Text { get; set; }
    }

    public class ReceiptSender : IOutboxSender
    {
        /// <summary>
        /// Volatile because the test thread sets it while the outbox's sending code reads it.
        /// </summary>
        public volatile bool Online;
        public readonly ConcurrentQueue<string> Sent = new ConcurrentQueue<string>();
        /// <summary>
        /// This is incremented with Interlocked and counts every call, failed or not.
        /// </summary>
        public int Attempts;

        public async Task<bool> SendMessage(OutboxMessage oOutboxMessage)
        {
            System.Threading.Interlocked.Increment(ref Attempts);
            // A false result leaves the message pending so that it can be retried later.
            if (!Online) return false;
            Sent.Enqueue(JsonConvert.DeserializeObject<ReceiptMessage>(oOutboxMessage.MessageJson).Text);
            return true;
        }
    }

    [Collection("Core")]
    public class OutboxTests
    {
        /// <summary>
        /// Polls up to 200 times, 50 ms apart (about 10 s), then checks once more so that a timeout
        /// fails on the condition itself.
        /// </summary>
        private static async Task Until(Func<Task<bool>> oCondition)
        {
            for (int i = 0; i < 200 && !await oCondition(); i++) await Task.Delay(50);
            Assert.True(await oCondition());
        }

        [Fact]
        public async Task OutboxSendsByPriorityAndKeepsFailedMessagesForLater()
        {
            var oSender = new ReceiptSender();
            // The sender is registered under the message type's full name, and the test relies on
            // this for ReceiptMessage items to reach it.
            TinyIoCContainer.Current.Register<IOutboxSender>(oSender, typeof(ReceiptMessage).FullName);
            var oOutbox = new BaseOutboxBackgroundModel();
            Assert.True(oOutbox.Start());

            // Each message is added with a token and a key. "tx1" groups keys 1 and 2, which
            // LookupByToken returns below.
            Assert.True(oOutbox.Add(new ReceiptMessage { Text = "low" }, null, "tx1", 1, OutboxMessagePriority.Low));
            Assert.True(oOutbox.Add(new ReceiptMessage { Text = "normal" }, null, "tx1", 2));
            Assert.True(oOutbox.Add(new ReceiptMessage { Text = "high" }, null, "tx2", 3, OutboxMessagePriority.High));
            // The wait requires a failed attempt, so the offline path is exercised before the
            // sender goes online.
            await Until(async () => await oOutbox.GetPendingCount() == 3 && oSender.Attempts > 0);
            Assert.Equal(new[] { 1, 2 }, await oOutbox.LookupByToken<int>("tx1"));
            Assert.Empty(oSender.Sent);

            oSender.Online = true;
            // Without a priority this is treated like the normal message, as the send order below
            // shows.
            Assert.True(oOutbox.Add(new ReceiptMessage { Text = "normal2" }));
            await Until(async () => await oOutbox.GetPendingCount() == 0);
            // Priority decides the order first, and messages of equal priority keep the order in
            // which they were added.
            Assert.Equal(new[] { "high", "normal", "normal2", "low" }, oSender.Sent.ToArray());

            Assert.True(oOutbox.PleaseStop());
            // Once stopped, the outbox rejects new messages, so the pending count stays 0.
            Assert.False(oOutbox.Add(new ReceiptMessage { Text = "after stop" }));
            Assert.Equal(0, await oOutbox.GetPendingCount());
        }
    }
}
