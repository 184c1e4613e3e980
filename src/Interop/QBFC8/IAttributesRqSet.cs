/*
 * COM view of request-set attributes whose OnError property reads and writes one ENRqOnError
 * value; unlike the others here, it does not derive from IQBBase.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("E3DD673A-2047-45AF-B69B-595B6A15D30C"), TypeIdentifier]
    public interface IAttributesRqSet
    {
        [DispId(2)]
        ENRqOnError OnError { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
    }
}
