/*
 * Declares the QBFC vendor query request, which GetQuickBooksVendors appends with no filter set.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("FF343EC0-7F19-4D88-9A07-1940294D9C72"), TypeIdentifier]
    public interface IVendorQuery : IQBBase
    {
    }
}
