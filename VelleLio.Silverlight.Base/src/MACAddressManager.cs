using System;
using System.Windows;
using System.Runtime.InteropServices.Automation;

namespace VelleLio.Silverlight.Base
{
    //*************************************************************
    // MACAddressManager
    //
    // Class for reading a physical network address.
    //*************************************************************
    public class MACAddressManager
    {
        /// <summary>
        /// Stays null when elevated rights or COM automation are missing, because the query is then
        /// never started.
        /// </summary>
        public string MACAddress { get; private set; }

        /// <summary>
        /// Kept in fields so both objects stay referenced until the asynchronous query delivers its
        /// results.
        /// </summary>
        dynamic sWbemServices;
        dynamic sWbemSink;

        public event EventHandler OnGetMACAddressCompleted;

        void EndGetMACAddress(Object sender, EventArgs e)
        {
            // The sender is the WMI object for one enabled adapter.
            dynamic wbemObject = sender;
            MACAddress = wbemObject.MACAddress;

            if (this.OnGetMACAddressCompleted != null)
                OnGetMACAddressCompleted(this, EventArgs.Empty);

        }

        public void BeginGetMACAddress()
        {
            // If we don't have elevated permissions, just return.
            if (!Application.Current.HasElevatedPermissions)
                return;

            // If Automation isn't available, just return.
            if (!AutomationFactory.IsAvailable)
                return ;

            // Get the WMI object.
            dynamic sWbemLocator = AutomationFactory.CreateObject("WbemScripting.SWBemLocator");

            this.sWbemServices = sWbemLocator.ConnectServer(".");
            // Level 3 is the WMI impersonate level, so the query runs under the caller's identity.
            this.sWbemServices.Security_.ImpersonationLevel = 3;        // impersonate
            

            // Create a sink for retrieving the results from the async method.
            this.sWbemSink = AutomationFactory.CreateObject("WbemScripting.SWbemSink");
            
            // Set the callback method.
            this.sWbemSink.OnObjectReady += new EventHandler(EndGetMACAddress);
                

            // Query WMI for the enabled network adapters.
            string query = @"SELECT * FROM Win32_NetworkAdapterConfiguration where IPEnabled=true";

            // Returns at once; the sink raises OnObjectReady once for each matching adapter, so
            // the address and completed event may be set several times.
            this.sWbemServices.ExecQueryAsync(this.sWbemSink, query);
        }
    }
}
