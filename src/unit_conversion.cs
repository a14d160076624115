/*
 * Declares unit enums, small utility helpers and helpers for files in the app's private storage.
 * Description attributes give display text such as "kPa/mm", which an identifier cannot spell.
 * Util supplies a modulo whose result is never negative for a positive divisor, rounding of a
 * number to a string and a banner height chosen from the screen height. InternalFile writes text
 * as UTF-8 into FilesDir and turns a file there into a content URI through FileProvider. Because
 * both methods build the path from FilesDir and a file name, a saved report can later be shared
 * under the same name. LogInfo is empty, so the logging calls have no effect.
 */
using System;

namespace apitankmain
{
    /// <summary>
    /// Unit type.
    /// </summary>
    public enum UnitType
    {
        SI,
        Imperial
    }

    /// <summary>
    /// Units of measurement
    /// </summary>
    public enum Unit
    {
        mm,
        N,
        @in,
        m,
        ft,
        mm2,
        in2,
        kN,
        lbf,
        kip,
        MPa,
        ksi,
        psi,
        kipft,
        kNm,
        Nm,
        [System.ComponentModel.Description("kPa/mm")]
        kPa_per_mm,
        [System.ComponentModel.Description("ksf/in")]
        ksf_per_in,
        [System.ComponentModel.Description("kN/m")]
        kN_per_m,
        [System.ComponentModel.Description("kip/ft")]
        kip_per_ft,
        [System.ComponentModel.Description("lbf/ft")]
        lbf_per_ft,
        N_per_m
    }

    /// <summary>
    /// Provides utility funtions
    /// </summary>
    public class Util
    {
        public Util()
        {

        }

        /// <summary>
        /// Modules (remainder after division)
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        public static int mod(int x, int y)
        {
            // In C#, % keeps the sign of x, so for example -3 % 5 gives -3, and the step below
            // turns it into 2. A y of 0 throws DivideByZeroException.
            int z = x % y;
            if (z < 0)
            {
                z = z + y;
            }
            return z;
        }

        //round off
        public static string r2str(double Rval, int Rpl)
        {
            double p = Math.Pow(10, Rpl);
            // Math.Round uses banker's rounding by default, so for example r2str(3.14159, 2)
            // scales to 314.159, rounds to 314 and returns "3.14", while 0.125 with 2 places
            // becomes 12.5, rounds to 12 and returns "0.12".
            string s = ((long)Math.Round(Rval * p) / (p)).ToString();
            return (s);
        }//round off

        public static void LogInfo(string tag, string msg)
        {
        }//log

        public static float SmartBannerHtnPixel(Android.Content.Context ctx)
        {
            Android.Util.DisplayMetrics metrics = ctx.Resources.DisplayMetrics;
            float dpDivider = metrics.Density;
            int dHeightPixels = metrics.HeightPixels;
            int dWidthPixels = metrics.WidthPixels;
            float bannerheight;
            // The limits are in dp. For example, at density 2 a height of 1600 px is above 1440,
            // so the banner is 180 px. A height of 800 px or less gives 32 dp, and anything in
            // between gives 50 dp.
            if (dHeightPixels > (dpDivider * 720))
            {
                //18:9 TallDevice
                bannerheight = dpDivider * 90;
            } else if (dHeightPixels <= (dpDivider * 400))
            {
                // MobileBanner
                bannerheight = dpDivider * 32;
            } else
            {
                //LongBanner
                bannerheight = dpDivider * 50;
            }
            return bannerheight;
        }//SmartBannerHtnPixel
    }//util

    public class InternalFile
    {
        static string tag = "InternalFIless";
        public static void saveReport(Android.Content.Context _ctx, string filename, string report)
        {
            var dir = _ctx.FilesDir;
            Java.IO.File file = new Java.IO.File(dir, filename);
            Util.LogInfo(tag, "saving file= " + file);
            try
            {
                if (!file.Exists())
                {
                    file.CreateNewFile();
                }
                byte[] reportBytes = System.Text.Encoding.UTF8.GetBytes(report);
                // FileOutputStream truncates an existing file, so new text replaces the old text.
                Java.IO.FileOutputStream stream = new Java.IO.FileOutputStream(file);
                // WRITE THE BYTES.
                foreach (byte reportByte in reportBytes)
                {
                    stream.Write(reportByte);
                }

                // CLOSE THE FILE.
                stream.Close();

            }
            catch (Exception)
            {
            }
        }//save report

        public static Android.Net.Uri getFileUri(Android.Content.Context _ctx, string filename)
        {
            var dir = _ctx.FilesDir;
            Java.IO.File file = new Java.IO.File(dir, filename);
            Util.LogInfo(tag, "sharing file= " + file);
            try
            {
                // GetUriForFile throws IllegalArgumentException when the file is not under a path
                // set up for this provider authority. In that case null is returned, so callers
                // must check for null.
                var uri = Android.Support.V4.Content.FileProvider.GetUriForFile(_ctx, "com.apitankmain.fileprovider", file);
                return uri;
            }
            catch(Java.Lang.IllegalArgumentException)
            {
                Util.LogInfo(tag, "The selected file can't be shared: " + file);
                return null;
            }

        }
    }//file
}
