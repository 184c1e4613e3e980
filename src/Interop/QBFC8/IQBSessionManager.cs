/*
 * Declares the QBFC session manager, which QuickBooksInterface drives in a fixed order:
 * OpenConnection2, then BeginSession, then any number of CreateMsgSetRequest and DoRequests pairs,
 * and finally EndSession before CloseConnection. When BeginSession throws, openSession closes the
 * connection without ending a session.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("89C7B2F9-7CF4-4856-9E02-3E2C012074F6"), TypeIdentifier]
    public interface IQBSessionManager
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OpenConnection2([In, MarshalAs(UnmanagedType.BStr)] string appID, [In, MarshalAs(UnmanagedType.BStr)] string appName, [In] ENConnectionType connType);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void BeginSession([In, MarshalAs(UnmanagedType.BStr)] string qbFile, [In] ENOpenMode openMode);
        /// <summary>
        /// QuickBooksInterface always asks for country "US" and qbXML version 8.0.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IMsgSetRequest CreateMsgSetRequest([In, MarshalAs(UnmanagedType.BStr)] string country, [In] short qbXMLMajorVersion, [In] short qbXMLMinorVersion);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IMsgSetResponse DoRequests([In, MarshalAs(UnmanagedType.Interface)] IMsgSetRequest request);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void EndSession();
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void CloseConnection();
    }
}
