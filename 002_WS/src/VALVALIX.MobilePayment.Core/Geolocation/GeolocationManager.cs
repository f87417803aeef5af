/*
 * Process-wide singleton that owns one Geolocator and keeps the most recent position fix.
 * AndroidSetup must supply the factory before the first StartListening, which builds the
 * Geolocator lazily. StartListening requests updates and arms a one-shot timer that stops them
 * after the given seconds; StopListening cancels both. Each non-null fix replaces LastPosition,
 * which stays readable after listening stops. StatusMessage turns a position and a timeout in
 * minutes into display text.
 */
using System;
using System.Timers;
using Android.Content;
using Android.OS;
using Android.Widget;
using Xamarin.Geolocation;

using BririDex.Shared.Core.Diagnostics;

namespace VALVALIX.MobilePayment.Core.Geolocation
{
    public class GeolocationManager
    {
        //
        // Properties
        //
        private static GeolocationManager c_oInstance = null;
        /// <summary>
        /// The lock guards only singleton creation; no other member takes it, although the timer's
        /// Elapsed handler runs on a thread-pool thread.
        /// </summary>
        private static readonly object c_oLock = new object();

        protected Geolocator m_oGeoLocator;
        /// <summary>
        /// StartListening calls this the first time it finds no Geolocator, and each call builds a
        /// new one wired to this manager's handlers.
        /// </summary>
        protected Func<Geolocator> m_oGeolocatorFactory;

        /// <summary>
        /// Stays null until the first PositionChanged carrying a position.
        /// </summary>
        protected Position m_oPosition;

        protected Timer m_oTimer;

        /// <summary>
        /// In seconds, and remembered for the parameterless StartListening. While it is still 0,
        /// that overload stops listening instead of starting.
        /// </summary>
        protected int m_iGPSTimeout;



        //
        // Accessors
        //
        public static GeolocationManager Instance
        {
            get
            {
                lock (c_oLock)
                {
                    if (c_oInstance == null)
                    {
                        c_oInstance = new GeolocationManager();
                    }

                    return c_oInstance;
                }
            }
        }

        public Position LastPosition
        {
            get { return m_oPosition; }
        }



        //
        // Constructor
        //
        protected GeolocationManager()
        {
            Logger.Trace("[GeolocationManager:GeolocationManager]");
        }



        //
        // Methods
        //
        public void AndroidSetup(Context oContext)
        {
            Logger.Trace("[GeolocationManager:AndroidSetup]");

            // Only the context is captured here. Building the Geolocator is deferred to
            // StartListening.
            this.m_oGeolocatorFactory = () =>
                {
                    var oGeolocator = new Geolocator(oContext);

                    this.InitializeGeolocator(oGeolocator);
                    return oGeolocator;
                };
        }

        protected bool InitializeGeolocator(Geolocator oGeolocator)
        {
            bool bSuccess = false;

            Logger.Trace("[GeolocationManager:InitializeGeolocator]");

            if (oGeolocator != null)
            {
                // Xamarin.Geolocation reads DesiredAccuracy in metres.
                oGeolocator.DesiredAccuracy = 50;
                oGeolocator.PositionError += this.OnListeningError;
                oGeolocator.PositionChanged += this.OnPositionChanged;
                bSuccess = true;
            }
            
            return bSuccess;
        }


        public void StartListening()
        {
            StartListening(m_iGPSTimeout);
        }

        public bool StartListening(int iTimeoutInSeconds)
        {
            bool bStarted = false;

            // Stored even when zero or negative, so the parameterless overload repeats a stop
            // request.
            m_iGPSTimeout = iTimeoutInSeconds;

            if (m_oGeoLocator == null)
            {
                Logger.Trace("[GeolocationManager:StartListening] Instantiate");

                // The factory comes only from AndroidSetup; invoking it before that setup throws
                // NullReferenceException.
                m_oGeoLocator = this.m_oGeolocatorFactory();
            }

            Logger.Trace("[GeolocationManager:StartListening] iTimeoutInSeconds=" + iTimeoutInSeconds);

            // A timeout of zero or less stops listening; for example, StartListening(0) stops and
            // returns false.
            if (iTimeoutInSeconds <= 0)
            {
                this.StopListening();
            }

            if (m_oGeoLocator != null && iTimeoutInSeconds > 0)
            {
                Logger.Trace("[GeolocationManager:StartListening] m_oGeoLocator.IsGeolocationAvailable=" + m_oGeoLocator.IsGeolocationAvailable);
                Logger.Trace("[GeolocationManager:StartListening] m_oGeoLocator.IsGeolocationEnabled=" + m_oGeoLocator.IsGeolocationEnabled);

                // When geolocation is unavailable, no updates or timer start and the method
                // returns false.
                if(!m_oGeoLocator.IsGeolocationAvailable)
                {
                    Logger.Trace("[GeolocationManager:StartListening] Geolocation unavailable");
                }
                else
                {
                    if(!m_oGeoLocator.IsListening)
                    {
                        // Requests updates at most every 1000 ms with no minimum distance.
                        m_oGeoLocator.StartListening(1000, 0);

                        Logger.Trace("[GeolocationManager:StartListening] Started Listening!");
                    }
                    else
                    {
                        Logger.Trace("[GeolocationManager:StartListening] Already Listening!");
                    }


                    // The timer restarts even when already listening. Calls at t=0 with 30 and at
                    // t=20 with 30 stop listening at t=50.
                    this.StartTimer(iTimeoutInSeconds);

                    bStarted = true;
                }
            }

            Logger.Trace("[GeolocationManager:StartListening] bStarted=" + bStarted);

            return bStarted;
        }

        public  void StopListening()
        {
            Logger.Trace("[GeolocationManager:StopListening]");

            // The timer is stopped first so it cannot fire a second stop afterwards.
            this.StopTimer();

            Logger.Trace("[GeolocationManager:StopListening] Null check");

            if (m_oGeoLocator != null)
            {
                Logger.Trace("[GeolocationManager:StopListening] IsListening=" + m_oGeoLocator.IsListening);

                if (m_oGeoLocator.IsListening)
                {
                    m_oGeoLocator.StopListening();
                
                    Logger.Trace("[GeolocationManager:StopListening] Stopped");
                }
            }
            else
            {
                Logger.Trace("[GeolocationManager:StopListening] NULL!");
            }
        }

        private void OnListeningError(object sender, PositionErrorEventArgs e)
        {
            Logger.Trace("[GeolocationManager:OnListeningError] ERROR=" + e.Error);
        }


        private void OnPositionChanged(object sender, PositionEventArgs e)
        {
            Logger.Trace("[GeolocationManager:OnPositionChanged]");

            if (e != null && e.Position != null)
            {
                // Events without a position are ignored and the previous fix is kept.
                m_oPosition = e.Position;

                Logger.Trace("[GeolocationManager:OnPositionChanged] Status="      + e.Position.Timestamp.ToString("G"));
                Logger.Trace("[GeolocationManager:OnPositionChanged] Accuracy="    + e.Position.Accuracy + "m");
                Logger.Trace("[GeolocationManager:OnPositionChanged] Latitude="    + e.Position.Latitude.ToString("N4"));
                Logger.Trace("[GeolocationManager:OnPositionChanged] Longitude="   + e.Position.Longitude.ToString("N4"));
            }
        }



        protected void StartTimer(int iTimeout)
        {
            Logger.Trace("[GeolocationManager:StartTimer] iTimeout=" + iTimeout);

            // Any running timer is replaced, so only the latest timeout applies.
            this.StopTimer();

            if(iTimeout > 0)
            {
                // Seconds become milliseconds (3 → 3000). AutoReset false makes it fire once.
                m_oTimer = new Timer(iTimeout * 1000);
                m_oTimer.Elapsed += this.OnTimedEvent;
                m_oTimer.AutoReset = false;
                m_oTimer.Start();

                Logger.Trace("[GeolocationManager:StartTimer] Started Now=" + DateTime.Now.ToString());
            }

            Logger.Trace("[GeolocationManager:StartTimer] Done");
        }

        protected void StopTimer()
        {
            Logger.Trace("[GeolocationManager:StopTimer]");

            if (m_oTimer != null)
            {
                m_oTimer.Stop();
                // The field still refers to the disposed timer, which is why OnTimedEvent compares
                // its source with the current m_oTimer.
                m_oTimer.Dispose();
            }
        }

        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            Logger.Trace("[GeolocationManager:OnTimedEvent] Expired=" + e.SignalTime);

            // An elapsed event from a timer that has since been replaced does not stop listening.
            if(m_oGeoLocator != null && source == m_oTimer)
            {
                Logger.Trace("[GeolocationManager:OnTimedEvent] Stop listening");

                this.StopListening();
            }
        }


        //
        // Status Utilities
        //
        public static String StatusMessage(Position oPosition, int iPositionExpirationTimeout)
        {
            string sMessage = "Location: NO";

            if(oPosition != null)
            {
                // DateTime.UtcNow converts to a DateTimeOffset, so the age holds whatever the
                // fix's offset.
                TimeSpan dTS = DateTime.UtcNow - oPosition.Timestamp;

                bool bExpired = false;

                if(iPositionExpirationTimeout > 0)
                {
                    // The timeout is in minutes: with 3, a fix 200 seconds old is expired. A
                    // timeout of zero or less never expires a fix.
                    bExpired = dTS.TotalSeconds > (iPositionExpirationTimeout * 60);
                }
            
                if(bExpired)
                {
                    sMessage = "Location: EXPIRED";
                }
                else
                {
                     sMessage = "Location: YES";
                }

                // Coordinates with five decimals and the timestamp are appended whether the fix is
                // fresh or expired.
                sMessage += "\n" + "Pos="  + oPosition.Latitude.ToString("N5") + "," + oPosition.Longitude.ToString("N5") + "\n" +
                            "Time=" + oPosition.Timestamp.ToString();
            }

            Logger.Trace("[GeolocationManager:StatusMessage] sMessage=" + sMessage);

            return sMessage;
        }
    }
}
