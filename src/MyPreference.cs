/*
 * Shows the preference screen from the preference XML. On pause it relabels the input page for the
 * chosen units, which relies on the input fragment being first in the fragment manager.
 */
using Android.Support.V7.Preferences;
using Android.Support.V4.App;

namespace apitankmain
{
    public class MyPreference : Android.Support.V7.Preferences.PreferenceFragmentCompat
    {
        public override void OnCreatePreferences(Android.OS.Bundle savedInstanceState, string rootKey)
        {
            SetPreferencesFromResource(Resource.Xml.preference, rootKey);
        }

        public override void OnPause()
        {
            base.OnPause();
            (Activity.SupportFragmentManager.Fragments[0] as Inputfragment).RestoreUiTextView();

        }
    }
}
