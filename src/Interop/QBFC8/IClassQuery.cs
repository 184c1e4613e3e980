/*
 * Declares the QBFC class query request, which GetQuickBooksClasses appends with no filter set.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("346AA278-94ED-4615-8C50-FD099720C59C"), TypeIdentifier]
    public interface IClassQuery : IQBBase
    {
    }
}
