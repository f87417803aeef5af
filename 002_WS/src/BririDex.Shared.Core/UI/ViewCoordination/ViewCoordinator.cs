using System.Collections.Generic;
using System.Linq;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.UI.ViewCoordination
{
    /// <summary>
    /// Maps an ID of type T to its view group and tracks which group is current. T must not be null
    /// for any ID used here, since Dictionary keys cannot be null.
    /// </summary>
    public class ViewCoordinator <T>
	{
		// PROPERTIES
		
		// Platform Navigation
		public IPlatformNavigation PlatformNavigation { get; set; }

		// Dictionary of composite view entities - our ViewGroups (ie. "MyForm").  Attaches a Form name (T) to a specific coordinated view group
		protected Dictionary<T, CoordinatedViewGroup<T>> m_dictViewGroups;

		// Current CoordinatedViewGroup identifier (ie. "MyForm")
		protected T m_oCurrentID;
		public T CurrentID
		{
			get
			{
				return m_oCurrentID;
			}
		}


		// CONSTRUCTORS

		public ViewCoordinator() : this(null)
		{
		}

		/// <summary>
		/// Navigation may be null. ShowGroup then shows the group without touching back navigation.
		/// </summary>
		public ViewCoordinator(IPlatformNavigation oPlatformNavigation)
		{
			PlatformNavigation = oPlatformNavigation;

			m_dictViewGroups = new Dictionary<T, CoordinatedViewGroup<T>>();
		}


		// METHODS

		// Remove view group from ViewCoordinator
		public bool Remove(CoordinatedViewGroup<T> oCoordinatedViewGroup)
		{
			return Remove(oCoordinatedViewGroup.ID);
		}

		/// <summary>
		/// Always reports true, even when no group had this ID, because Dictionary.Remove ignores a
		/// missing key. A null ID throws ArgumentNullException.
		/// </summary>
		public bool Remove(T oID)
		{
			bool bSuccess = false;

			m_dictViewGroups.Remove(oID);
			bSuccess = true;

			Logger.Trace("[ViewCoordinator:Remove] bSuccess=" + bSuccess.ToString());

			return bSuccess;
		}


		// Add a new ViewGroup to the managed dictionary - where an ID is mapped (ie. "MyForm" which has a HomePage and AMenu)
		public bool Add(CoordinatedViewGroup<T> oViewGroup)
		{
			bool bSuccess = false;

			Logger.Trace("[ViewCoordinator:Add] ID="+oViewGroup.ID);

			// Remove if exists...
			Remove(oViewGroup);
			// Removing first turns a duplicate ID into a replacement, instead of the
			// ArgumentException that Dictionary.Add would throw.
			m_dictViewGroups.Add(oViewGroup.ID, oViewGroup);
			bSuccess = true;

			Logger.Trace("[ViewCoordinator:Add] bSuccess=" + bSuccess.ToString());

			return bSuccess;
		}


		// NOTE:  Needs to be done in the right order - so (*the caller*) should add new CVG's FIRST - before invoking this!
		// We can add ourselves to the collection of views that must be hidden if no other CVG's show them
		// NOTE: This is kind of inefficient when adding multiple views - but we will get right result!
		// NOTE: Concatenated version of "AddToHideIfCVGDoesNotShowThisViewEver"
		public bool AddInferHidden(CoordinatedViewGroup<T> oViewGroup)
		{
			bool bSuccess = false;

			// First add the new ViewGroup...
			Logger.Trace("[ViewCoordinator:AddInferHidden] ID="+oViewGroup.ID);
			// Add runs first so the new group's show views join the union below and the new group
			// gets its own hide list. Hide lists only grow here. Groups added later with plain
			// Add, or removed, leave existing hide lists unchanged.
			Add(oViewGroup);

			// Find all the IPlatformViews that are supposed to show in each ViewGroup, 
			// then check if the current CVG shows the Views - if it doesn't (ie. hide the View).
			// Create a "MainViews" list that is used to check if CVG's don't show a particular view - and should thus be added to their Hide set...
			// NOTE: This is different than "HideViews" - as the Rootpage shows a lot of views...when called...and so it CANNOT hide them!
            // NOTE: the reason it's much easier to do this lower in "ViewCoordinator", is because only native platform code understands views very well...
            // and the ViewCoordinator allows us to abstract things out, and also have a higher level of confidence (via our coordinator) over the hiding/showing stuff, 
            // irrespective of the form being shown - yes, we can give a pretty high level of confidence even if you forget to put some hides in your forms ... (helpful!)
			List<IPlatformView> lMainViews = new List<IPlatformView>();
			// Every group needs a non-null ShowViews list here, or AddRange throws. A view shown
			// by several groups appears several times; the hide-list check below keeps it from
			// being added twice.
			foreach (KeyValuePair<T, CoordinatedViewGroup<T>> entry in m_dictViewGroups)
			{
				lMainViews.AddRange(entry.Value.ShowViews);
			}
			Logger.Trace("[ViewCoordinator:AddInferHidden] Total views to Show = "+lMainViews.Count);

			foreach (KeyValuePair<T, CoordinatedViewGroup<T>> entry in m_dictViewGroups)
			{
				if (!entry.Equals(default(KeyValuePair<T, CoordinatedViewGroup<T>>)))
                {
					foreach (IPlatformView oView in lMainViews)
					{
						if (oView != null)
						{
							// If no show view matches it - then we enable it into our hide group...
							if (!entry.Value.ShowViews.Any(plat => (plat != null) && plat.SamePlatformView(oView)))
							{
								// Ensure we have a group...
								if (entry.Value.HideViews == null)
								{
									entry.Value.HideViews = new List<IPlatformView>();
								}

								// Addif it's not there...
								if (!entry.Value.HideViews.Any(plat => (plat != null) && plat.SamePlatformView(oView)))
								{
									entry.Value.HideViews.Add(oView);
								}
							}
						}
					}

					if (entry.Key != null)
					{
						Logger.Trace("[ViewCoordinator:AddInferHidden] Key T=" + entry.Key);
					}

					if ((entry.Value != null) && (entry.Value.HideViews != null))
					{
						Logger.Trace("[ViewCoordinator:AddInferHidden] Value HideViews.Count=" + entry.Value.HideViews.Count);
					}
                }
            }

			bSuccess = true;

			Logger.Trace("[ViewCoordinator:AddInferHidden] bSuccess=" + bSuccess.ToString());

			return bSuccess;
		}


		/// <summary>
		/// CurrentID changes before the lookup and is restored if the ID is unknown or Show fails.
		/// CurrentID therefore only moves to a group whose Show succeeded.
		/// </summary>
		public bool ShowGroup(T oID)
		{
			bool bSuccess = false;

			Logger.Trace("[ViewCoordinator:ShowGroup] oID=" + oID);

			// Store the orig ID
			T oOrigID = m_oCurrentID;

			// Set the new ID
			m_oCurrentID = oID;

			CoordinatedViewGroup<T> oViewGroup = null;
			if (m_dictViewGroups.TryGetValue(oID, out oViewGroup))
			{
				Logger.Trace("[ViewCoordinator:ShowGroup] oViewGroup=" + oViewGroup.ToString());

				bSuccess = oViewGroup.Show();

				// enable/disable platform forward/backward navigation...
				if ((bSuccess) && (PlatformNavigation != null))
				{
					// Back navigation follows the group just shown, and only after its Show
					// succeeded.
					PlatformNavigation.EnableBackwardNavigation(oViewGroup.BackNavigationEnabled);
				}
			}

			// RESTORE - IF UPDATE IS NOT SUCCESSFUL...
			if (!bSuccess)
			{
				m_oCurrentID = oOrigID;
			}

			Logger.Trace("[ViewCoordinator:ShowGroup] bSuccess=" + bSuccess.ToString());

			return bSuccess;
		}
	}
}
