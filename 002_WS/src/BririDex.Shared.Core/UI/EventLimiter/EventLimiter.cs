using System;
using System.Collections.Generic;

using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.UI.EventLimiter
{
    public class EventLimiter
	{
		// PROPERTIES
		public TimeSpan Interval { get; set; }


		// CONSTRUCTORS
		public EventLimiter() : this(new TimeSpan(0, 0, 1))
		{
		}

		/// <summary>
		/// Entries are keyed by object equality and are never pruned, so every distinct target
		/// stays here. A null target throws from the dictionary.
		/// </summary>
		protected Dictionary<object, DateTime> m_oDictionary = new Dictionary<object, DateTime>();

		public EventLimiter(TimeSpan oInterval)
		{
			Interval = oInterval;

			Logger.Trace("[EventLimiter:EventLimiter]");
		}

		public bool EventTooSoon(object oTarget)
		{
			return IsEventTooSoon(oTarget);
		}

		/// <summary>
		/// The stored time is refreshed only on accepted calls, so rejected calls do not extend the
		/// wait. With a 1 s interval, calls at 0, 0.6 and 1.1 s are accepted, rejected, then
		/// accepted.
		/// </summary>
		public bool IsEventTooSoon(object oTarget)
		{
			bool bTooSoon = false;

			// Get the current time - right now!
			DateTime dtNow = DateTime.Now;

			// Search for the target...
			if (m_oDictionary.ContainsKey(oTarget))
			{
				DateTime dtContained;

				// Get the stored value - which indicates when the target object was last invoked with "IsEventTooSoon"!
				if (m_oDictionary.TryGetValue(oTarget, out dtContained))
				{
					TimeSpan tsDifference = dtNow - dtContained;
					int iCompare = TimeSpan.Compare(tsDifference, Interval);

					Logger.Trace("[EventLimiter:IsEventTooSoon] tsDifference.TotalMilliseconds=" + tsDifference.TotalMilliseconds);
					Logger.Trace("[EventLimiter:IsEventTooSoon] iCompare=" + iCompare);

					// Return that this event is too soon to be processed...
					if (iCompare == -1)
					{
						bTooSoon = true;
					}
				}

				// If this event is NOT too soon - I want to remove/update the element - with a new, update time...
				if (!bTooSoon)
				{
					m_oDictionary.Remove(oTarget);
				}
			}
			
			// If there is no entry for the target in the dictionary - add it!
			if (!m_oDictionary.ContainsKey(oTarget))
			{
				m_oDictionary.Add(oTarget, dtNow);
			}

			if (bTooSoon)
			{
				Logger.Trace("[EventLimiter:IsEventTooSoon] TOO SOON! Event should be ignored.");
			}

			return bTooSoon;
		}
	}
}
