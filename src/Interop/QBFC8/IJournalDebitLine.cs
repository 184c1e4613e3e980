/*
 * Declares the debit side of one QBFC journal line. addJournalEntry fills it, through each child
 * object's SetValue, with the mapped account, the amount, the memo, and an optional class and
 * vendor.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("BF70D00F-8E28-4C08-8DD4-AC0442E3D14C"), TypeIdentifier]
    public interface IJournalDebitLine : IQBBase
    {
        [DispId(6)]
        IQBBaseRef AccountRef { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// addJournalEntry passes the export's amount here unchanged, because only amounts of zero
        /// or more reach a debit line.
        /// </summary>
        [DispId(7)]
        IQBAmountType Amount { [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(8)]
        IQBStringType Memo { [DispId(8), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(9)]
        IQBBaseRef EntityRef { [DispId(9), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Left unset when the export line has no class code.
        /// </summary>
        [DispId(10)]
        IQBBaseRef ClassRef { [DispId(10), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
