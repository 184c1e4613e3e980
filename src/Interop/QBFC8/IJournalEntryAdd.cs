/*
 * Declares the QBFC request that adds one journal entry. addJournalEntry sets its date from the
 * first export line, appends one line per export, and then sets the reference number.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("134CCF29-8E0C-4238-9059-93D3DAAA43E4"), TypeIdentifier]
    public interface IJournalEntryAdd : IQBBase
    {
        [DispId(6)]
        IQBDateType TxnDate { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Filled last, from the financial export service's GetReferenceNumber for the
        /// organisation.
        /// </summary>
        [DispId(7)]
        IQBStringType RefNumber { [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(10)]
        IORJournalLineList ORJournalLineList { [DispId(10), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
