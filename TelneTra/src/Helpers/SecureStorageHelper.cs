/*
 * Wraps the Xamarin.Essentials secure store with get, set, has and delete calls, keyed either by a
 * StorageKey or by a raw string. Enum keys are stored under their member name, so StorageKey.Scope
 * and the string "Scope" reach the same entry. Read and write failures are swallowed: a failed
 * read yields an empty string and a failed write is lost without notice, while deletes are not
 * wrapped and can throw.
 */
using TelneTra.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TelneTra.Helpers
{
    public class SecureStorageHelper
    {
        public static async Task<bool> HasKey(StorageKey key)
        {
            var value = await GetKey(key);

            // GetAsync gives null for a missing key, and GetKey gives an empty string when the
            // read fails; both count as absent, and so does a stored empty string.
            if (value != null && !string.IsNullOrEmpty(value))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static async Task<string> GetKey(StorageKey key)
        {
            var value = string.Empty;

            try
            {
                // If this throws, value keeps string.Empty, so a caller cannot tell a storage
                // failure from an empty stored value.
                value = await SecureStorage.GetAsync(key.ToString());
            }
            catch (Exception ex)
            {
                // Possible that device doesn't support secure storage on device.
            }

            return value;
        }

        public static async Task SetKey(StorageKey key, string value)
        {
            try
            {
                await SecureStorage.SetAsync(key.ToString(), value);
            }
            catch (Exception ex)
            {
                // Possible that device doesn't support secure storage on device.
            }
        }

        public static void DeleteKey(StorageKey key)
        {
            SecureStorage.Remove(key.ToString());
        }

        public static async Task<bool> HasKey(string key)
        {
            var value = await GetKey(key);

            if (value != null && !string.IsNullOrEmpty(value))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static async Task<string> GetKey(string key)
        {
            var value = string.Empty;

            try
            {
                value = await SecureStorage.GetAsync(key);
            }
            catch (Exception ex)
            {
                // Possible that device doesn't support secure storage on device.
            }

            return value;
        }

        public static async Task SetKey(string key, string value)
        {
            try
            {
                await SecureStorage.SetAsync(key, value);
            }
            catch (Exception ex)
            {
                // Possible that device doesn't support secure storage on device.
            }
        }

        public static void DeleteKey(string key)
        {
            SecureStorage.Remove(key);
        }

        public static void DeleteAllKeys()
        {
            // Only entries named after StorageKey members are removed; values set through the
            // string overloads under other names stay.
            foreach (StorageKey item in Enum.GetValues(typeof(StorageKey)))
            {
                DeleteKey(item);
            }
        }
    }
}
