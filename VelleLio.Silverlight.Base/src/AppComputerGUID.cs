/*
 * Returns a per-application identifier kept in isolated storage settings, generating and storing a
 * new GUID string whenever none is found under the fixed key.
 */
using System;
using System.Linq;
using System.IO.IsolatedStorage;

namespace VelleLio.Silverlight.Base {
    public static class AppComputerGUID {
        /// <summary>
        /// Gets a unique id for this computer
        /// </summary>
        public static string getAppComputerID() {
            string key = "computerid";
            string strComputerID = "";
            if (IsolatedStorageSettings.ApplicationSettings.Contains(key)) {
                // A stored null becomes an empty string here, so ToString never runs on null.
                strComputerID = (IsolatedStorageSettings.ApplicationSettings[key] != null ? IsolatedStorageSettings.ApplicationSettings[key] : "").ToString();
            }

            // Covers a missing key, a null value and an empty string alike.
            if (string.IsNullOrEmpty(strComputerID)) {
                strComputerID = System.Guid.NewGuid().ToString();
                IsolatedStorageSettings.ApplicationSettings[key] = strComputerID;
            }

            return strComputerID;
        }
    }
}
