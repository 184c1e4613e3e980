/*
 * Declares a QBFC date value. addJournalEntry sets the journal entry's date from the first export
 * line's ExportDate.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("C66F8E31-C736-4DF2-B164-8D752261B6D6"), TypeIdentifier]
    public interface IQBDateType : IQBBase
    {
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void SetValue([In] DateTime val);
    }
}
