/*
 * Wraps the WPF Application.Current.Properties dictionary as a process-wide key/value store: Set
 * adds or overwrites, Get returns null for a missing key, and Remove reports whether the key was
 * there.
 */
using System.Windows;

namespace EVVETIA.Objects.Helpers
{
    public static class ApplicationStorage
    {
        public static object Get(string key)
        {
            if (Application.Current.Properties.Contains(key))
            {
                return Application.Current.Properties[key];
            }

            return null;
        }

        /// <summary>
        /// Add alone would throw on a duplicate key, so the Contains check sends existing keys to
        /// the indexer instead.
        /// </summary>
        public static void Set(string key, object value)
        {
            if (!Application.Current.Properties.Contains(key))
            {
                Application.Current.Properties.Add(key, value);
            }
            else
            {
                Application.Current.Properties[key] = value;
            }
        }

        public static bool Remove(string key)
        {
            if (Application.Current.Properties.Contains(key))
            {
                Application.Current.Properties.Remove(key);

                return true;
            }

            return false;
        }
    }
}
