// Stand-in for Mono.Android's views and widgets, the support libraries' Toolbar, ViewPager and
// TabLayout, and the input method manager: a plain view tree that LayoutInflater builds from the
// app's layout xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        internal Context Context { get; }
        internal int Id { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams();

        public object WindowToken
        {
            // The real WindowToken is the window's binder token, which is null while the view is
            // not attached to a window; here it is the view's context.
            get { return Context; }
        }

        public T FindViewById<T>(int id) where T : View
        {
            // Views given no id keep Id 0, so a lookup of 0 returns the first of them, whereas
            // Android matches no view that lacks an id.
            return (T)All().FirstOrDefault(v => v.Id == id);
        }

        internal virtual IEnumerable<View> All()
        {
            yield return this;
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public class LayoutParams
        {
            public int Height { get; set; }
        }

        public void AddView(View child)
        {
            // Android throws an IllegalStateException when the child already has a parent; this
            // stub adds the child again without a check.
            Children.Add(child);
        }

        public void RemoveView(View view)
        {
            Children.Remove(view);
        }

        internal override IEnumerable<View> All()
        {
            return base.All().Concat(Children.SelectMany(c => c.All()));
        }
    }

    public class LayoutInflater
    {
        readonly Context mContext;

        internal LayoutInflater(Context context)
        {
            mContext = context;
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(mContext.Table.Xml(resource));
            if (attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        // an element names a view class, plainly or by the support library's full name
        View Build(XElement element)
        {
            string name = element.Name.LocalName.Substring(element.Name.LocalName.LastIndexOf('.') + 1);
            var type = typeof(View).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(View).IsAssignableFrom(t))
                ?? throw new InvalidOperationException("Error inflating class " + element.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, mContext);
            string id = ResourceTable.Attr(element, "id");
            if (id != null)
            {
                view.Id = mContext.Table.Id(id);
            }
            if (view is Android.Widget.TextView text && ResourceTable.Attr(element, "text") != null)
            {
                text.Text = mContext.Table.Text(ResourceTable.Attr(element, "text"));
            }
            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(child));
            }
            return view;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        NotAlways = 2
    }

    public class InputMethodManager
    {
        readonly Android.Host.Device mDevice;

        internal InputMethodManager(Android.Host.Device device)
        {
            mDevice = device;
        }

        public bool HideSoftInputFromWindow(object windowToken, HideSoftInputFlags flags)
        {
            // The window token and flags are ignored, whereas with NotAlways the real manager
            // leaves open a keyboard that the user opened explicitly.
            bool shown = mDevice.Keyboard;
            mDevice.Keyboard = false;
            return shown;
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; } = "";
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public abstract class BaseAdapter
    {
        internal abstract int Count { get; }

        internal abstract string ItemText(int position);
    }

    public class ArrayAdapter<T> : BaseAdapter
    {
        readonly IList<T> mObjects;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            // The context and textViewResourceId are ignored; only the items are kept.
            mObjects = objects;
        }

        internal override int Count
        {
            get { return mObjects.Count; }
        }

        internal override string ItemText(int position)
        {
            return mObjects[position].ToString();
        }
    }

    public class Spinner : View
    {
        public Spinner(Context context) : base(context)
        {
        }

        public BaseAdapter Adapter { get; set; }
        public int SelectedItemPosition { get; private set; }

        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        internal string Title { get; set; }
    }
}

namespace Android.Support.V4.View
{
    public class ViewPager : Android.Views.ViewGroup
    {
        Android.Support.V4.App.FragmentPagerAdapter mAdapter;

        public ViewPager(Context context) : base(context)
        {
        }

        public Android.Support.V4.App.FragmentPagerAdapter Adapter
        {
            get { return mAdapter; }
            set
            {
                mAdapter = value;
                value.Manager.Pager = this;
            }
        }

        internal int CurrentItem { get; set; }
    }
}

namespace Android.Support.Design.Widget
{
    public class TabLayout : Android.Views.ViewGroup
    {
        internal Android.Support.V4.View.ViewPager Pager;
        internal string[] Titles = new string[0];

        public TabLayout(Context context) : base(context)
        {
        }

        public int SelectedTabPosition { get; private set; }

        public event EventHandler TabSelected;

        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager)
        {
            Pager = viewPager;
            Titles = Enumerable.Range(0, viewPager.Adapter.Count).Select(i => viewPager.Adapter.GetPageTitleFormatted(i).ToString()).ToArray();
        }

        // the user picks another tab: the pager turns to its page
        internal void Select(int position)
        {
            if (position != SelectedTabPosition)
            {
                SelectedTabPosition = position;
                Pager.CurrentItem = position;
                TabSelected?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
