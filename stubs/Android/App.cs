// Stand-in for Mono.Android's activities (Android.App), the support libraries' fragments, pager
// adapter, ShareCompat, AppCompatActivity, AlertDialog and PreferenceFragmentCompat, and Toast.
// The host (Android.Host.Device) calls their lifecycle in Android's order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Activity : Context
    {
        internal readonly ViewGroup Content;
        internal Menu OptionsMenu;

        public Activity()
        {
            Content = new ViewGroup(this) { Id = Android.Resource.Id.Content };
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public MenuInflater MenuInflater
        {
            get { return new MenuInflater(this); }
        }

        public View CurrentFocus
        {
            get { return Device.Focus; }
        }

        public void SetContentView(int layoutResID)
        {
            Content.Children.Clear();
            new LayoutInflater(this).Inflate(layoutResID, Content, true);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Content.FindViewById<T>(id);
        }

        public void InvalidateOptionsMenu()
        {
            OptionsMenu = null;
        }

        /// <summary>
        /// Nothing is launched here: the intent is only added to the device's list of shown items,
        /// unlike Android, which starts the matching activity.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            Device.Show("started: " + intent);
        }

        internal string Label
        {
            get { return GetType().GetCustomAttribute<ActivityAttribute>().Label; }
        }

        internal void Create()
        {
            // The saved state is always null here, unlike Android, which passes the saved bundle
            // to an activity it recreates.
            OnCreate(null);
        }

        internal void Resume()
        {
            OnResume();
        }

        internal void Pause()
        {
            OnPause();
        }

        internal void Destroy()
        {
            OnDestroy();
        }

        internal void ActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }
}

namespace Android.Support.V4.App
{
    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this);
        }

        public FragmentManager SupportFragmentManager { get; }
    }

    public class Fragment
    {
        public FragmentActivity Activity { get; internal set; }
        public bool HasOptionsMenu { get; set; }
        internal Android.Views.View View;

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public string GetString(int resId)
        {
            return Activity.GetString(resId);
        }
    }

    public class FragmentManager
    {
        internal readonly FragmentActivity Activity;
        internal readonly List<Fragment> Pages = new List<Fragment>();
        internal readonly List<Fragment> BackStack = new List<Fragment>();
        internal Android.Support.V4.View.ViewPager Pager;
        internal bool Resumed;

        internal FragmentManager(FragmentActivity activity)
        {
            Activity = activity;
        }

        public IList<Fragment> Fragments { get; } = new List<Fragment>();

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        internal void Add(Fragment fragment, ViewGroup container)
        {
            fragment.Activity = Activity;
            Fragments.Add(fragment);
            fragment.OnCreate(null);
            // The returned view is kept on the fragment but not added to the container, unlike
            // Android, which attaches it to the container's view tree.
            fragment.View = fragment.OnCreateView(new LayoutInflater(Activity), container, null);
            if (Resumed)
            {
                fragment.OnResume();
            }
            Activity.InvalidateOptionsMenu();
        }

        // the pager's adapter adds each page's fragment in page order
        internal void AddPages()
        {
            // Every page's fragment is created and its view inflated at launch, unlike Android's
            // pager, which creates only the current page and its neighbors.
            for (int i = 0; Pager != null && i < Pager.Adapter.Count; i++)
            {
                Pages.Add(Pager.Adapter.GetItem(i));
                Add(Pages[i], Pager);
            }
        }

        internal void Resume()
        {
            Resumed = true;
            Fragments.ToList().ForEach(f => f.OnResume());
        }

        internal void Pause()
        {
            Resumed = false;
            Fragments.ToList().ForEach(f => f.OnPause());
        }

        internal void PopBackStack()
        {
            var top = BackStack[BackStack.Count - 1];
            BackStack.Remove(top);
            // Only the top entry is removed and paused, and an empty back stack throws here,
            // whereas Android's PopBackStack then does nothing.
            top.OnPause();
            Fragments.Remove(top);
            Activity.InvalidateOptionsMenu();
        }
    }

    public class FragmentTransaction
    {
        readonly FragmentManager mManager;
        int mContainerViewId;
        Fragment mFragment;
        bool mAddToBackStack;

        internal FragmentTransaction(FragmentManager manager)
        {
            mManager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            mContainerViewId = containerViewId;
            mFragment = fragment;
            return this;
        }

        public FragmentTransaction AddToBackStack(string name)
        {
            mAddToBackStack = true;
            return this;
        }

        // shows the fragment on top; a fragment on the back stack closes with Back
        public int Commit()
        {
            if (mAddToBackStack)
            {
                mManager.BackStack.Add(mFragment);
            }
            // Runs at once and removes nothing from the container, unlike Android, where Commit
            // only schedules the transaction and Replace removes the container's fragments.
            mManager.Add(mFragment, mManager.Activity.FindViewById<ViewGroup>(mContainerViewId));
            return mManager.BackStack.Count;
        }
    }

    public abstract class FragmentPagerAdapter
    {
        protected FragmentPagerAdapter(FragmentManager fm)
        {
            Manager = fm;
        }

        internal FragmentManager Manager { get; }

        public abstract int Count { get; }

        public abstract Fragment GetItem(int position);

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return null;
        }
    }

    public static class ShareCompat
    {
        public class IntentBuilder
        {
            IntentBuilder()
            {
            }

            public Intent Intent { get; } = new Intent(Intent.ActionSend);

            public static IntentBuilder From(Android.App.Activity launchingActivity)
            {
                return new IntentBuilder();
            }
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            toolbar.Title = Label;
        }
    }

    public class AlertDialog
    {
        internal string Title, Message, Button;
        internal EventHandler<DialogClickEventArgs> OnButton;

        public class Builder
        {
            readonly Context mContext;
            readonly AlertDialog mDialog = new AlertDialog();

            /// <summary>
            /// The theme is ignored in this stub.
            /// </summary>
            public Builder(Context context, int themeResId)
            {
                mContext = context;
            }

            public Builder SetTitle(string title)
            {
                mDialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                mDialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                mDialog.Button = text;
                mDialog.OnButton = handler;
                return this;
            }

            public AlertDialog Show()
            {
                mContext.Device.ShowDialog(mDialog);
                return mDialog;
            }
        }

        public override string ToString()
        {
            return "dialog: " + Title + ": " + Message + " [" + Button + "]";
        }
    }
}

namespace Android.Support.V7.Preferences
{
    public abstract class PreferenceFragmentCompat : Android.Support.V4.App.Fragment
    {
        internal readonly List<(string Key, string Title, string[] Values, string Default)> Preferences = new List<(string, string, string[], string)>();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            OnCreatePreferences(savedInstanceState, null);
        }

        public abstract void OnCreatePreferences(Bundle savedInstanceState, string rootKey);

        /// <summary>
        /// The key is ignored, so the whole resource is always used, unlike Android, which roots
        /// the screen at the preference with that key.
        /// </summary>
        public void SetPreferencesFromResource(int preferencesResId, string key)
        {
            Preferences.Clear();
            Preferences.AddRange(Activity.Table.Preferences(preferencesResId));
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        readonly Context mContext;
        readonly string mText;

        Toast(Context context, string text)
        {
            mContext = context;
            mText = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            // The duration is ignored, and showing the toast only records its text on the device.
            return new Toast(context, text);
        }

        public void Show()
        {
            mContext.Device.Show("toast: " + mText);
        }
    }
}

namespace Android.Views
{
    public interface IMenu
    {
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    internal class Menu : IMenu
    {
        public readonly List<MenuItem> Items = new List<MenuItem>();
    }

    internal class MenuItem : IMenuItem
    {
        public int ItemId { get; set; }
        public string Title;
    }

    public class MenuInflater
    {
        readonly Context mContext;

        internal MenuInflater(Context context)
        {
            mContext = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            var table = mContext.Table;
            foreach (var item in table.Xml(menuRes).Elements("item"))
            {
                ((Menu)menu).Items.Add(new MenuItem { ItemId = table.Id(ResourceTable.Attr(item, "id")), Title = table.Text(ResourceTable.Attr(item, "title")) });
            }
        }
    }
}
