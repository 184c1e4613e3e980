/*
 * Declares one vendor in a vendor query's result. GetQuickBooksVendors reads its Name, passes it
 * through removeSemiColon and ends it with ";".
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("0C4E1248-45DE-4745-8F56-157CD6A33D75"), TypeIdentifier]
    public interface IVendorRet : IQBBase
    {
        [DispId(8)]
        IQBStringType Name { [DispId(8), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
