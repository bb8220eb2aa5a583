/*
 * Keeps counters and show-once flags in secure storage to decide when payment intercepts appear.
 * One-time payment counts are stored as decimal text: per contract account for signed-in users
 * (Constants.AuthPaymentCount plus the account) and under a single key for guests. Each Record
 * method reads the count, adds one and writes it back. For the feedback and paperless intercepts
 * only the key's presence matters: Get returns true while the key is absent, and Remove writes the
 * key so later checks return false.
 */
using TelneTra.Models;
using System;
using System.Threading.Tasks;

namespace TelneTra.Helpers
{
    public static class InterceptHelper
    {
        /// <summary>
        /// async void, so the caller cannot await it and continues before the new count is written.
        /// A stored "2" becomes "3".
        /// </summary>
        public static async void RecordAuthenticatedOneTimePayment(string contractAccount)
        {
            var paymentCount = await GetAuthOneTimePaymentCount(contractAccount);
            paymentCount++;
            var key = Constants.AuthPaymentCount + contractAccount;
            await SecureStorageHelper.SetKey(key, paymentCount.ToString());
        }

        public static async void RecordGuestOneTimePayment()
        {
            var paymentCount = await GetGuestOneTimePaymentCount();
            paymentCount++;
            var key = StorageKey.GuestOneTimePayment;
            await SecureStorageHelper.SetKey(key, paymentCount.ToString());
        }

        public static async Task<int> GetAuthOneTimePaymentCount(string contractAccount)
        {
            var paymentCount = 0;
            var key = Constants.AuthPaymentCount + contractAccount;
            if (await SecureStorageHelper.HasKey(key))
            {
                // If the stored text does not parse, TryParse sets paymentCount to 0 and the count
                // restarts from zero.
                int.TryParse(await SecureStorageHelper.GetKey(key), out paymentCount);
            }
            return paymentCount;
        }

        public static async Task<int> GetGuestOneTimePaymentCount()
        {
            var paymentCount = 0;
            var key = StorageKey.GuestOneTimePayment;
            if (await SecureStorageHelper.HasKey(key))
            {
                int.TryParse(await SecureStorageHelper.GetKey(key), out paymentCount);
            }
            return paymentCount;
        }

        public static async Task<bool> GetPaymentFeedbackInterceptVisibility()
        {
            var key = StorageKey.PaymentFeedbackInterceptVisibility;
            var interceptValue = await SecureStorageHelper.HasKey(key);
            //If it does not contain the Key, we want to show the feedback
            var show = !interceptValue;
            return show;
        }

        public static async void RemovePaymentFeedbackInterceptVisibility()
        {
            var key = StorageKey.PaymentFeedbackInterceptVisibility;
            // The "false" value itself is never read; writing any value hides the intercept from
            // then on.
            await SecureStorageHelper.SetKey(key, "false");
        }

        public static async Task<bool> GetAuthPaymentPaperlessInterceptVisibility(string contractAccount)
        {
            var key = Constants.PaymentIntercept + contractAccount;
            var interceptValue = await SecureStorageHelper.HasKey(key);
            //If it does not contain the Key, we want to show the paperless intercept
            var show = !interceptValue;
            return show;
        }

        public static async void RemoveAuthPaymentPaperlessInterceptVisibility(string contractAccount)
        {
            var key = Constants.PaymentIntercept + contractAccount;
            await SecureStorageHelper.SetKey(key, "false");
        }
    }
}
