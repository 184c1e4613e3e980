/*
 * Declares the QBFC base type. doRequest answers response details as this type, and callers cast
 * them.
 */
namespace Interop.QBFC8
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;

    [ComImport, Guid("FE85CE2B-5BC0-4F23-A337-9688D11C055E"), TypeIdentifier]
    public interface IQBBase
    {
    }
}
