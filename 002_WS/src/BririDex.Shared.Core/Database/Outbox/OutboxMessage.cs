/*
 * One queued outgoing message: priority, creation and last-attempt times, attempt count, the
 * message type name, and the JSON of the message, its context and a lookup object. Priority and
 * LookupToken are indexed because the outbox sorts by the first and filters by the second.
 */
using System;
using Newtonsoft.Json;
using SQLite;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Database.Outbox
{
    public class OutboxMessage : BaseTable
    {
        #region "Constructors"

        public OutboxMessage()
        {
        }

        /// <summary>
        /// Copies every column including OutboxMessageId, so the copy refers to the same database
        /// row and an update or delete through it affects that row.
        /// </summary>
        public OutboxMessage(OutboxMessage oMessage)
        {
            OutboxMessageId = oMessage.OutboxMessageId;
            Priority = oMessage.Priority;
            CreatedDate = oMessage.CreatedDate;
            LastAttemptedDate = oMessage.LastAttemptedDate;
            TotalAttempts = oMessage.TotalAttempts;
            MessageTypeName = oMessage.MessageTypeName;
            MessageJson = oMessage.MessageJson;
            ContextJson = oMessage.ContextJson;
            LookupToken = oMessage.LookupToken;
            LookupJson = oMessage.LookupJson;
        }
        #endregion

        [PrimaryKey, AutoIncrement]
        public int OutboxMessageId { get; set; }

        [Indexed]
        public OutboxMessagePriority Priority { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastAttemptedDate { get; set; }

        public int TotalAttempts { get; set; }

        public string MessageTypeName { get; set; }

        public string MessageJson { get; set; }

        public string ContextJson { get; set; }

        [Indexed]
        public string LookupToken { get; set; }

        public string LookupJson { get; set; }

        #region "Object Overrides"

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
        #endregion
    }
}
