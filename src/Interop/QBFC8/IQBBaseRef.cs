/*
 * Declares a reference to a QuickBooks list item by name. addJournalEntry sets FullName to the
 * mapped account, class or vendor name.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("DF4C9F62-8596-4745-8F33-EB05AB1F8A43"), TypeIdentifier]
    public interface IQBBaseRef : IQBBase
    {
        [DispId(5)]
        IQBStringType FullName { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
