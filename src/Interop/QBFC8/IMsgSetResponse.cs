/*
 * Declares the answer to a request set. Its ResponseList holds the responses, which doRequest
 * reads by position.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("54B09CF1-489B-4CFD-A013-C61F8014DE87"), TypeIdentifier]
    public interface IMsgSetResponse
    {
        [DispId(3)]
        IResponseList ResponseList { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
