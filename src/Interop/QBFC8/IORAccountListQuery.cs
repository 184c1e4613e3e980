/*
 * Declares the choice of filters for an account query. GetQuickBooksAccounts reaches the filter
 * through it to limit the query to one account type.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("5C76E540-9E12-44E8-B7FE-931C9C7CEA14"), TypeIdentifier]
    public interface IORAccountListQuery : IQBBase
    {
        [DispId(6)]
        IAccountListFilter AccountListFilter { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
