/*
 * Declares a journal entry's list of lines. addJournalEntry calls Append once for each export
 * line, and Append answers the new line for filling.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("344347CA-EB5F-4123-9FA9-3A58DA3712D1"), TypeIdentifier]
    public interface IORJournalLineList : IQBBase
    {
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IORJournalLine Append();
    }
}
