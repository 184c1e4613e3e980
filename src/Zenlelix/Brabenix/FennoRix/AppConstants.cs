/*
 * Holds read-only values computed once when the type initializes: the per-user local application
 * data folder and its logs subfolder, the entry assembly's name, the executing assembly's version,
 * and the running domain's friendly name.
 */
using System;
using System.Reflection;

namespace Zenlelix.Brabenix.FennoRix {
    internal sealed class AppConstants {
        public static readonly string LocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\FennoRix"; // C:\Users\<username>\AppData\Local\FennoRix
        public static readonly string AssemblyName = Assembly.GetEntryAssembly().GetName().Name;
        public static readonly string ExecutableName = AppDomain.CurrentDomain.FriendlyName;
        public static readonly string Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        public static readonly string LogPath = LocalAppData + @"\logs";
    }
}
