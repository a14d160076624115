// Stand-in for Xamarin.InAppBilling: the device's Google Play. It answers unpaid: a purchase is paid,
// and owned, only where a test has told the device's store to accept the next payment
// (Device.AcceptNextPayment) or has given it an owned purchase (Device.Purchases).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.InAppBilling
{
    public static class ItemType
    {
        public const string Product = "inapp";
    }

    public enum InAppBillingErrorType
    {
        BillingNotSupported
    }

    public class Product
    {
        public string ProductId { get; set; }

        public override string ToString()
        {
            return ProductId;
        }
    }

    public class Purchase
    {
        public string ProductId { get; set; }
        public long PurchaseTime { get; set; }

        public override string ToString()
        {
            return ProductId + " bought " + DateTimeOffset.FromUnixTimeMilliseconds(PurchaseTime).ToString("u");
        }
    }

    public class InAppBillingServiceConnection
    {
        readonly Activity mActivity;

        public InAppBillingServiceConnection(Activity activity, string publicKey)
        {
            mActivity = activity;
        }

        public InAppBillingHandler BillingHandler { get; private set; }

        public event Action OnConnected;
        public event Action OnDisconnected;
        public event Action<InAppBillingErrorType, string> OnInAppBillingError;

        public void Connect()
        {
            if (!mActivity.Device.Packages.Contains("com.android.vending"))
            {
                OnInAppBillingError?.Invoke(InAppBillingErrorType.BillingNotSupported, "Google Play is not installed");
                return;
            }
            BillingHandler = new InAppBillingHandler(mActivity);
            OnConnected?.Invoke();
        }

        public void Disconnect()
        {
            BillingHandler = null;
            OnDisconnected?.Invoke();
        }
    }

    public class InAppBillingHandler
    {
        const int PurchaseRequestCode = 1001;
        readonly Activity mActivity;

        internal InAppBillingHandler(Activity activity)
        {
            mActivity = activity;
        }

        public event Action<int, Bundle> OnGetProductsError;
        public event Action<Bundle> OnInvalidOwnedItemsBundleReturned;
        public event Action<int, string> OnProductPurchasedError;
        public event Action<int, string> OnPurchaseConsumedError;
        public event Action<string> InAppBillingProcesingError;
        public event Action<int, Purchase, string, string> OnProductPurchased;

        public Task<IList<Product>> QueryInventoryAsync(IList<string> skuList, string itemType)
        {
            // Every requested id comes back as a product, whatever the item type, with no query to
            // Google Play.
            return Task.FromResult<IList<Product>>(skuList.Select(id => new Product { ProductId = id }).ToList());
        }

        public IList<Purchase> GetPurchases(string itemType)
        {
            return mActivity.Device.Purchases.ToList();
        }

        // the purchase flow: its result reaches the activity's OnActivityResult
        public void BuyProduct(Product product)
        {
            var device = mActivity.Device;
            if (!device.AcceptNextPayment)
            {
                device.Show("Google Play: " + product.ProductId + " not paid, purchase canceled");
                device.ActivityResult(PurchaseRequestCode, Result.Canceled, null);
                return;
            }
            device.AcceptNextPayment = false;
            var purchase = new Purchase { ProductId = product.ProductId, PurchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            device.Purchases.Add(purchase);
            device.Show("Google Play: " + product.ProductId + " paid");
            device.ActivityResult(PurchaseRequestCode, Result.Ok, new Intent().Put("RESPONSE_CODE", 0).Put("INAPP_PURCHASE_DATA", JsonSerializer.Serialize(purchase)).Put("INAPP_DATA_SIGNATURE", ""));
        }

        public void HandleActivityResult(int requestCode, Result resultCode, Intent data)
        {
            string json = data?.Extras.GetString("INAPP_PURCHASE_DATA");
            if (requestCode == PurchaseRequestCode && resultCode == Result.Ok && json != null)
            {
                // The signature passed on is always empty in this stub.
                OnProductPurchased?.Invoke(0, JsonSerializer.Deserialize<Purchase>(json), json, data.Extras.GetString("INAPP_DATA_SIGNATURE"));
            }
        }

        public bool ConsumePurchase(Purchase purchase)
        {
            return mActivity.Device.Purchases.Remove(purchase);
        }
    }
}

namespace Xamarin.InAppBilling.Utilities
{
    public static class Security
    {
        // joins the parts in the order given
        public static string Unify(string[] element, int[] segmentOrder)
        {
            return string.Concat(segmentOrder.Select(i => element[i]));
        }
    }
}
