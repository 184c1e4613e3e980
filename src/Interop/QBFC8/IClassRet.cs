/*
 * COM view of one returned class record that exposes only FullName as an IQBStringType; instances
 * come from IClassRetList.GetAt.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("93020450-3363-4A4E-A137-A59D5CACF5C4"), TypeIdentifier]
    public interface IClassRet : IQBBase
    {
        [DispId(9)]
        IQBStringType FullName { [DispId(9), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
