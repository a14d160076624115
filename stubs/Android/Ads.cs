// Stand-in for Google Mobile Ads (Android.Gms.Ads): the banner is a view that shows a test banner
// naming its ad unit once an ad is loaded. No network.
using Android.Content;

namespace Android.Gms.Ads
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("smart banner");

        readonly string mName;

        AdSize(string name)
        {
            mName = name;
        }

        public override string ToString()
        {
            return mName;
        }
    }

    public class AdRequest
    {
        public const string DeviceIdEmulator = "emulator";

        public class Builder
        {
            readonly AdRequest mRequest = new AdRequest();

            // a test ad is all this stand-in shows, on any device
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return mRequest;
            }
        }
    }

    public class AdView : Android.Views.View
    {
        internal AdRequest Request;
        internal bool Paused;

        public AdView(Context context) : base(context)
        {
        }

        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request)
        {
            Request = request;
        }

        public void Pause()
        {
            Paused = true;
        }

        public void Resume()
        {
            Paused = false;
        }

        public override string ToString()
        {
            return Request == null ? "none" : "test banner (" + AdSize + ") of ad unit " + AdUnitId + (Paused ? ", paused" : "");
        }
    }
}
