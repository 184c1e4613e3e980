/*
 * COM view of a list that takes ENAccountType values through Add;
 * IAccountListFilter.AccountTypeList hands out instances of it.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("93020110-3363-4A4E-A137-A59D5CACF5C4"), TypeIdentifier]
    public interface IENAccountTypeList : IQBBase
    {
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void Add(ENAccountType addValue);
    }
}
