/*
 * Tracks whether the user bought one in-app product and keeps the result as "True"/"False" strings
 * in the default shared preferences. setupbilling connects only when the Play Store package is
 * present. Once connected, handlers record errors in mError, the inventory query starts, and
 * verifyPurchasedItems checks existing purchases. A matching purchase older than one day sets the
 * permanent flag, and a newer one sets the temporary flag. The licence properties read the
 * preferences on every access, using keys taken from string resources in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Preferences;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Xamarin.InAppBilling;
using Xamarin.InAppBilling.Utilities;

namespace apitankmain
{
    public class InAppBillingHelper 
    {
        IList<Product> _products;
        public IList<Purchase> mPurchases { get; private set; }
        public IList<Product> mProducts { get; private set; }
        public string mError { get; private set; }
        public InAppBillingServiceConnection mServiceConnection { get; private set; }

        private Activity _ctx;
        private string PREF_TIMESTAMP_BOUGHT;
        private string PREF_LICENSED_PERMANENT;
        private string PREF_LICENSED_TEMP;

        private readonly string tag = "Inappbilling";

        private string sku_of_item_to_purchase = "sku_donate";
		/// <summary>
		/// One day; a purchase older than this counts as permanent.
		/// </summary>
		private TimeSpan dateTimeDelta = new TimeSpan(1,0,0,0); 

        /// <summary>
        /// Reads the stored flag on each access. The setter is empty, so assigning has no effect;
        /// only savePref changes what this returns.
        /// </summary>
        public Boolean mPermLicensed
        {
            get
            {
                return Boolean.Parse(readPref(_ctx,PREF_LICENSED_PERMANENT,Boolean.FalseString));
            }
            private set { }
            
        }

        /// <summary>
        /// Works like mPermLicensed but for the temporary flag. Its public setter is also empty.
        /// </summary>
        public Boolean mTempLicensed
        {
            get
            {
                return Boolean.Parse(readPref(_ctx, PREF_LICENSED_TEMP, Boolean.FalseString));
            }
            set { }
        }

        /// <summary>
        /// The preference keys must be loaded before any readPref call. The two property
        /// assignments below only lead to logging the stored values.
        /// </summary>
        public InAppBillingHelper(Activity ctx)
        {
            _ctx = ctx;
            PREF_LICENSED_TEMP = ctx.GetString(Resource.String.pref_licensed_temp);
            PREF_LICENSED_PERMANENT = ctx.GetString(Resource.String.pref_licensed_perm);
            PREF_TIMESTAMP_BOUGHT = ctx.GetString(Resource.String.pref_timestamp_bought);
            mPermLicensed = Boolean.Parse(readPref(ctx, PREF_LICENSED_PERMANENT, Boolean.FalseString));
            Util.LogInfo(tag, "inappbilling constructor-mPermLicensed=" + mPermLicensed.ToString());
            mTempLicensed = Boolean.Parse(readPref(ctx, PREF_LICENSED_TEMP, Boolean.FalseString));
            Util.LogInfo(tag, "inappbilling constructor-mTempLicensed=" + mTempLicensed.ToString());
        }
        
        /// <summary>
        /// The public key is joined from four parts in the order {0, 1, 3, 2}. When the Play Store
        /// is absent, no connection is made and mServiceConnection stays null.
        /// </summary>
        public void setupbilling()
        {
            var base64EncodedPublicKey = Xamarin.InAppBilling.Utilities.Security.Unify(new string[]
            { "BILLING_PUBLIC_KEY_PART_1"
            , "BILLING_PUBLIC_KEY_PART_2"
            , "BILLING_PUBLIC_KEY_PART_3"
            , "BILLING_PUBLIC_KEY_PART_4" }
           , new int[4] { 0, 1, 3, 2 });

            if (isMarketAppInstalled())
            {
                Util.LogInfo(tag, "market app installed");
                Util.LogInfo(tag, "starting inappbilling connection");
                mServiceConnection = new InAppBillingServiceConnection(_ctx, base64EncodedPublicKey);
                mServiceConnection.OnConnected += () =>
                {
                    Util.LogInfo(tag, "service connected");
                    mServiceConnection.BillingHandler.OnGetProductsError += delegate (int responseCode, Bundle ownedItems)
                    {
                        Util.LogInfo(tag, "Error getting products");
                        mError = "Error getting products";
                    };

                    mServiceConnection.BillingHandler.OnInvalidOwnedItemsBundleReturned += delegate (Bundle ownedItems)
                    {
                        mError = "Invalid owned items bundle returned";
                        Util.LogInfo(tag, mError);
                    };

                    mServiceConnection.BillingHandler.OnProductPurchasedError += delegate (int responseCode, string sku)
                    {
                        mError = string.Format("Error purchasing item {0}", sku);
                        Util.LogInfo(tag, mError);
                    };

                    mServiceConnection.BillingHandler.OnPurchaseConsumedError += delegate (int responseCode, string token)
                    {
                        Util.LogInfo(tag, "Error consuming previous purchase");
                    };

                    mServiceConnection.BillingHandler.InAppBillingProcesingError += delegate (string message)
                    {
                        mError = string.Format("In app billing processing error {0}", message);
                        Util.LogInfo(tag, mError);
                    };
                    // GetInventory is not awaited, so verifyPurchasedItems runs while the
                    // inventory query may still be pending.
                    GetInventory();
                    verifyPurchasedItems();
                };

                mServiceConnection.OnDisconnected += () =>
                {
                    Util.LogInfo(tag, "disconnected");
                };

                mServiceConnection.OnInAppBillingError += delegate (InAppBillingErrorType error, string message)
                {
                    Util.LogInfo(tag, "mServiceConnection.OnInAppBillingError");
                    // On a billing error, the temporary flag is re-read from preferences.
                    mTempLicensed = Boolean.Parse(readPref(_ctx, PREF_LICENSED_TEMP, Boolean.FalseString));
                };

                mServiceConnection.Connect();
            }
            else
            {
                Util.LogInfo(tag, "market app NOT installed");

            }
        }

        

        /// <summary>
        /// Queries details for the one SKU in sku_of_item_to_purchase, stores them in mProducts and
        /// logs each product.
        /// </summary>
        async Task GetInventory()
        {
            Util.LogInfo(tag, "get inventory of product available");

            List<string> productId = new List<string>();
            productId.Add(this.sku_of_item_to_purchase);
            _products = await mServiceConnection.BillingHandler.QueryInventoryAsync(productId, ItemType.Product);

            if (_products == null)
            {
                Util.LogInfo(tag, "_products == null");
            }
            mProducts = _products;
            foreach (var prod in mProducts)
            {
                Util.LogInfo(tag,String.Format("Product = " + prod.ToString(), new object[] { }));
            }

                
        }

        /// <summary>
        /// Skips all checks once the permanent flag is saved. A null purchase list saves the
        /// temporary flag as false. Otherwise each purchase of the SKU is aged: PurchaseTime is in
        /// Unix milliseconds and becomes a zero-offset time comparable with UtcNow. Example: a
        /// purchase 30 hours ago saves the permanent flag, and one 5 hours ago saves the temporary
        /// flag.
        /// </summary>
        void verifyPurchasedItems()
        {
            Util.LogInfo(tag, "verifyPurchasedItemsOnConnected");
            if (!mPermLicensed)
            {

                //check list of purchased items
                mPurchases = mServiceConnection.BillingHandler.GetPurchases(ItemType.Product);


                if (mPurchases== null)
                {
                    Util.LogInfo(tag, "mTempLicensed =  " + Boolean.FalseString);
                    mTempLicensed = false;
                    savePref(_ctx, PREF_LICENSED_TEMP, Boolean.FalseString);
                }
                else
                {
                    foreach (var p in mPurchases)
                    {
                        Util.LogInfo(tag, "Purchased item =" + p.ToString());
                        if (p.ProductId.Equals(sku_of_item_to_purchase))
                        {
                            var d = DateTimeOffset.FromUnixTimeMilliseconds(p.PurchaseTime);
                            DateTime dtTimeOfPurchase = d.DateTime;
                            DateTime elapsedDateTime = DateTime.UtcNow.Subtract(this.dateTimeDelta);
                            Util.LogInfo(tag, "dtTimeOfPurchase = " + dtTimeOfPurchase.ToString());
                            Util.LogInfo(tag, "elapsedDateTime = " + elapsedDateTime.ToString());
                            if (elapsedDateTime > dtTimeOfPurchase)
                            {
                                //this purchase is more than daysdelta
                                mPermLicensed = true;
                                savePref(_ctx, _ctx.GetString(Resource.String.pref_licensed_perm), Boolean.TrueString);
                                Util.LogInfo(tag, "permanent license set");

                            }
                            else
                            {
                                Util.LogInfo(tag, "purchase less than dateTimeDelta");
                                this.mTempLicensed = true;
                                Util.LogInfo(tag, "mTempLicensed = " + Boolean.TrueString);
                                savePref(_ctx, _ctx.GetString(Resource.String.pref_licensed_temp), Boolean.TrueString);
                            }

                        }
                    }
                }
            }
            else
            {
                Util.LogInfo(tag, "permanent licensed exist");
            }
        }

        /// <summary>
        /// Consumes the first recorded purchase. mPurchases must be set and non-empty.
        /// </summary>
        Boolean ConsumeLicense()
        {
            return mServiceConnection.BillingHandler.ConsumePurchase(mPurchases[0]);
        }

        /// <summary>
        /// Looks up the Play Store package; a NameNotFoundException means it is not installed.
        /// </summary>
        public Boolean isMarketAppInstalled()
        {

            var uri = "com.android.vending";

            PackageManager pm = _ctx.PackageManager;
            try
            {
                pm.GetPackageInfo(uri, PackageInfoFlags.Activities);
                return true;
            }
            catch (PackageManager.NameNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Apply writes to disk in the background, but the new value is already visible to a
        /// following readPref.
        /// </summary>
        public void savePref(Activity act, String key, String value)
        {
            //Get a reference to our SharedPrefs file
            var prefs = PreferenceManager.GetDefaultSharedPreferences(act);
            var edit = prefs.Edit();
            //saving
            edit.PutString(key, value);
            edit.Apply();
        }
        /// <summary>
        /// Returns default_value when the key is missing. Callers pass Boolean.FalseString, so the
        /// flags start as false.
        /// </summary>
        public String readPref(Activity act, String key, String default_value)
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(act);
            return prefs.GetString(key, default_value);
        }

        /// <summary>
        /// Disconnects only if setupbilling created a connection.
        /// </summary>
        public void DestroyServiceConn()
        {
            if (mServiceConnection != null)
            {
                mServiceConnection.Disconnect();
            }

            

        }
    }
}
