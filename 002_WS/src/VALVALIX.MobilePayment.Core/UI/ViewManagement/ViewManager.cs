using System.Collections.Generic;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace VALVALIX.MobilePayment.Core.UI.ViewManagement
{
    /// <summary>
    /// The app's views of a screen
    /// </summary>
    public enum PlatformViewIdType
    {
        Content,
        Activity,
        Success,
        Failure
    }

    /// <summary>
    /// The app's name for the framework's ViewCoordinator over its views
    /// </summary>
    public class ViewManager : ViewCoordinator<PlatformViewIdType>
    {
        /// <summary>
        /// The coordinator's current ID, under the app's name for it.
        /// </summary>
        public PlatformViewIdType CurrentPlatformViewId { get { return CurrentID; } }
    }

    /// <summary>
    /// Builds the framework's CoordinatedViewGroup the way the app names it
    /// </summary>
    public static class ViewGroup
    {
        /// <summary>
        /// The arguments go to the CoordinatedViewGroup constructor unchanged.
        /// </summary>
        public static CoordinatedViewGroup<PlatformViewIdType> Create(PlatformViewIdType eID, List<IPlatformView> lShow, List<IPlatformView> lHide, bool bBackNavigationEnabled)
        {
            return new CoordinatedViewGroup<PlatformViewIdType>(eID, lShow, lHide, bBackNavigationEnabled);
        }
    }
}
