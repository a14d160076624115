/*
 * Tests the free version against the full one, as seen on the device's screen, its Shown log, its
 * Purchases and its Preferences. The free version shows a banner ad and the buy item, and a
 * purchase goes through the device's Google Play store. A paid or already owned sku_donate
 * licenses the app, removing both. Only the full version restores typed input after a restart and
 * can email the saved report.
 */
using System;
using System.Linq;
using Android.Host;
using Xamarin.InAppBilling;
using Xunit;

namespace apitankmain.Tests
{
    public class FullVersionTests
    {
        const string Banner = "ad: test banner (smart banner) of ad unit ca-app-pub-XXXXXXXXXXXXXXXXXXXXXXXXXX/XXXXXXXXXX";
        const string BuyItem = "Buy full version (menu_buy_full_version_yearly)";

        // a device whose Google Play store owns sku_donate, bought hours ago
        static Device Owned(double hours)
        {
            // PurchaseTime is in Unix milliseconds, set the given number of hours before now, and
            // the purchase is added before launch so the app finds it at start.
            return Phone.Launch(d => d.Purchases.Add(new Purchase { ProductId = "sku_donate", PurchaseTime = DateTimeOffset.UtcNow.AddHours(-hours).ToUnixTimeMilliseconds() }));
        }

        [Fact]
        public void FreeVersion_ShowsTheBannerThatPausesWithTheAppAndTheBuyItem()
        {
            var device = Phone.Launch();
            string screen = device.Screen();
            Assert.Contains(Banner + "\n", screen);
            Assert.Contains(BuyItem, screen);

            device.Close();
            // Close pauses the banner, and the ad line then ends in ", paused".
            Assert.Contains(Banner + ", paused\n", device.Screen());
        }

        [Fact]
        public void Buy_IsAnsweredUnpaidAndTheAppStaysFree()
        {
            var device = Phone.Launch();
            device.Menu("menu_buy_full_version_yearly");

            // Unless AcceptNextPayment is set, the store cancels the payment, so no purchase is
            // recorded.
            Assert.Equal("Google Play: sku_donate not paid, purchase canceled", device.Shown.Last());
            string screen = device.Screen();
            Assert.Contains(Banner + "\n", screen);
            Assert.Contains(BuyItem, screen);
            Assert.Empty(device.Purchases);
        }

        [Fact]
        public void Buy_WithoutPlayStore_ShowsTheWarningToast()
        {
            // Removing the com.android.vending package leaves the device without the Play Store.
            var device = Phone.Launch(d => d.Packages.Remove("com.android.vending"));
            device.Menu("menu_buy_full_version_yearly");

            Assert.Equal("toast: Google Play Store is not installed: the full version can not be bought.", device.Shown.Last());
        }

        [Fact]
        public void Buy_PaidByTheStore_LicensesTheApp()
        {
            var device = Phone.Launch();
            device.AcceptNextPayment = true;
            device.Menu("menu_buy_full_version_yearly");

            Assert.Equal("Google Play: sku_donate paid", device.Shown.Last());
            string screen = device.Screen();
            // "ad: none" means no ad was loaded on the banner.
            Assert.Contains("ad: none", screen);
            Assert.DoesNotContain(BuyItem, screen);
            Assert.Equal("True", device.Preferences["pref_licensed_temp"]);
        }

        [Theory]
        [InlineData(48, "pref_licensed_perm")]
        [InlineData(1, "pref_licensed_temp")]
        public void OwnedPurchase_LicensesTheAppAtLaunch(double hoursAgo, string licence)
        {
            // A purchase made 48 hours ago gives pref_licensed_perm, one made 1 hour ago gives
            // pref_licensed_temp, as after a new payment.
            var device = Owned(hoursAgo);

            string screen = device.Screen();
            Assert.Contains("ad: none", screen);
            Assert.DoesNotContain(BuyItem, screen);
            Assert.Equal("True", device.Preferences[licence]);
        }

        [Theory]
        [InlineData(true, "12", "D")]
        [InlineData(false, "19", "A")]
        public void Restart_RestoresTheInputOfTheFullVersionOnly(bool full, string height, string siteClass)
        {
            // Height 12 and site class D (index 3) survive the restart only when licensed. The
            // free version comes back with its defaults, 19 and A.
            var device = full ? Owned(48) : Phone.Launch();
            device.Type("tv_Ht_data", "12");
            device.Pick("spinnerSiteClass", 3);
            device.Restart();

            Assert.Equal(height, device.Text("tv_Ht_data"));
            Assert.Contains("spinnerSiteClass = " + siteClass + " ", device.Screen());
        }

        [Fact]
        public void EmailProjectFile_SharesTheSavedReportInTheFullVersionOnly()
        {
            var device = Owned(48);
            device.Tab(1);
            device.Menu("action_email_project_file");
            // The full version starts a chooser around a SEND intent whose stream is the report
            // file behind the app's file provider, with read permission granted. The free version
            // shows a dialog instead.
            Assert.Equal("started: Intent { act=android.intent.action.CHOOSER Bundle[{android.intent.extra.INTENT=Intent { act=android.intent.action.SEND typ=text/plain flg=GrantReadUriPermission "
                + "Bundle[{android.intent.extra.STREAM=content://com.apitankmain.fileprovider/files/apitank_design_report.txt}] }, android.intent.extra.TITLE=Select App}] }", device.Shown.Last());

            var free = Phone.Launch();
            free.Tab(1);
            free.Menu("action_email_project_file");
            Assert.Equal("dialog: API650 Tank: Emailing the project file is part of the full version: buy it from the menu. [OK]", free.Shown.Last());
        }
    }
}
