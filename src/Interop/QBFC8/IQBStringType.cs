/*
 * Declares a QBFC string value. SetValue fills request fields such as memos and reference names,
 * and GetValue reads names from query results, which the list methods join with ";".
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("5489E664-49DF-4C08-A215-584E4D2291CD"), TypeIdentifier]
    public interface IQBStringType : IQBBase
    {
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void SetValue([In, MarshalAs(UnmanagedType.BStr)] string val);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetValue();
    }
}
