/*
 * Declares a QBFC amount value. SetValue takes a double, so addJournalEntry casts the export's
 * amount before passing it.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("4093DC79-DF48-4DE0-A01A-81B5E0D36288"), TypeIdentifier]
    public interface IQBAmountType : IQBBase
    {
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void SetValue([In] double val);
    }
}
