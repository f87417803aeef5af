// Stand-in for Android.Media: the audio service's ringer mode, the default notification sound and the player that plays it on the device.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Android.Media
{
    public enum RingerMode { Silent = 0, Vibrate = 1, Normal = 2 }

    public enum RingtoneType { Notification = 2 }

    public enum Stream { Music = 3, Notification = 5 }

    public class AudioManager : Java.Lang.Object
    {
        public RingerMode RingerMode { get => Device.RingerMode; set => Device.RingerMode = value; }
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant() + "_sound");
    }

    // Plays its source once: the device records the sound, then the player completes.
    public class MediaPlayer : Java.Lang.Object
    {
        Android.Net.Uri m_oSource;
        Stream m_eStream = Stream.Music;

        public event EventHandler Completion;

        public void SetDataSource(Context context, Android.Net.Uri uri) { m_oSource = uri; }
        public void SetAudioStreamType(Stream streamtype) { m_eStream = streamtype; }
        public void Prepare() { }

        public void Start()
        {
            Device.Sounds.Enqueue(m_eStream + " " + m_oSource);
            Task.Run(() => Completion?.Invoke(this, EventArgs.Empty));
        }

        public void Release() { m_oSource = null; }
    }
}
