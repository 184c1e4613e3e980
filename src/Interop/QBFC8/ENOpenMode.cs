/*
 * File open modes for the QBFC library, numbered 0 to 2 in declared order, which must not change.
 */
namespace Interop.QBFC8
{
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    
    [TypeIdentifier("522c4045-1473-453f-aafb-69396450bb13", "Interop.QBFC8.ENOpenMode")]
    public enum ENOpenMode
    {
        omSingleUser,
        omMultiUser,
        omDontCare
    }
}
