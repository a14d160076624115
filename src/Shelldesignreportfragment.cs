/*
 * A support-library fragment that shows a design report as plain text below a banner strip and
 * adds its own options menu. OnCreateView inflates the layout, keeps it in mview and sizes the
 * banner from Util.SmartBannerHtnPixel. The host then pushes text in through updateReport and can
 * store it through saveReport, which hands the text to InternalFile. updateReport relies on mview,
 * so it works only after OnCreateView has run.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;

namespace apitankmain
{
    public class Shelldesignreportfragment : Android.Support.V4.App.Fragment
    {
        Android.Views.View mview;

        public static Shelldesignreportfragment NewInstance()
        {
            return new Shelldesignreportfragment();
        }

        //enable the options menu
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without this flag the framework does not call OnCreateOptionsMenu for this fragment.
            HasOptionsMenu = true;
        }//on create

        //set view
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                             Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view
            // itself.
            mview = inflater.Inflate(Resource.Layout.shelldesignreport, container, false);
            //smartbanner
            var bannerheight = (int)Util.SmartBannerHtnPixel(this.Activity) ;
            // Only the height of the existing layout parameters is changed, so the width and other
            // settings from the layout file stay as they are.
            mview.FindViewById<View>(Resource.Id.bannerview).LayoutParameters.Height = bannerheight;

            return mview;
        }//OnCreateView

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.designreportfragment, menu);
        }

        //update the report text
        public void updateReport(String s)
        {
            // Throws NullReferenceException if called before OnCreateView has set mview.
            mview.FindViewById<TextView>(Resource.Id.designreporttextid).Text = s;
        }//updateReport

        //save report to internal
        public void saveReport(String s)
        {
            // The file name comes from a string resource, so each save replaces the previous
            // report in that same file.
            InternalFile.saveReport(this.Activity, this.GetString(Resource.String.designFile), s);
        }//saveReport
    }//Shelldesignreportfragment
}//namespace
