using System;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using NETWORKLIST;

namespace EVVETIA.Win.ViewModels.Common
{
    /// <summary>
    /// Asks Windows' Network List Manager (the NETWORKLIST COM interface) whether this machine is
    /// connected to the internet; the screens check it before calling the web API.
    /// </summary>
    public static class AppNetworkListUser
    {
        /// <summary>
        /// CLSID of the NetworkListManager coclass that implements INetworkListManager.
        /// </summary>
        private static readonly Guid NetworkListManagerClsid = new Guid("DCB00C01-570F-4A9B-8D69-199FDBA5723B");

        /// <summary>
        /// True when the Network List Manager reports an internet connection. Where it cannot be
        /// asked (no such COM class, as off Windows, or the call fails), any network interface
        /// that is up counts as connected.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            try
            {
                bool? connected = AskNetworkListManager();
                if (connected.HasValue)
                {
                    return connected.Value;
                }
            }
            catch (Exception)
            {
                // The manager could not be asked; the interfaces' state answers instead.
            }
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// The manager's IsConnectedToInternet, or null when there is no Network List Manager.
        /// Kept apart so that a failure to load the COM types is caught by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool? AskNetworkListManager()
        {
            // Off Windows there is no COM to make the manager with (Mono answers the CLSID with a
            // type whose creation aborts the runtime), so it is not asked there.
            Type managerType = Environment.OSVersion.Platform == PlatformID.Win32NT ? Type.GetTypeFromCLSID(NetworkListManagerClsid, false) : null;
            if (managerType == null)
            {
                return null;
            }
            object manager = Activator.CreateInstance(managerType);
            try
            {
                if (!(manager is INetworkListManager))
                {
                    return null;
                }
                // The shipped interface declares only this property (DispId 5), without the vtable
                // slots before it, so it is read through IDispatch by name, which does not depend
                // on the vtable layout.
                return (bool)manager.GetType().InvokeMember(nameof(INetworkListManager.IsConnectedToInternet),
                    BindingFlags.GetProperty, null, manager, null);
            }
            finally
            {
                if (Marshal.IsComObject(manager))
                {
                    Marshal.ReleaseComObject(manager);
                }
            }
        }
    }
}
