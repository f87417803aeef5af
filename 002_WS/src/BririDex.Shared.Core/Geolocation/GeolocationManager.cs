namespace BririDex.Shared.Core.Geolocation
{
    /// <summary>
    /// The framework's name for the app's geolocation manager (VALVALIX.MobilePayment.Core.Geolocation), which BaseApplication news up
    /// </summary>
    public class GeolocationManager : VALVALIX.MobilePayment.Core.Geolocation.GeolocationManager
    {
    }
}
