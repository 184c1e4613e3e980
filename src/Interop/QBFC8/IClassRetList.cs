/*
 * COM view of a list of returned class records: Count tells how many there are, and GetAt fetches
 * one IClassRet by integer index.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("93021020-3363-4A4E-A137-A59D5CACF5C4"), TypeIdentifier]
    public interface IClassRetList : IQBBase
    {
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IClassRet GetAt(int index);
        [DispId(5)]
        int Count { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
