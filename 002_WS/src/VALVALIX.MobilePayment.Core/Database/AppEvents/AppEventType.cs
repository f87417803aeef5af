/*
 * App event kinds, numbered from 1, so default 0 matches none.
 */
namespace VALVALIX.MobilePayment.Core.Database.AppEvents
{
    public enum AppEventType
    {
        WebService = 1,
        ResultScreen = 2
    }
}
