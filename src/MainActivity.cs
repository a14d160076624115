/*
 * Hosts the calculator: a toolbar, tabs bound to a ViewPager of input and report pages, and an ad
 * banner shown only while unlicensed. License state comes from InAppBillingHelper through
 * CheckLicense in OnCreate and OnResume. OnActivityResult sets it after a purchase, and also
 * removes the ad and rebuilds the menu. Selecting the second tab asks the input fragment for a
 * report and hands it to the report fragment. Menu items cover buying, preferences, an about
 * dialog and emailing the project file.
 */
using Android.App;
using Android.Content.PM;
using Android.Support.V7.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Gms.Ads;
using Android.Net;
using Android.Content;
using Android.Appwidget;
using Android.Support.V4.OS;
using System;
using Android.Preferences;

namespace apitankmain
{
    [Activity(Label = "API650 Tank", MainLauncher = true, Icon = "@drawable/icon", Theme = "@style/MyTheme")]
    public class MainActivity : AppCompatActivity
    {
        /// <summary>
        /// Log tag, also used as the back stack entry name for the preference screen.
        /// </summary>
        readonly string tag = "MainActivity";
        /// <summary>
        /// False until CheckLicense or a purchase sets it; no code in this class sets it back to
        /// false.
        /// </summary>
        private bool mIsLicensed {get; set;}

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);




            // Runs before the layout and ad setup so that mIsLicensed can decide below whether a
            // banner is built.
            CheckLicense();
            SetContentView(Resource.Layout.calcscreen);

            //Set a toolbar to replace the action bar.
            Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            ViewPager viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            viewPager.Adapter = new MyPagerAdapter(SupportFragmentManager);

            TabLayout tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            tabLayout.SetupWithViewPager(viewPager);

            tabLayout.TabSelected += (sender, e) => 
            {
                // Position 1 is the report page; the report is rebuilt from the current input
                // every time that tab is selected.
                if(tabLayout.SelectedTabPosition == 1)
                {
                    hideKeyboard(this);
                    // Relies on the fragment manager listing the input fragment at index 0 and the
                    // report fragment at index 1.
                    Shelldesignreportfragment reportFragment = SupportFragmentManager.Fragments[1] as Shelldesignreportfragment;
                    string report = (SupportFragmentManager.Fragments[0] as Inputfragment).getReport();
                    // The displayed copy gets an extra CRLF; the saved copy does not.
                    reportFragment.updateReport(report + "\r\n");
                    reportFragment.saveReport(report);
                }
            };

            //if not licensed, construct ad
            if(!mIsLicensed)
            {
                // Built only when unlicensed, so mBannerAd stays null otherwise; OnPause and
                // OnResume check for that.
                mBannerAd = AdWrapper.ConstructStandardBanner(this, AdSize.SmartBanner);
                AdWrapper.CustomBuild(mBannerAd);
                FindViewById<LinearLayout>(Resource.Id.adlayout).AddView(mBannerAd);
            }




        }

        /// <summary>
        /// Created once by CheckLicense and used for purchases and purchase results.
        /// </summary>
        InAppBillingHelper mInAppBillingHelper;

        //listen for and process purchase request
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The purchase menu is added only while unlicensed, and InvalidateOptionsMenu after a
            // purchase reruns this to drop it; the input fragment adds the main menu itself.
            if (!mIsLicensed)
            {
                MenuInflater.Inflate(Resource.Menu.inappbilling_menu, menu);
            }
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_buy_full_version_yearly:
                    if (mInAppBillingHelper.isMarketAppInstalled())
                    {

                        Util.LogInfo(tag, "start inapp buy");

                        foreach (Xamarin.InAppBilling.Product p in mInAppBillingHelper.mProducts)
                        {
                            Util.LogInfo(tag, string.Format("Product = " + p.ToString()));
                        }

                        // Buys the first product in the helper's list; the loop above only logs
                        // the products.
                        var product = mInAppBillingHelper.mProducts[0];
                        mInAppBillingHelper.mServiceConnection.BillingHandler.BuyProduct(product);
                    }
                    else
                    {
                        Util.LogInfo(tag, "market app not installed");
                        Toast.MakeText(this, GetString(Resource.String.MarketAppNotInstalledWarning), ToastLength.Long).Show();
                    }
                    return true;
                case Resource.Id.menu_preferences:
                    // Replaces the whole content area with the preference screen and pushes it on
                    // the back stack, so Back returns to the tabs.
                    Android.Support.V4.App.FragmentTransaction t = SupportFragmentManager.BeginTransaction();
                    t.Replace(Android.Resource.Id.Content, new MyPreference());
                    t.AddToBackStack(tag);
                    t.Commit();
                    return true;
                case Resource.Id.menu_about:
                    Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(this, Resource.Style.AlertDialogStyle);
                    builder.SetTitle(GetString(Resource.String.about_author_label));
                    builder.SetMessage(GetString(Resource.String.about_author_msg));
                    builder.SetPositiveButton(GetString(Resource.String.about_author_positivebutton), (s, e) =>
                    {
                        // The button only logs; the dialog closes on click.
                        Console.WriteLine("Yes");
                    });
                    builder.Show();
                    return true;
                case Resource.Id.action_email_project_file:
                    // Licensed users send the input file through an app chooser; the read grant
                    // lets the receiving app open the file Uri.
                    if (mIsLicensed)
                    {
                        Android.Net.Uri projectUri = InternalFile.getFileUri(this, GetString(Resource.String.input_file_name));
                        Android.Content.Intent i = ShareCompat.IntentBuilder.From(this).Intent;
                        i.SetAction(Android.Content.Intent.ActionSend);
                        i.SetType("text/plain");
                        i.PutExtra(Android.Content.Intent.ExtraStream, projectUri);
                        i.AddFlags(ActivityFlags.GrantReadUriPermission);
                        try
                        {
                            StartActivity(Android.Content.Intent.CreateChooser(i, "Select App"));
                        }
                        catch (Exception e) { Util.LogInfo(tag, "exception == " + e.ToString()); }
                    }
                    else
                    {
                        // Unlicensed users get a warning dialog instead of the share.
                        Android.Support.V7.App.AlertDialog.Builder save_rpt_warning = new Android.Support.V7.App.AlertDialog.Builder(this, Resource.Style.AlertDialogStyle);
                        save_rpt_warning.SetTitle(GetString(Resource.String.about_author_label));
                        save_rpt_warning.SetMessage(GetString(Resource.String.save_project_file_warning_msg));
                        save_rpt_warning.SetPositiveButton(GetString(Resource.String.about_author_positivebutton), (s, e) =>
                        {
                            Console.WriteLine("Yes");
                        });
                        save_rpt_warning.Show();
                    }

                    return true;
                default:
                    // Every other item is reported as handled too.
                    return true;

            }


        }



        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {

            // The billing handler sees the result first, before the checks below.
            mInAppBillingHelper.mServiceConnection.BillingHandler.HandleActivityResult(requestCode, resultCode, data);
            if (data != null)
            {
                Bundle extras = data.Extras;


                Util.LogInfo(tag, "OnActivityResult data dump == " + extras.ToString());
                var s = extras.GetString("INAPP_PURCHASE_DATA");
                // An INAPP_PURCHASE_DATA extra is taken as a successful purchase: the ad is
                // removed, the menu is rebuilt, and the license is stored as "True" under
                // licensed_key.
                if (s != null)
                {
                    removeAdview();
                    this.InvalidateOptionsMenu();

                    Util.LogInfo(tag, "successful purchase, INAPP_PURCHASE_DATA==" + s);
                    mIsLicensed = true;
                    mInAppBillingHelper.mTempLicensed = true;
                    mInAppBillingHelper.savePref(this, GetString(Resource.String.licensed_key), bool.TrueString);
                }

            }


            // A new handler is attached on each call; it uses the resultCode captured from that
            // call and repeats the licensing steps only when it was Ok.
            mInAppBillingHelper.mServiceConnection.BillingHandler.OnProductPurchased += (response, purchase, json, sig) =>
            {

                if (resultCode == Result.Ok)
                {
                    Util.LogInfo(tag, "successful purchase based on OnProductPurchased event being raised , saving temp license...");
                    mIsLicensed = true;
                    mInAppBillingHelper.mTempLicensed = true;
                    mInAppBillingHelper.savePref(this, GetString(Resource.String.licensed_key), bool.TrueString);
                    Util.LogInfo( tag, "OnProductPurchased event::removing adview and purchase menu itme...");
                    InvalidateOptionsMenu( );
                    removeAdview();

                }
                else
                {
                    Util.LogInfo(tag, "OnProductPurchased event fired..result code == " + resultCode.ToString());
                }

            };

        }


        protected override void OnDestroy()
        {

            base.OnDestroy();

            // The helper exists only if CheckLicense ran while unlicensed.
            if (mInAppBillingHelper != null)
            {
                mInAppBillingHelper.DestroyServiceConn();
            }





        }

        protected override void OnResume()
        {
            base.OnResume();
            Util.LogInfo(tag, "on resume..checking license..removing ads and stuff if licensed");
            // Checked again on every resume so that a license granted while away takes effect.
            CheckLicense();
            // Resumes the banner while unlicensed; otherwise removes the ad container, which also
            // covers the case where no banner was built.
            if (!mIsLicensed && (mBannerAd != null))
            {
                mBannerAd.Resume();
            }
            else
            {
                removeAdview();
            }
            hideKeyboard(this);
        }


        protected override void OnPause()
        {

            // The ad is paused before the base call.
            if (mBannerAd != null)
                mBannerAd.Pause();
            base.OnPause();
        }

        private void CheckLicense()
        {
            // Once licensed, the helper is not consulted again.
            if (mIsLicensed)
            {
                return;
            }
            if (mInAppBillingHelper == null)
            {
                mInAppBillingHelper = new InAppBillingHelper(this);
                mInAppBillingHelper.setupbilling();
            }

            // Either a permanent or a temporary license flag counts.
            mIsLicensed = (mInAppBillingHelper.mPermLicensed || mInAppBillingHelper.mTempLicensed);

            Util.LogInfo(tag, "mLicense (end of checklicense())= " + mIsLicensed);
        }


        //ad stuff
        AdView mBannerAd;
        /// <summary>
        /// Detaches the ad container from the top layout; after the first removal the lookup
        /// returns null, so later calls do nothing.
        /// </summary>
        private void removeAdview()
        {
            RelativeLayout a = FindViewById<RelativeLayout>(Resource.Id.toplayout);
            LinearLayout v = FindViewById<LinearLayout>(Resource.Id.adlayout);
            if ((v != null) && (a != null))
                a.RemoveView(v);
        }

        //hides keyboard
        public void hideKeyboard(Android.Content.Context context)
        {
            try
            {
                // The context must be an Activity for the cast below; any exception is logged, not
                // rethrown.
                Android.Views.InputMethods.InputMethodManager inputManager = (Android.Views.InputMethods.InputMethodManager)context.GetSystemService(Android.Content.Context.InputMethodService);
                View focusView = ((Android.App.Activity)context).CurrentFocus;
                if (focusView != null)
                {
                    // Nothing happens when no view has focus.
                    inputManager.HideSoftInputFromWindow(focusView.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                }
            }
            catch (Exception e)
            {
                Util.LogInfo(tag, e.ToString());
            }
        }

        /// <summary>
        /// Read-only license state, used by the input fragment to decide whether to restore saved
        /// input.
        /// </summary>
        public bool publicIslicensed
        {
            get { return mIsLicensed; }
        }


    }
}
