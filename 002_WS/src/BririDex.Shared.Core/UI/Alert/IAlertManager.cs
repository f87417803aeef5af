/*
 * Platform alert contracts: an audible task that starts and can be asked to stop, and a manager
 * posting notifications that navigate to a T.
 */
namespace BririDex.Shared.Core.UI.Alert
{
    public interface IAudibleAlertTask
    {
        bool Start();

        bool PleaseStop();
    }

    public interface IAlertManager<T>
    {
        bool Refresh();

        bool Notify(string sTitle, string sMessage, T eNavigation);

        bool Notify(string sTitle, string sMessage, T eNavigation, bool bAudible);

        bool Notify(string sTitle, string sMessage, string sNotificationSummary, T eNavigation, bool bAudible, bool bRefresh);
    }
}
