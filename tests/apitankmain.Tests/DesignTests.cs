/*
 * Drives the app on an Android.Host device through Phone.Launch, which starts it with the default
 * input, and reads back the screen dump or single fields. The tests cover the defaults, the report
 * tab, the report file saved beside it, input parsing under a comma culture, and the error text
 * for a field that holds no number.
 */
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace apitankmain.Tests
{
    public class DesignTests
    {
        [Fact]
        public void Launch_ShowsTheInputPageInSiUnitsTheAdAndTheMenu()
        {
            // Screen() gives the whole phone as text: the title, the tabs with the current one in
            // brackets, one "id = text" line per view, then the menu and the ad.
            string screen = Phone.Launch().Screen();

            Assert.StartsWith("API650 Tank\ntabs: [DESIGN INPUT] | REPORT\n", screen);
            Assert.Contains("tv_Ht_label = Tank height, H, m\ntv_Ht_data = 19\n", screen);
            Assert.Contains("tv_t_min_Label = Minimum plate thickness, mm\n", screen);
            Assert.Contains("tv_fy_label = Yield strength, Fy, MPa\n", screen);
            Assert.Contains("tv_Wr_label = Roof weight, Wr, kN\n", screen);
            Assert.Contains("spinnerSiteClass = A (of A, B, C, D, E)", screen);
            Assert.Contains("menu: Buy full version (menu_buy_full_version_yearly), Settings (menu_preferences), About (menu_about)", screen);
            Assert.Contains("ad: test banner (smart banner) of ad unit ca-app-pub-XXXXXXXXXXXXXXXXXXXXXXXXXX/XXXXXXXXXX\n", screen);
        }

        [Fact]
        public void ReportTab_ShowsAndSavesTheReportOfTheTypedInput()
        {
            var device = Phone.Launch();
            device.Type("tv_Ht_data", "12");
            device.Type("tv_dT_data", "30");
            // Pick indexes are zero-based, so 3 chooses class D of A, B, C, D, E.
            device.Pick("spinnerSiteClass", 3);
            device.Tab(1);

            string report = device.Text("designreporttextid");
            Assert.Contains("Strake 0 = 13.63mm\r\n", report);
            Assert.Contains("Fa = 1.18\r\nAcceleration based site coef, Fv = 1.6\r\n", report);
            Assert.Contains("J = 1.799; \r\n   tank must be anchored", report);
            // The saved file holds the report without its final line break, so one "\r\n" is added
            // before comparing.
            Assert.Equal(report, File.ReadAllText(Path.Combine(device.FilesDir, "apitank_design_report.txt")) + "\r\n");

            // Coming back to the report after changing the height shows new strakes, so the report
            // is rebuilt from the current input on each visit to the tab.
            device.Tab(0);
            device.Type("tv_Ht_data", "6");
            device.Tab(1);
            Assert.Contains("Strake 4 = 6mm\r\n\r\n  Bottom Plates", device.Text("designreporttextid"));
        }

        static string DefaultReport(CultureInfo phoneCulture)
        {
            // The culture is set only for the launch and the report, and the finally block
            // restores it even if the launch throws, so later tests keep their own culture.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = phoneCulture;
            try
            {
                var device = Phone.Launch();
                device.Tab(1);
                return device.Text("designreporttextid");
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ReportTab_ReadsTheInputWithADotOnAPhoneThatWritesADecimalComma()
        {
            // With "." as group separator, a culture-dependent parse of a default field such as
            // "1.2" would give 12, so an equal report proves the input is read with a dot whatever
            // the phone's culture.
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            // Only the output may differ: every digit,digit in the comma report is turned back
            // into digit.digit before comparing.
            Assert.Equal(DefaultReport(CultureInfo.InvariantCulture), Regex.Replace(DefaultReport(comma), @"(\d),(\d)", "$1.$2"));
        }

        [Fact]
        public void ReportTab_ShowsTheParsingErrorForAFieldThatIsNoNumber()
        {
            var device = Phone.Launch();
            device.Type("tv_Gs_data", "abc");
            device.Tab(1);

            string report = device.Text("designreporttextid");
            // The report then starts with the message and the exception type, and has no strake
            // lines at all.
            Assert.StartsWith("Input error: every field must hold a number.\r\nSystem.FormatException", report);
            Assert.DoesNotContain("Strake", report);
        }
    }
}
