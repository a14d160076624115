// The host side of the stand-in: plays the phone that runs the app. It launches the app's
// [Activity(MainLauncher = true)], drives its lifecycle in Android's order, takes the user's taps
// and keys, and tells what the screen shows. Each device has its own preferences, files folder and
// Google Play store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Support.V7.Preferences;
using Android.Views;
using Android.Widget;
using Xamarin.InAppBilling;

namespace Android.Host
{
    public class Device
    {
        readonly Assembly mApp;
        Action mPendingResult;
        internal AlertDialog Dialog;
        internal Android.Views.View Focus;
        internal bool Keyboard;

        public Device(Assembly app)
        {
            mApp = app;
        }

        public Dictionary<string, string> Preferences { get; } = new Dictionary<string, string>();
        public string FilesDir { get; } = Directory.CreateTempSubdirectory("apitankmain-files-").FullName;
        public HashSet<string> Packages { get; } = new HashSet<string> { "com.android.vending" };
        public List<Purchase> Purchases { get; } = new List<Purchase>();
        public bool AcceptNextPayment { get; set; }
        /// <summary>
        /// The screen is fixed at 1080 by 1920 pixels at density 3 on every device here.
        /// </summary>
        internal Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics { Density = 3, WidthPixels = 1080, HeightPixels = 1920 };

        // what popped up: toasts, dialogs, started activities, Google Play's answers
        public List<string> Shown { get; } = new List<string>();

        internal Activity Activity { get; private set; }

        FragmentManager Fragments
        {
            get { return ((FragmentActivity)Activity).SupportFragmentManager; }
        }

        Fragment Settings
        {
            get { return Fragments.BackStack.LastOrDefault(); }
        }

        internal void Show(string what)
        {
            Shown.Add(what);
        }

        internal void ShowDialog(AlertDialog dialog)
        {
            Dialog = dialog;
            Show(dialog.ToString());
        }

        internal void ActivityResult(int requestCode, Result resultCode, Intent data)
        {
            mPendingResult = () => Activity.ActivityResult(requestCode, resultCode, data);
        }

        public void Launch()
        {
            Activity = (Activity)Activator.CreateInstance(mApp.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
            Activity.Device = this;
            // No start step runs between creation and resume, unlike Android, which calls onStart
            // in between.
            Activity.Create();
            Fragments.AddPages();
            Resume();
        }

        void Resume()
        {
            Activity.Resume();
            Fragments.Resume();
        }

        void Pause()
        {
            Activity.Pause();
            Fragments.Pause();
        }

        public void Close()
        {
            // Closing pauses and then destroys with no stop step, unlike Android, which calls
            // onStop between onPause and onDestroy.
            Pause();
            Activity.Destroy();
            Dialog = null;
            Focus = null;
            Keyboard = false;
        }

        public void Restart()
        {
            Close();
            Launch();
        }

        void Uncovered()
        {
            if (Dialog != null || Settings != null)
            {
                throw new ArgumentException((Dialog != null ? "a dialog" : "the settings screen") + " is open: ok or back first");
            }
        }

        string Name(int id)
        {
            return Activity.Table.Name(id).Substring("id/".Length);
        }

        Fragment Page
        {
            get { return Fragments.Pages[Fragments.Pager.CurrentItem]; }
        }

        // a view of the page the user sees
        T PageView<T>(string id) where T : Android.Views.View
        {
            Uncovered();
            return Page.View.All().Where(v => v.Id != 0 && Name(v.Id) == id).OfType<T>().FirstOrDefault()
                ?? throw new ArgumentException("no " + typeof(T).Name + " " + id + " on this page");
        }

        public string Text(string id)
        {
            return PageView<TextView>(id).Text;
        }

        public void Type(string id, string text)
        {
            var field = PageView<EditText>(id);
            field.Text = text ?? "";
            Focus = field;
            Keyboard = true;
        }

        public void Pick(string id, int position)
        {
            var spinner = PageView<Spinner>(id);
            if (position < 0 || position >= spinner.Adapter.Count)
            {
                throw new ArgumentException(id + " has items 0 to " + (spinner.Adapter.Count - 1));
            }
            spinner.SetSelection(position);
        }

        public void Tab(int position)
        {
            Uncovered();
            var tabs = Activity.Content.All().OfType<TabLayout>().First();
            if (position < 0 || position >= tabs.Titles.Length)
            {
                throw new ArgumentException("tabs are 0 to " + (tabs.Titles.Length - 1));
            }
            tabs.Select(position);
            Activity.InvalidateOptionsMenu();
        }

        // the options menu: the activity's items, then those of the fragments shown that have a menu
        Menu OptionsMenu()
        {
            if (Activity.OptionsMenu == null)
            {
                var menu = new Menu();
                Activity.OnCreateOptionsMenu(menu);
                foreach (var fragment in new[] { Page, Settings }.Where(f => f != null && f.HasOptionsMenu))
                {
                    fragment.OnCreateOptionsMenu(menu, Activity.MenuInflater);
                }
                Activity.OptionsMenu = menu;
            }
            return Activity.OptionsMenu;
        }

        public void Menu(string id)
        {
            if (Dialog != null)
            {
                throw new ArgumentException("a dialog is open: ok or back first");
            }
            var item = OptionsMenu().Items.FirstOrDefault(i => Name(i.ItemId) == id) ?? throw new ArgumentException("no menu item " + id);
            Activity.OnOptionsItemSelected(item);
            if (mPendingResult != null)
            {
                // the activity that answers (Google Play's purchase flow) covered the app, then closes
                var result = mPendingResult;
                mPendingResult = null;
                Pause();
                result();
                Resume();
            }
        }

        // on the settings screen, choose a value of a list preference
        public void Set(string key, string value)
        {
            var settings = Settings as PreferenceFragmentCompat ?? throw new ArgumentException("the settings screen is not open");
            var preference = settings.Preferences.FirstOrDefault(p => p.Key == key);
            if (preference.Key == null || !preference.Values.Contains(value))
            {
                throw new ArgumentException("choose one of the settings: " + Describe(settings));
            }
            Preferences[key] = value;
        }

        public void Ok()
        {
            var dialog = Dialog ?? throw new ArgumentException("no dialog is open");
            Dialog = null;
            dialog.OnButton?.Invoke(dialog, new DialogClickEventArgs());
        }

        public void Back()
        {
            if (Dialog != null)
            {
                Dialog = null;
            }
            else if (Settings != null)
            {
                Fragments.PopBackStack();
            }
            else
            {
                throw new ArgumentException("no dialog or settings screen to close");
            }
        }

        string Describe(PreferenceFragmentCompat settings)
        {
            return string.Join("\n", settings.Preferences.Select(p => p.Key + " (" + p.Title + ") = " + Preferences.GetValueOrDefault(p.Key, p.Default) + ", of " + string.Join(", ", p.Values)));
        }

        string Describe(Android.Views.View view)
        {
            if (view is Spinner spinner)
            {
                var items = Enumerable.Range(0, spinner.Adapter.Count).Select(i => spinner.Adapter.ItemText(i)).ToList();
                return Name(view.Id) + " = " + items[spinner.SelectedItemPosition] + " (of " + string.Join(", ", items) + ")";
            }
            return view is TextView text ? Name(view.Id) + " = " + text.Text : null;
        }

        // what the screen shows
        public string Screen()
        {
            var lines = new List<string> { Activity.Content.All().OfType<Android.Support.V7.Widget.Toolbar>().First().Title };
            var tabs = Activity.Content.All().OfType<TabLayout>().First();
            lines.Add("tabs: " + string.Join(" | ", tabs.Titles.Select((t, i) => i == tabs.SelectedTabPosition ? "[" + t + "]" : t)));
            if (Settings is PreferenceFragmentCompat settings)
            {
                lines.Add("settings: " + Describe(settings));
            }
            else
            {
                lines.AddRange(Page.View.All().Where(v => v.Id != 0).Select(Describe).Where(d => d != null));
            }
            lines.Add("menu: " + string.Join(", ", OptionsMenu().Items.Select(i => i.Title + " (" + Name(i.ItemId) + ")")));
            lines.Add("ad: " + (Activity.Content.All().OfType<AdView>().FirstOrDefault()?.ToString() ?? "none"));
            lines.Add("keyboard: " + (Keyboard ? "shown" : "hidden"));
            if (Dialog != null)
            {
                lines.Add(Dialog.ToString());
            }
            return string.Join("\n", lines).Replace("\r\n", "\n");
        }
    }
}
