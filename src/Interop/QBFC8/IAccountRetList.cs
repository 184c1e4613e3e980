/*
 * COM view of a list of returned accounts: Count tells how many there are, and GetAt fetches one
 * IAccountRet by integer index.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("93021017-3363-4A4E-A137-A59D5CACF5C4"), TypeIdentifier]
    public interface IAccountRetList : IQBBase
    {
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAccountRet GetAt(int index);
        [DispId(5)]
        int Count { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
