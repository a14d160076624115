/*
 * Collects the inputs for a tank shell design from one screen, keeps them in shared preferences,
 * and turns them into a design report. GetStringInput copies the text boxes into string fields.
 * SavePref uses those fields on pause, and GetCurrentInput parses them into unit-tagged MyDouble
 * values for the stored unit system, which getReport passes to API650Tank. On resume the labels
 * are rewritten for the current unit system and, for licensed users, saved values go back into the
 * boxes. Every method that touches views goes through mview, so OnCreateView must have run first.
 */
using System;
using Android.Support.V4.App;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Support.V7.Preferences;
using Android.Content;
using System.Globalization;

namespace apitankmain
{
    public partial class Inputfragment : Android.Support.V4.App.Fragment
    {

        /// <summary>
        /// Root of the inflated layout; every view lookup in this class goes through it, so it is
        /// null until OnCreateView runs.
        /// </summary>
        private View mview;

        /// <summary>
        /// Unit system read from preferences; only the exact text "SI" selects metric units, and
        /// any other value is treated as imperial.
        /// </summary>
        private string sUnitTypeString = "SI";
        /// <summary>
        /// Raw text copies of the inputs, filled either from preferences by GetSavedInput or from
        /// the views by GetStringInput; the site class holds the spinner position as a decimal
        /// string.
        /// </summary>
        private string sSiteClassItemPosStr, sGs, sI, sZ, sQ, sAv;
        private string sHt, sDt, sstrakeht, stmin, stannular, sCA, sfy, sfu, sWr;
        /// <summary>
        /// Dimensional inputs parsed by GetCurrentInput with the unit chosen by the unit system,
        /// e.g. mHt holds metres under SI and feet otherwise.
        /// </summary>
        private MyDouble mHt, mDt, mstrakeht, mtmin, mtannular, mCA, mfy, mfu, mWr;
        /// <summary>
        /// Dimensionless inputs, parsed the same way in both unit systems.
        /// </summary>
        private double mGs, mI, mZ, mQ, mAv;
        private UnitType mUnitType;

        string tag_frag = "preferencefrag";

        public Inputfragment()
        {

        }

        /// <summary>
        /// Returns a fresh fragment; no arguments bundle is attached.
        /// </summary>
        public static Inputfragment NewInstance( )
        {
            var fragment = new Inputfragment ();
            return fragment;
        }

        public override void OnCreate( Bundle savedInstanceState )
        {
            base.OnCreate( savedInstanceState );
            // Without this the system would not call OnCreateOptionsMenu below, and the main menu
            // would not be added.
            HasOptionsMenu = true;
            // With readAgain set to false, defaults from the preference XML are written only the
            // first time, so saved user values are not overwritten on later creations.
            PreferenceManager.SetDefaultValues( Activity, Resource.Xml.preference, false );

        }

        public override View OnCreateView( LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState )
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            mview = inflater.Inflate( Resource.Layout.inputtable, container, false );

            //populate the spinner
            String[] strSpinnerItems = Activity.Resources.GetStringArray( Resource.Array.seismic_site_class_arrays );
            // Spinner positions are what get saved as the site class, so the order of the string
            // array must stay fixed for saved values to keep their meaning.
            Spinner mSpinner = mview.FindViewById<Spinner> ( Resource.Id.spinnerSiteClass );
            ArrayAdapter<String> mSpinnerArrayAdapter = new ArrayAdapter<String> ( Activity, Android.Resource.Layout.SimpleDropDownItem1Line, strSpinnerItems );
            mSpinner.Adapter = mSpinnerArrayAdapter;

            //smart banner height adjustment
            float mHtn = Util.SmartBannerHtnPixel(Activity);
            // The cast to int drops any fractional pixels.
            mview.FindViewById<View>( Resource.Id.linearlayt).LayoutParameters.Height = (int)(mHtn);  



            return( mview );
        }

        public override void OnResume()
        {

            base.OnResume();
           // Labels are refreshed on every resume so that a unit change made on the preference
           // screen shows up.
           RestoreUiTextView(); 
            // Unlicensed users keep whatever the layout shows, because saved values are not put
            // back; the cast relies on the host activity being MainActivity.
            if( ( Activity as MainActivity ).publicIslicensed )
            {
                RestoreShellDesignInput();
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // The boxes are saved on every pause, whether or not the user is licensed.
            SavePref();

        }

        public override void OnCreateOptionsMenu(Android.Views.IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.main_menu, menu);

        }



        /// <summary>
        /// Loads every input string from preferences, using the literals here as defaults for keys
        /// never stored, e.g. a missing height key gives "19".
        /// </summary>
        public void GetSavedInput()
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
			sUnitTypeString = prefs.GetString (GetString (Resource.String.pref_unit_key), GetString(Resource.String.pref_unit_SI));
            // The default "0" selects the first site class entry.
            sSiteClassItemPosStr = prefs.GetString (GetString (Resource.String.pref_site_class_key), "0");
            sHt= prefs.GetString( GetString( Resource.String.pref_ht_key), "19");
            sDt= prefs.GetString( GetString( Resource.String.pref_dt_key), "17");
            sstrakeht= prefs.GetString( GetString( Resource.String.pref_strake_height_key), "1.2");
            stmin= prefs.GetString( GetString( Resource.String.pref_t_min_key), "6");
            stannular= prefs.GetString( GetString( Resource.String.pref_annular_thickness_key), "6");
            sCA= prefs.GetString( GetString( Resource.String.pref_ca_key), "0");
            sGs= prefs.GetString( GetString( Resource.String.pref_spec_grav_key), "1.3");
            sI= prefs.GetString( GetString( Resource.String.pref_importance_factor_key), "1.25");
            sfy= prefs.GetString( GetString( Resource.String.pref_fy_key), "250");
            sfu= prefs.GetString( GetString( Resource.String.pref_fu_key), "410");
            sWr= prefs.GetString( GetString( Resource.String.pref_weld_strength_ratio_key), "0");
            sQ= prefs.GetString( GetString( Resource.String.pref_product_q_key), "1");
            sZ= prefs.GetString( GetString( Resource.String.pref_sei_zone_key), "0.32");
            sAv= prefs.GetString( GetString( Resource.String.pref_wind_velocity_key), "0");

        }

        /// <summary>
        /// Writes the saved strings back into the boxes without parsing them, so bad text is
        /// restored exactly as it was saved.
        /// </summary>
        public void RestoreShellDesignInput()
        {
            GetSavedInput();
            Spinner mSpinner = mview.FindViewById<Spinner> ( Resource.Id.spinnerSiteClass );
            // int.Parse throws FormatException if the stored position is not an integer; SavePref
            // stores SelectedItemPosition as text, so values it wrote round-trip.
            mSpinner.SetSelection( int.Parse( sSiteClassItemPosStr ) );
            TextView mTextView;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Ht_data);
            mTextView.Text = sHt;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_dT_data);
            mTextView.Text = sDt;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_strakeht_Input);
            mTextView.Text = sstrakeht;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_min_Data);
            mTextView.Text = stmin;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_annular_Input);
            mTextView.Text = stannular;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_CA_Input);
            mTextView.Text = sCA;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Gs_data);
            mTextView.Text = sGs;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_I_data);
            mTextView.Text = sI;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_fy_data);
            mTextView.Text = sfy;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_fu_data);
            mTextView.Text = sfu;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Wr_Input);
            mTextView.Text = sWr;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Q_data);
            mTextView.Text = sQ;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Z_data);
            mTextView.Text = sZ;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tvAVdata);
            mTextView.Text = sAv;
        }

        /// <summary>
        /// Copies the current view contents into the string fields; saving and parsing both call it
        /// first, so both see the same text.
        /// </summary>
        private void GetStringInput()
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            // Unlike GetSavedInput, the fallback here is empty, so a missing unit key sends
            // GetCurrentInput down the imperial branch.
            sUnitTypeString = prefs.GetString (GetString (Resource.String.pref_unit_key),"");
            Spinner mSpinner = mview.FindViewById<Spinner> ( Resource.Id.spinnerSiteClass );
            // The position is -1 when the spinner has no selection, and that value would then be
            // saved and parsed as it is.
            sSiteClassItemPosStr = mSpinner.SelectedItemPosition.ToString();
            TextView mTextView;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Ht_data);
            sHt = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_dT_data);
            sDt = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_strakeht_Input);
            sstrakeht = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_min_Data);
            stmin = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_annular_Input);
            stannular = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_CA_Input);
            sCA = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Gs_data);
            sGs = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_I_data);
            sI = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_fy_data);
            sfy = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_fu_data);
            sfu= mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Wr_Input);
            sWr = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Q_data);
            sQ = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Z_data);
            sZ = mTextView.Text;
            mTextView = mview.FindViewById<TextView>(Resource.Id.tvAVdata);
            sAv = mTextView.Text;
        }

        /// <summary>
        /// Returns null when every input parses, otherwise the exception text of the first failure;
        /// callers must check for null before using the parsed fields.
        /// </summary>
        public string GetCurrentInput()
        {
            GetStringInput();
            //test if valid numbers and bail if they are not with exception
            try
            {
                // InvariantCulture makes '.' the decimal separator whatever the device locale, so
                // "1.25" gives 1.25; an empty box raises FormatException and is caught below.
                mQ= double.Parse(sQ, CultureInfo.InvariantCulture);
                mZ = double.Parse(sZ, CultureInfo.InvariantCulture);
                mAv = double.Parse(sAv, CultureInfo.InvariantCulture);
                mGs = double.Parse(sGs, CultureInfo.InvariantCulture);
                mI= double.Parse(sI, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when( (e is FormatException) || (e is ArgumentNullException))
            {
                // Returning here leaves the unit-tagged fields from any earlier call unchanged,
                // while fields earlier in this block may already hold new values.
                return (e.ToString());
            }
            //test for invalid tank height and diameter
            if (sUnitTypeString.Equals("SI"))
            {
                // Metric branch: tank height, diameter and strake height in m, thicknesses and
                // corrosion allowance in mm, stresses in MPa, Wr in kN.
                mUnitType = UnitType.SI;

                try
                {
                    mHt = new MyDouble(double.Parse(sHt, CultureInfo.InvariantCulture), Unit.m);
                    mDt = new MyDouble(double.Parse(sDt, CultureInfo.InvariantCulture), Unit.m);
                    mstrakeht = new MyDouble(double.Parse(sstrakeht, CultureInfo.InvariantCulture), Unit.m);
                    mtmin = new MyDouble(double.Parse(stmin, CultureInfo.InvariantCulture), Unit.mm);
                    mtannular = new MyDouble(double.Parse(stannular, CultureInfo.InvariantCulture), Unit.mm);
                    mCA = new MyDouble(double.Parse(sCA, CultureInfo.InvariantCulture), Unit.mm);
                    mfy = new MyDouble(double.Parse(sfy, CultureInfo.InvariantCulture), Unit.MPa);
                    mfu = new MyDouble(double.Parse(sfu, CultureInfo.InvariantCulture), Unit.MPa);
                    mWr = new MyDouble(double.Parse(sWr, CultureInfo.InvariantCulture), Unit.kN);
                    // null tells getReport that all fields parsed.
                    return (null);

                }
                catch (Exception e) when ((e is FormatException) || (e is ArgumentNullException))
                {
                    return (e.ToString());
                }

            }
            else
            {
                // Any stored unit text other than "SI" lands here: lengths in ft, thicknesses in
                // in, stresses in ksi, Wr in kip.
                mUnitType = UnitType.Imperial;
                try
                {
                    mHt = new MyDouble(double.Parse(sHt, CultureInfo.InvariantCulture), Unit.ft);
                    mDt = new MyDouble(double.Parse(sDt, CultureInfo.InvariantCulture), Unit.ft);
                    mstrakeht = new MyDouble(double.Parse(sstrakeht, CultureInfo.InvariantCulture), Unit.ft);
                    mtmin = new MyDouble(double.Parse(stmin, CultureInfo.InvariantCulture), Unit.@in);
                    mtannular = new MyDouble(double.Parse(stannular, CultureInfo.InvariantCulture), Unit.@in);
                    mCA = new MyDouble(double.Parse(sCA, CultureInfo.InvariantCulture), Unit.@in);
                    mfy = new MyDouble(double.Parse(sfy, CultureInfo.InvariantCulture), Unit.ksi);
                    mfu = new MyDouble(double.Parse(sfu, CultureInfo.InvariantCulture), Unit.ksi);
                    mWr = new MyDouble(double.Parse(sWr, CultureInfo.InvariantCulture), Unit.kip);
                    return (null);

                }
                catch (Exception e) when ((e is FormatException) || (e is ArgumentNullException))
                {
                    return (e.ToString());
                }

            }
        }


        /// <summary>
        /// Rewrites the input labels for the unit system in preferences. Only labels change, and
        /// numbers already in the boxes are not converted, so after switching from SI to imperial a
        /// height of "19" is read as 19 ft. MyPreference also calls this when it pauses.
        /// </summary>
        public void RestoreUiTextView()
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(Activity);
            sUnitTypeString = prefs.GetString (GetString (Resource.String.pref_unit_key), GetString(Resource.String.pref_unit_SI));

            if( sUnitTypeString.Equals("SI"))
            {
                TextView mTextView;
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Ht_label);
                // The suffix comes from the enum member's ToString, i.e. its name, not its
                // Description attribute, giving a label ending in ", m".
                mTextView.Text = GetString( Resource.String.uiHt_label) + ", " + Unit.m.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_dt_label);
                mTextView.Text = GetString( Resource.String.uiDt_label)+ ", " + Unit.m.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_strakeht_Label);
                mTextView.Text = GetString( Resource.String.uiTstrakeht_label)+ ", " + Unit.m.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_min_Label);
                mTextView.Text = GetString( Resource.String.uitmin_label)+ ", " + Unit.mm.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_annular_Label);
                mTextView.Text = GetString( Resource.String.uitannular_label)+ ", " + Unit.mm.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_CA_Label);
                mTextView.Text = GetString( Resource.String.uiCA_label) + ", " + Unit.mm.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Gs_label);
                // Specific gravity, importance factor, Q and the last two labels get no unit
                // suffix.
                mTextView.Text = GetString( Resource.String.uiGs_label);
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Imortance_Factor_Label);
                mTextView.Text = GetString( Resource.String.uiI_label);
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_fy_label);
                mTextView.Text = GetString( Resource.String.uify_label)+ ", " + Unit.MPa.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_fu_label);
                mTextView.Text = GetString( Resource.String.uifu_label)+ ", " + Unit.MPa.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Wr_label);
                mTextView.Text = GetString( Resource.String.uiWr_label)+ ", " + Unit.kN.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Q_label);
                mTextView.Text = GetString( Resource.String.uiQ_label);
                mTextView = mview.FindViewById<TextView>(Resource.Id.tvAVLabel);
                mTextView.Text = GetString( Resource.String.ui_wind_velocity_label);
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Wind_Velocity_Label);
                mTextView.Text = GetString( Resource.String.uiZ_label); 

            }
            else
            {
                TextView mTextView;
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Ht_label);
                mTextView.Text = GetString( Resource.String.uiHt_label) + ", " + Unit.ft.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_dt_label);
                mTextView.Text = GetString( Resource.String.uiDt_label)+ ", " + Unit.ft.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_strakeht_Label);
                mTextView.Text = GetString( Resource.String.uiTstrakeht_label)+ ", " + Unit.ft.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_min_Label);
                mTextView.Text = GetString( Resource.String.uitmin_label)+ ", " + Unit.@in.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_t_annular_Label);
                mTextView.Text = GetString( Resource.String.uitannular_label)+ ", " + Unit.@in.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_CA_Label);
                mTextView.Text = GetString( Resource.String.uiCA_label) + ", " + Unit.@in.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Gs_label);
                mTextView.Text = GetString( Resource.String.uiGs_label);
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Imortance_Factor_Label);
                mTextView.Text = GetString( Resource.String.uiI_label);
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_fy_label);
                mTextView.Text = GetString( Resource.String.uify_label)+ ", " + Unit.ksi.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_fu_label);
                mTextView.Text = GetString( Resource.String.uifu_label)+ ", " + Unit.ksi.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Wr_label);
                mTextView.Text = GetString( Resource.String.uiWr_label)+ ", " + Unit.kip.ToString( );
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Q_label);
                mTextView.Text = GetString( Resource.String.uiQ_label);
                mTextView = mview.FindViewById<TextView>(Resource.Id.tvAVLabel);
                mTextView.Text = GetString( Resource.String.ui_wind_velocity_label);
                mTextView = mview.FindViewById<TextView>(Resource.Id.tv_Wind_Velocity_Label);
                mTextView.Text = GetString( Resource.String.uiZ_label); 

            }
        }

        /// <summary>
        /// Reads the boxes and stores each string under its preference key; the unit key is not
        /// written here, so the preference screen alone sets it.
        /// </summary>
        public void SavePref()
        {
            GetStringInput();
            ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Activity).Edit();
            editor.PutString( GetString(Resource.String.pref_site_class_key), sSiteClassItemPosStr);
            editor.PutString( GetString(Resource.String.pref_ht_key), sHt);
            editor.PutString( GetString(Resource.String.pref_dt_key), sDt);
            editor.PutString( GetString(Resource.String.pref_strake_height_key), sstrakeht);
            editor.PutString( GetString(Resource.String.pref_t_min_key), stmin);
            editor.PutString( GetString(Resource.String.pref_annular_thickness_key), stannular);
            editor.PutString( GetString(Resource.String.pref_ca_key), sCA);
            editor.PutString( GetString(Resource.String.pref_spec_grav_key), sGs);
            editor.PutString( GetString(Resource.String.pref_importance_factor_key), sI);
            editor.PutString( GetString(Resource.String.pref_fy_key), sfy);
            editor.PutString( GetString(Resource.String.pref_fu_key), sfu);
            editor.PutString( GetString(Resource.String.pref_weld_strength_ratio_key), sWr);
            editor.PutString( GetString(Resource.String.pref_product_q_key), sQ);
            editor.PutString( GetString(Resource.String.pref_sei_zone_key), sZ);
            editor.PutString( GetString(Resource.String.pref_wind_velocity_key), sAv);
            // Apply writes asynchronously and reports no failure.
            editor.Apply();


        }




        /// <summary>
        /// Builds the report text for the report tab; if parsing fails it returns the parsing_error
        /// resource, a CRLF and the exception text instead.
        /// </summary>
        public string getReport()
        {
            string stmp;
            stmp = GetCurrentInput();
            if (stmp == null)
            {
                // Heights go in as metres whatever unit was entered; thicknesses, corrosion
                // allowance, stresses and Wr go in as MyDouble base values (mm, MPa, N). Example:
                // imperial height "60" is stored as 60 ft, v gives 18288 mm, and dblUnit(m) gives
                // 18.288; tmin "0.25" in gives v = 6.35 mm.
                API650Tank m = new API650Tank(mHt.dblUnit(Unit.m), 
                    mDt.dblUnit(Unit.m), 
                    mstrakeht.dblUnit(Unit.m),
                    mtmin.v,
                    mCA.v, 
                    mGs, 
                    mI, 
                    mfy.v, 
                    mfu.v, 
                    mWr.v,
                    mQ,
                    int.Parse(sSiteClassItemPosStr), 
                    mZ, 
                    mAv, 
                    mUnitType,
                    mtannular.v
                );
                return( m.DesignReport );
                
            }
            else
            {
                return( GetString( Resource.String.parsing_error)+"\r\n"+stmp);
            }
        }


    }
}
