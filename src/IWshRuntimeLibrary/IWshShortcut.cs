/*
 * COM view of a Windows Script Host shortcut object. A caller sets Description and TargetPath,
 * then calls Save to write them out. Each member is bound by its dispatch ID, so those IDs must
 * stay exactly as declared for calls to reach the right member.
 */
namespace IWshRuntimeLibrary
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [ComImport, DefaultMember("FullName"), Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), TypeIdentifier]
    public interface IWshShortcut
    {
        /// <summary>
        /// Dispatch ID 0 is the COM default member, matching the DefaultMember attribute on the
        /// interface. FullName has no setter here, so it can only be read.
        /// </summary>
        [DispId(0)]
        string FullName
        {
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(0x3e9)]
        string Description
        {
            [DispId(0x3e9), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(0x3e9), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(0x3ed)]
        string TargetPath
        {
            [DispId(0x3ed), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(0x3ed), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Persists the values set through the setters above to the shortcut file named by
        /// FullName.
        /// </summary>
        [DispId(0x7d1), MethodImpl(MethodImplOptions.InternalCall)]
        void Save();
    }
}
