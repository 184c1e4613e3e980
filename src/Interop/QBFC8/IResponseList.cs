/*
 * Declares the responses of a request set, read by index. doRequest reads only GetAt(0), because
 * each set it sends holds one request.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("7EBBB185-8F8B-45C5-83E6-2C528561B7C4"), TypeIdentifier]
    public interface IResponseList
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IResponse GetAt(int index);
        [DispId(2)]
        int Count { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
