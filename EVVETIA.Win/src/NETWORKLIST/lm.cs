/*
 * COM declarations for the Windows Network List Manager: one interface asks whether the machine is
 * connected to the internet, and an events interface receives the new connectivity state through
 * ConnectivityChanged.
 */
namespace NETWORKLIST
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("DCB00000-570F-4A9B-8D69-199FDBA5723B"), TypeIdentifier]
    public interface INetworkListManager
    {
        /// <summary>
        /// Dispatch id 5 and the VARIANT_BOOL marshalling must match the COM interface for the call
        /// to reach this property.
        /// </summary>
        [DispId(5)]
        bool IsConnectedToInternet { [return: MarshalAs(UnmanagedType.VariantBool)] [DispId(5)] get; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier, Guid("DCB00001-570F-4A9B-8D69-199FDBA5723B")]
    public interface INetworkListManagerEvents
    {
        void ConnectivityChanged([In] NLM_CONNECTIVITY newConnectivity);
    }
}
