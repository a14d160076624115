/*
 * Creates AdMob banner views and loads them with a request that registers test devices, so they
 * can be built and loaded in one chain.
 */
using Android.Content;
using Android.Gms.Ads;

namespace apitankmain
{
    public static class AdWrapper
    {
        static string tag = "Ads";
        /// <summary>
        /// The ad unit ID is joined from two parts through Security.Unify in order {0, 1}. It is
        /// logged, and the view is returned without an ad loaded.
        /// </summary>
        public static AdView ConstructStandardBanner(Context con, AdSize adsize)
        {
            
            var adUnitID = Xamarin.InAppBilling.Utilities.Security.Unify(
                new string[] { "ca-app-pub-XXXXXXXXXXXXXXXX", "XXXXXXXXXX/XXXXXXXXXX" },
                new int[2] { 0, 1 });

            var adView = new AdView(con) { AdSize = adsize, AdUnitId = adUnitID };

            Util.LogInfo(tag,"my adunit ID = " + adUnitID);

            return adView;
        }

        /// <summary>
        /// The emulator and one named device receive test ads. The same view is returned for
        /// chaining.
        /// </summary>
        public static AdView CustomBuild(this AdView ad) 
        {
            var builder = new AdRequest.Builder();
            builder.AddTestDevice(AdRequest.DeviceIdEmulator);
            builder.AddTestDevice("TEST_DEVICE_ID");
            ad.LoadAd(builder.Build());   
            return ad;
        }
       
    }
}
