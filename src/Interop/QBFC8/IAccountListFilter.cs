/*
 * COM view of an account list filter whose AccountTypeList getter returns the IENAccountTypeList
 * that takes ENAccountType values through Add.
 */
namespace Interop.QBFC8
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    
    [ComImport, Guid("93020107-3363-4A4E-A137-A59D5CACF5C4"), TypeIdentifier]
    public interface IAccountListFilter : IQBBase
    {
        [DispId(9)]
        IENAccountTypeList AccountTypeList { [DispId(9), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
