// Stand-in for Mono.Android's Android.Content (Context, Intent, shared preferences), Android.Content.Res,
// Android.Content.PM and the support libraries' FileProvider and PreferenceManager, working on the
// device that runs the app (Android.Host.Device).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.OS;

namespace Android.Content
{
    public abstract class Context
    {
        public const string InputMethodService = "input_method";

        internal Android.Host.Device Device;

        internal ResourceTable Table
        {
            get { return ResourceTable.For(GetType().Assembly); }
        }

        public Android.Content.Res.Resources Resources
        {
            get { return new Android.Content.Res.Resources(this); }
        }

        public Java.IO.File FilesDir
        {
            get { return new Java.IO.File(Device.FilesDir); }
        }

        public Android.Content.PM.PackageManager PackageManager
        {
            get { return new Android.Content.PM.PackageManager(Device); }
        }

        public string GetString(int resId)
        {
            return Table.String(resId);
        }

        public object GetSystemService(string name)
        {
            // Any name but the input method service gives null here, while Android returns the
            // named system service.
            return name == InputMethodService ? new Android.Views.InputMethods.InputMethodManager(Device) : null;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1
    }

    public class Intent
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ExtraStream = "android.intent.extra.STREAM";

        public Intent()
        {
        }

        public Intent(string action)
        {
            mAction = action;
        }

        string mAction, mType;
        ActivityFlags mFlags;

        public Bundle Extras { get; private set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent("android.intent.action.CHOOSER").Put("android.intent.extra.INTENT", target).Put("android.intent.extra.TITLE", title);
        }

        public Intent SetAction(string action)
        {
            mAction = action;
            return this;
        }

        public Intent SetType(string type)
        {
            mType = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            mFlags |= flags;
            return this;
        }

        public Intent PutExtra(string name, Android.Net.Uri value)
        {
            return Put(name, value);
        }

        internal Intent Put(string name, object value)
        {
            Extras = Extras ?? new Bundle();
            Extras.Values[name] = value;
            return this;
        }

        public override string ToString()
        {
            return "Intent { act=" + mAction + (mType == null ? "" : " typ=" + mType) + (mFlags == 0 ? "" : " flg=" + mFlags) + (Extras == null ? "" : " " + Extras) + " }";
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }

    // the device's one store of preferences; an editor's changes reach it when applied
    internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly Dictionary<string, string> mStore;
        readonly Dictionary<string, string> mChanges = new Dictionary<string, string>();

        public SharedPreferences(Dictionary<string, string> store)
        {
            mStore = store;
        }

        public string GetString(string key, string defValue)
        {
            return mStore.TryGetValue(key, out var value) ? value : defValue;
        }

        public ISharedPreferencesEditor Edit()
        {
            return new SharedPreferences(mStore);
        }

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            mChanges[key] = value;
            return this;
        }

        /// <summary>
        /// Changes go only to the device's in-memory store, unlike Android, which also saves them
        /// to a file.
        /// </summary>
        public void Apply()
        {
            foreach (var change in mChanges)
            {
                mStore[change.Key] = change.Value;
            }
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        readonly Context mContext;

        internal Resources(Context context)
        {
            mContext = context;
        }

        public Android.Util.DisplayMetrics DisplayMetrics
        {
            get { return mContext.Device.DisplayMetrics; }
        }

        public string[] GetStringArray(int id)
        {
            return mContext.Table.Array(id);
        }
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
        Activities = 1
    }

    public class PackageInfo
    {
    }

    public class PackageManager
    {
        readonly Android.Host.Device mDevice;

        internal PackageManager(Android.Host.Device device)
        {
            mDevice = device;
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (!mDevice.Packages.Contains(packageName))
            {
                throw new NameNotFoundException(packageName);
            }
            return new PackageInfo();
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Support.V4.Content
{
    public class FileProvider
    {
        // content://AUTHORITY/NAME/PATH for a file under a files-path of the provider's paths
        public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file)
        {
            var table = context.Table;
            var provider = XDocument.Load(Path.Combine(table.Folder, "AndroidManifest.xml")).Descendants("provider")
                .FirstOrDefault(p => ResourceTable.Attr(p, "authorities") == authority)
                ?? throw new Java.Lang.IllegalArgumentException("Couldn't find meta-data for provider with authority " + authority);
            string path = Path.GetFullPath(file.Path);
            foreach (var root in table.Xml(table.Id(ResourceTable.Attr(provider.Element("meta-data"), "resource"))).Elements("files-path"))
            {
                // Only files-path roots are looked at, so other root kinds that a provider's paths
                // may list, such as cache-path, never match here.
                string folder = Path.GetFullPath(Path.Combine(context.FilesDir.Path, (string)root.Attribute("path")));
                if (path.StartsWith(folder + Path.DirectorySeparatorChar))
                {
                    return Android.Net.Uri.Parse("content://" + authority + "/" + (string)root.Attribute("name") + "/" + Path.GetRelativePath(folder, path));
                }
            }
            throw new Java.Lang.IllegalArgumentException("Failed to find configured root that contains " + path);
        }
    }
}

namespace Android.Support.V7.Preferences
{
    public static class PreferenceManager
    {
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
        {
            return new Android.Content.SharedPreferences(context.Device.Preferences);
        }

        public static void SetDefaultValues(Android.Content.Context context, int resId, bool readAgain)
        {
            foreach (var preference in context.Table.Preferences(resId).Where(p => p.Default != null))
            {
                // The readAgain flag is ignored, so each call fills in every key that has no value
                // yet, whereas Android with readAgain false sets defaults only the first time.
                context.Device.Preferences.TryAdd(preference.Key, preference.Default);
            }
        }
    }
}
