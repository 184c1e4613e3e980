/*
 * Declares a QBFC request set. Each Append method adds one request to the set and answers it so
 * the caller can fill it, and the whole set goes to QuickBooks in one DoRequests call.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("DE805DB2-5C00-4AD8-97FC-35CE81269496"), TypeIdentifier]
    public interface IMsgSetRequest
    {
        /// <summary>
        /// newRequest sets OnError here so that QuickBooks stops at the first failing request.
        /// </summary>
        [DispId(2)]
        IAttributesRqSet Attributes { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAccountQuery AppendAccountQueryRq();
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IClassQuery AppendClassQueryRq();
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IVendorQuery AppendVendorQueryRq();
        /// <summary>
        /// Every set that QuickBooksInterface builds holds a single appended request, which is why
        /// doRequest reads only response 0.
        /// </summary>
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IJournalEntryAdd AppendJournalEntryAddRq();
    }
}
