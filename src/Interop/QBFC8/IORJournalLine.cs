/*
 * Declares one journal line that is either a debit or a credit. addJournalEntry fills one of the
 * two sides, chosen by the sign of the export's amount, so a zero amount becomes a debit.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("5580A003-5A24-4A28-855C-1F7C0F54ACBF"), TypeIdentifier]
    public interface IORJournalLine : IQBBase
    {
        [DispId(5)]
        IJournalDebitLine JournalDebitLine { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(6)]
        IJournalCreditLine JournalCreditLine { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
