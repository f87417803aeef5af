/*
 * A database row recording an application event: an auto-increment id, the event type, its
 * creation time, summary and detail text, and three untyped string parameters.
 */
using System;
using SQLite;

namespace VALVALIX.MobilePayment.Core.Database.AppEvents
{
    public class AppEvent : BririDex.Shared.Core.Database.BaseTable
    {
        #region "Constructors"

        public AppEvent()
        {
        }
        #endregion

        [PrimaryKey, AutoIncrement]
        public int AppEventInternalID { get; set; }

        public AppEventType Type { get; set; }

        public DateTime CreatedDate { get; set; }

        public string Summary { get; set; }

        public string Detail { get; set; }

        public string Parameter1 { get; set; }

        public string Parameter2 { get; set; }

        public string Parameter3 { get; set; }
    }
}
