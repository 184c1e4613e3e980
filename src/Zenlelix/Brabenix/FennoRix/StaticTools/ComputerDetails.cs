using System;
using Microsoft.Win32;

namespace Zenlelix.Brabenix.FennoRix
{
	internal static class ComputerDetails
	{
		/// <summary>
		/// The operating system's product name (e.g. "Windows XP Professional"), read from the
		/// registry, with the platform and version behind it.
		/// </summary>
		public static string GetOSVersion()
		{
			string productName = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", null) as string;
			return (productName ?? Environment.OSVersion.Platform.ToString()) + " " + Environment.OSVersion.Version
				+ (Environment.Is64BitOperatingSystem ? " 64-bit" : " 32-bit");
		}
	}
}
