/*
 * Turns the background worker into a stored outbox. Add wraps a message in a NewOutboxMessage and
 * tickles the worker; PerformTask stores it through BaseOutboxDataModel and, once the in-memory
 * queue is drained, sends stored messages in the order Peek yields them. Each message goes to an
 * IOutboxSender resolved from TinyIoC by its type name; a successful send dequeues it, and a
 * failed one is marked with SendFailed and ends that run. Timed passes arrive every 90 seconds
 * with a null parameter, which skips storing and only sends. GetPendingCount and LookupByToken
 * query the data model directly.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using Newtonsoft.Json;

using TinyIoC;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Threading;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Models.Outbox
{
    //
    //  BaseOutboxTask - Class that monitors the datastore for items in the 
    //                   outbox and sends them.
    //
    public class BaseOutboxTask : BaseBackgroundTask<BaseOutboxTask.NewOutboxMessage>
    {
        /// <summary>
        /// Interval between timed passes: 90000 ms, 90 seconds, replacing the base default of two
        /// minutes.
        /// </summary>
        protected const int OUTBOX_DELAY = 90000;

        /// <summary>
        /// Store for queued messages; every insert, send and query goes through it, and while it is
        /// null all of them do nothing.
        /// </summary>
        protected BaseOutboxDataModel m_oOutboxDataModel;

        public BaseOutboxTask(BaseOutboxDataModel oDataModel):base("Outbox")
        {
            Logger.Trace("[BaseOutboxTask:BaseOutboxTask]");
            m_oOutboxDataModel = oDataModel;
        }

        /// <summary>
        /// The interval must be set before calling the base Start, because that call launches the
        /// loop, which reads DelayInterval for its first sleep.
        /// </summary>
        public new bool Start(bool bImmediateDelayExpiration = true)
        {
            Logger.Trace("[BaseOutboxTask:Start]");

            DelayInterval = OUTBOX_DELAY;

            return base.Start(bImmediateDelayExpiration);
        }

        public new bool PleaseStop()
        {
            Logger.Trace("[BaseOutboxTask:PleaseStop]");

            return base.PleaseStop();
        }

        public bool Add(object oMessage, OutboxMessagePriority ePriority=OutboxMessagePriority.Normal)
        {
            return Add(oMessage, null, ePriority);
        }

        public bool Add(object oMessage, object oContext, OutboxMessagePriority ePriority=OutboxMessagePriority.Normal)
        {
            return Add(oMessage, oContext, null, null, ePriority);
        }

        /// <summary>
        /// Returns Tickle's result, so false means the worker is not running and the message was
        /// dropped; a true result means only that it is queued, and it reaches storage later on the
        /// worker thread.
        /// </summary>
        public bool Add(object oMessage, object oContext, string sLookupToken, object oLookup, OutboxMessagePriority ePriority=OutboxMessagePriority.Normal)
        {
            Logger.Trace("[BaseOutboxTask:Add]");

            NewOutboxMessage oNewOutboxMessage = new NewOutboxMessage() { Message = oMessage, Context = oContext, LookupToken=sLookupToken, Lookup=oLookup, Priority = ePriority };

            return Tickle(oNewOutboxMessage);
        }

        /// <summary>
        /// Looks up the sender registered in TinyIoC under the message type name; a failed resolve
        /// is logged and handled like a missing handler, giving false. The sender receives a new
        /// OutboxMessage constructed from the peeked one, and any exception it throws is caught and
        /// also gives false. A null message yields false.
        /// </summary>
        protected virtual async Task<bool> SendMessage(OutboxMessage oOutboxMessage)
        {
            bool bSuccess = false;

            Logger.Trace("[BaseOutboxTask:SendMessage]");

            if (oOutboxMessage != null)
            {
                Logger.Trace("[BaseOutboxTask:SendMessage] oOutboxMessage="+oOutboxMessage);
                Logger.Trace("[BaseOutboxTask:SendMessage] oOutboxMessage.MessageType=" + oOutboxMessage.MessageTypeName);

                IOutboxSender oOutboxSender = null;

                try
                {
                    oOutboxSender = TinyIoCContainer.Current.Resolve<IOutboxSender>(oOutboxMessage.MessageTypeName);
                }
                catch (Exception oException)
                {
                    Logger.Trace("[BaseOutboxTask:SendMessage] EXCEPTION E=" + oException.ToString());
                }

                if (oOutboxSender != null)
                {
                    try
                    {
                        Logger.Trace("[BaseOutboxTask:SendMessage] Send message...");
                        bSuccess = await oOutboxSender.SendMessage(new OutboxMessage(oOutboxMessage));
                        Logger.Trace("[BaseOutboxTask:SendMessage] Message sent...");
                    }
                    catch (Exception oException)
                    {
                        Logger.Trace("[BaseOutboxTask:SendMessage] EXCEPTION E=" + oException.ToString());
                    }
                }
                else
                {
                    Logger.Trace("[BaseOutboxTask:SendMessage] WARNING - NO HANDLER FOR MESSAGE TYPE " + oOutboxMessage.MessageTypeName);
                }
            }
            Logger.Trace("[BaseOutboxTask:SendMessage] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Sends stored messages one at a time until the store is empty or a send fails. Example:
        /// with three stored messages where the second fails, the first is sent and dequeued, the
        /// second is marked through SendFailed, the method returns 1, and the third waits for a
        /// later pass. A Dequeue that returns false is logged but the message still counts as sent.
        /// </summary>
        protected virtual async Task<int> SendMessages()
        {
            int iNumSent = 0;
            if (m_oOutboxDataModel != null)
            {
                OutboxMessage oOutboxMessage;
                bool bSent = true;
                // bSent is tested before Peek, so once a send fails no further message is peeked
                // in this run.
                while ((bSent == true) && ((oOutboxMessage = await m_oOutboxDataModel.Peek()) != null))
                {
                    Logger.Trace("[BaseOutboxTask:SendMessages] Send");
                    bSent = await SendMessage(oOutboxMessage);
                    Logger.Trace("[BaseOutboxTask:SendMessages] bSent=" + bSent);
                    if (bSent == true)
                    {
                        bool bDequeue = await m_oOutboxDataModel.Dequeue(oOutboxMessage);
                        Logger.Trace("[BaseOutboxTask:SendMessages] bDequeue=" + bDequeue);
                        iNumSent++;
                    }
                    else
                    {
                        bool bSendFailed = await m_oOutboxDataModel.SendFailed(oOutboxMessage);
                        Logger.Trace("[BaseOutboxTask:SendMessages] bSendFailed=" + bSendFailed);
                    }

                }
            }
            Logger.Trace("[BaseOutboxTask:SendMessages] iNumSent=" + iNumSent);
            return iNumSent;
        }

        /// <summary>
        /// A non-null parameter is stored first, and sending runs only when bQueueEmpty is true.
        /// Example: three Adds queued before a pass store items one and two with SKIP logged, then
        /// store item three and run SendMessages once, so a burst leads to a single send run. A
        /// null parameter from a timed pass only sends. Exceptions are logged here so the worker
        /// loop keeps going.
        /// </summary>
        protected override async Task<bool> PerformTask(NewOutboxMessage oNewMessage, bool bQueueEmpty)
        {
            bool bSuccess = false;

            Logger.Trace("[BaseOutboxTask:PerformTask] bQueueEmpty=" + bQueueEmpty);
            Logger.Trace("[BaseOutboxTask:PerformTask] Begin = = = = = = = = = = = = = = = = = = = = = = = = = =");

            try
            {
                Logger.Trace("[BaseOutboxTask:PerformTask] oParameter=" + StringUtilities.ForceString(oNewMessage));

                if (m_oOutboxDataModel != null)
                {
                    if (oNewMessage != null)
                    {
                        Logger.Trace("[BaseOutboxTask:PerformTask] Inserting...");
                        bool bInserted = await m_oOutboxDataModel.Enqueue(oNewMessage.Message, oNewMessage.Context, oNewMessage.Priority, oNewMessage.LookupToken, oNewMessage.Lookup);
                        Logger.Trace("[BaseOutboxTask:PerformTask] ...Inserted.  bInserted=" + bInserted);
                    }


                    if (bQueueEmpty == true)
                    {
                        int iNumSent = await SendMessages();
                        Logger.Trace("[BaseOutboxTask:PerformTask] iNumSent=" + iNumSent);
                    }
                    else
                    {
                        Logger.Trace("[BaseOutboxTask:PerformTask] SKIP SendMessages");
                    }
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[BaseOutboxTask:PerformTask] EXCEPTION E=" + oException.ToString());
            }

            Logger.Trace("[BaseOutboxTask:PerformTask] End = = = = = = = = = = = = = = = = = = = = = = = = = = =");
            Logger.Trace("[BaseOutboxTask:PerformTask] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Returns 0 when there is no data model or when the query throws.
        /// </summary>
        public async Task<int> GetPendingCount()
        {
            int iPendingCount = 0;

            if (m_oOutboxDataModel != null)
            {
                try
                {
                    iPendingCount = await m_oOutboxDataModel.QueryPendingCount();
                }
                catch (Exception)
                {

                }
            }

            Logger.Trace("[BaseOutboxTask:GetPendingCount] iPendingCount=" + iPendingCount);
            return iPendingCount;
        }

        /// <summary>
        /// Deserializes the LookupJson of each stored message matching the token into T with
        /// Json.NET, skipping null entries. An exception from the query or from deserializing ends
        /// the loop and the items gathered so far are returned; the list is never null.
        /// </summary>
        public async Task<List<T>> LookupByToken<T>(string sLookupToken)
        {
            List<T> oResult = new List<T>();

            if (m_oOutboxDataModel!=null)
            {
                try
                {
                    List<OutboxMessage> oQueryResult = await m_oOutboxDataModel.QueryByLookupToken(sLookupToken);
                    if (oQueryResult != null)
                    {
                        foreach (OutboxMessage oMessage in oQueryResult)
                        {
                            if (oMessage!=null)
                            {
                                oResult.Add(JsonConvert.DeserializeObject<T>(oMessage.LookupJson));
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            Logger.Trace("[BaseOutboxTask:LookupByToken] oResult.Count=" + oResult.Count);
            return oResult;
        }

        // ==============================================================================
        //
        //      INTERNAL CLASSES
        //
        // ==============================================================================
        public class NewOutboxMessage
        {
            /// <summary>
            /// These values are handed unchanged to BaseOutboxDataModel.Enqueue when the worker
            /// stores the message.
            /// </summary>
            public object Message { get; set; }
            public object Context { get; set; }
            public string LookupToken { get; set; }
            public object Lookup { get; set; }

            public OutboxMessagePriority Priority { get; set; }

            public override string ToString()
            {
                return StringUtilities.GetProperties(this);
            }
        }
    }
}
