/*
 * Declares one response in a request set. doRequest treats any StatusCode other than 0 as a
 * failure and throws with StatusMessage; on a status of 0 it answers Detail, which callers cast to
 * the list they asked for.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("E8A59DAF-172B-445E-9051-3125DD1D3C6B"), TypeIdentifier]
    public interface IResponse
    {
        [DispId(3)]
        int StatusCode { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(5)]
        string StatusMessage { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(8)]
        IQBBase Detail { [DispId(8), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
