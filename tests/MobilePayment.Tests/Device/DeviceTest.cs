using System;
using Android.App;
using Android.Content;

namespace MobilePayment.Tests.DeviceServices
{
    // A device test runs the app's services on a new device, with an Application as the app's context; it puts the device back after.
    public abstract class DeviceTest : IDisposable
    {
        protected readonly Application m_oApplication = new Application();
        /// <summary>
        /// Read while the test object is built, before the constructor swaps in m_oApplication, so
        /// Dispose can restore it.
        /// </summary>
        readonly Context m_oPreviousContext = Application.Context;

        protected DeviceTest()
        {
            Device.Reset();
            Device.ResetSensors();
            SetApplicationContext(m_oApplication);
        }

        public void Dispose()
        {
            SetApplicationContext(m_oPreviousContext);
            // Sensors are reset again so a location set here does not reach the next test.
            Device.ResetSensors();
        }

        // The device sets Application.Context when it starts an app; these tests start none.
        protected static void SetApplicationContext(Context oContext)
        {
            // The static property is set by reflection with a null target; a null context is
            // allowed.
            typeof(Application).GetProperty(nameof(Application.Context)).SetValue(null, oContext);
        }
    }
}
