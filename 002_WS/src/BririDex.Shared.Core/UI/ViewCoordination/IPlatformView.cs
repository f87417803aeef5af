namespace BririDex.Shared.Core.UI.ViewCoordination
{
    public interface IPlatformView
    {
        bool Show();

        bool Hide();

        /// <summary>
        /// ViewCoordinator matches views with this instead of reference equality when building show
        /// and hide lists.
        /// </summary>
        bool SamePlatformView(IPlatformView oView);
    }

    public interface IPlatformNavigation
    {
        bool EnableBackwardNavigation(bool bEnabled);
    }

    // The views a screen coordinates: its content, its activity (progress) view, and its results
    public enum CoordinatedViewType
    {
        Content,
        Activity,
        Success,
        Failure
    }
}
