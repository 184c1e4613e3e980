/*
 * Declares the list that a vendor query answers as its response detail. GetQuickBooksVendors walks
 * it from index 0 to Count - 1, so an empty list gives an empty string.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("B63FE35E-43E8-4F07-9DD4-6F54A2124DCA"), TypeIdentifier]
    public interface IVendorRetList : IQBBase
    {
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IVendorRet GetAt(int index);
        [DispId(5)]
        int Count { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
