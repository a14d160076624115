/*
 * Exercises the settings and About menu items on the device. Switching pref_unit to Imperial
 * relabels the input fields and the report. The same tank, typed in feet, inches, ksi and kip,
 * must give the SI strakes divided by 25.4, and the About dialog closes with OK.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Android.Host;
using Xunit;

namespace apitankmain.Tests
{
    public class SettingsTests
    {
        // the tank's fields, from tv_Ht_data to tv_Wr_Input
        static readonly string[] sFields = { "tv_Ht_data", "tv_dT_data", "tv_t_strakeht_Input", "tv_t_min_Data", "tv_t_annular_Input", "tv_fy_data", "tv_fu_data", "tv_Wr_Input" };

        /// <summary>
        /// Types one value per entry of sFields, in that order, so values needs eight entries. It
        /// then reads every "Strake N = value" number written in the given unit from the report.
        /// </summary>
        static double[] Strakes(Device device, string[] values, string unit)
        {
            device.Tab(0);
            for (int i = 0; i < sFields.Length; i++)
            {
                device.Type(sFields[i], values[i]);
            }
            device.Tab(1);
            return Regex.Matches(device.Text("designreporttextid"), @"Strake \d+ = ([\d.]+)" + unit).Select(m => double.Parse(m.Groups[1].Value)).ToArray();
        }

        [Fact]
        public void ImperialUnits_ChangeTheLabelsAndTheReportAndDesignTheSameTank()
        {
            var device = Phone.Launch();
            // These are the Imperial values below in SI, e.g. 40 ft = 12.192 m, 0.25 in = 6.35 mm,
            // 36 ksi = 248.2113 MPa and 10 kip = 44.48222 kN.
            var si = Strakes(device, new[] { "12.192", "30.48", "2.4384", "6.35", "6.35", "248.2113", "399.8959", "44.48222" }, "mm");

            device.Tab(0);
            device.Menu("menu_preferences");
            Assert.Contains("settings: pref_unit (Unit system) = SI, of SI, Imperial", device.Screen());
            // The unit is set on the settings screen, and Back returns to the input page, whose
            // labels already show the new units.
            device.Set("pref_unit", "Imperial");
            device.Back();
            Assert.Equal("Tank height, H, ft", device.Text("tv_Ht_label"));
            Assert.Equal("Annular plate thickness, in", device.Text("tv_t_annular_Label"));
            Assert.Equal("Yield strength, Fy, ksi", device.Text("tv_fy_label"));
            Assert.Equal("Roof weight, Wr, kip", device.Text("tv_Wr_label"));

            var imperial = Strakes(device, new[] { "40", "100", "8", "0.25", "0.25", "36", "58", "10" }, "in");
            string report = device.Text("designreporttextid");
            Assert.Matches(@"Mrw = [\d.]+kipft\r\nMaximum shell compression stress = [\d.]+ksi", report);
            Assert.Matches(@"Wa = [\d.]+lbf/ft", report);
            Assert.Equal(si.Length, imperial.Length);
            for (int i = 0; i < si.Length; i++)
            {
                // Each strake in inches must match its SI thickness in millimetres over 25.4, to
                // within 0.006 in.
                Assert.Equal(si[i] / 25.4, imperial[i], 0.006);
            }

            // The unit setting is kept across a restart in the free version too.
            device.Restart();
            Assert.Equal("Tank height, H, ft", device.Text("tv_Ht_label"));
        }

        [Fact]
        public void About_ShowsTheDialogThatOkCloses()
        {
            var device = Phone.Launch();
            device.Menu("menu_about");
            Assert.Equal("dialog: API650 Tank: API 650 storage tank design: shell plate thickness per strake (one-foot method), bottom and annulus plates, seismic design and anchorage, in SI or Imperial units. [OK]", device.Shown.Last());
            // After OK no dialog line is left on the screen.
            device.Ok();
            Assert.DoesNotContain("dialog:", device.Screen());
        }
    }
}
