/*
 * Supplies the two tabs of a view pager: the design input page and the report page, each with a
 * fixed title.
 */
using System;
using Android.Support.V4.App;
namespace apitankmain
{
    public class MyPagerAdapter : FragmentPagerAdapter
    {
        private readonly static int PAGE_COUNT = 2;
        private string[] tabTitles = new string[]{"DESIGN INPUT" ,"REPORT"};


        public MyPagerAdapter(FragmentManager fm) : base(fm)

        {


        }

        public override int Count
        {
            get
            {
                return PAGE_COUNT;
            }
        }

        /// <summary>
        /// Position 0 returns the input fragment, and any other position returns the report
        /// fragment.
        /// </summary>
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            if (position == 0)
                return Inputfragment.NewInstance();
            else
                return Shelldesignreportfragment.NewInstance();
        }

        /// <summary>
        /// Titles index tabTitles directly, so the position must be 0 or 1.
        /// </summary>
        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(tabTitles[position]);
        }

    }
}
