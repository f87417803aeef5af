using BririDex.Shared.Core.Diagnostics;
using System;
using System.Collections.Generic;

namespace BririDex.Shared.Core.UI.ViewCoordination
{
    /// <summary>
    /// Groups views so one Show call makes some visible and hides others. A null list or null entry
    /// is skipped rather than treated as an error.
    /// </summary>
    public class CoordinatedViewGroup<T>
	{
		// PROPERTIES

		// CoordinatedViewGroup identifier (ie. a String "MyForm", etc...)
		public T ID { get; set; }

		// Views that are typically visible together...
		public List<IPlatformView> ShowViews { get; set; }

		// Views that typically hide when form is visible...
		public List<IPlatformView> HideViews { get; set; }

		// Allow backwards navigation to something in the navigation stack that's less than or the same form...
		public bool BackNavigationEnabled { get; set; }

		
		// CONSTRUCTORS

		// NOTE: Somewhat commonly used, as forms may show no views!
		public CoordinatedViewGroup(T oID)
			: this(oID, new List<IPlatformView>() { null }, null, true)
		{
			// The list holds a single null, which UpdateVisibility skips. Show therefore changes
			// nothing and returns true.
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:6]");
		}

		public CoordinatedViewGroup(T oID, IPlatformView oShow)
			: this(oID, new List<IPlatformView>() { oShow }, null, true)
		{
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:5]");
		}

		public CoordinatedViewGroup(T oID, IPlatformView oShow, bool bBackNavigationEnabled)
			: this(oID, new List<IPlatformView>() { oShow }, null, bBackNavigationEnabled)
		{
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:4]");
		}

		public CoordinatedViewGroup(T oID, List<IPlatformView> oShow) 
			: this(oID, oShow, null, true)
		{
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:3]");
		}

		public CoordinatedViewGroup(T oID, List<IPlatformView> oShow, bool bBackNavigationEnabled) 
			: this(oID, oShow, null, bBackNavigationEnabled)
		{
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:2]");
		}

		/// <summary>
		/// Every shorter overload passes null for lHide, which Show treats as nothing to hide.
		/// </summary>
		public CoordinatedViewGroup(T oID, List<IPlatformView> oShow, List<IPlatformView> lHide, bool bBackNavigationEnabled)
		{
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:1]");

			ID = oID;

			ShowViews = oShow;

			HideViews = lHide;

			BackNavigationEnabled = bBackNavigationEnabled;
		}


		// METHODS
		private bool UpdateVisibility(List<IPlatformView> lViews, bool bShow)
		{
			// Becomes false if any view throws, but the loop keeps going so the remaining views
			// still get updated.
			bool bSuccess = true;

			if (lViews != null)
			{
				foreach (IPlatformView v in lViews)
				{
					if (v != null)
					{
						try
						{
							if (bShow)
							{
								v.Show();
							}
							else
							{
								v.Hide();
							}
						}
						catch (Exception e)
						{
							Logger.Trace("[CoordinatedViewGroup:Show] EXCEPTION e=" + e.ToString());

							// Indicate the show opereation was not successful...but keep going to ensure everything is ok as far as visibility...
							bSuccess = false;
						}
					}
				}
			}

			return bSuccess;
		}

		public bool Show()
		{
			bool bSuccess = false;

			// The non-short-circuit & makes sure hide views are updated even when showing failed.
			// With &&, a failed show pass would skip the hide pass.
			if ( (UpdateVisibility(ShowViews, true)) & (UpdateVisibility(HideViews, false)) )
			{
				bSuccess = true;
			}

			Logger.Trace("[CoordinatedViewGroup:Show] bSuccess=" + bSuccess.ToString());

			return bSuccess;
		}
	}
}
