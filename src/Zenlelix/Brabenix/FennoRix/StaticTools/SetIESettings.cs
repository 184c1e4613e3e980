/*
 * Reads and writes DWORD values under the current user's Internet Settings registry key. The Check
 * methods compare a stored value with the wanted one, and the setters create any missing key
 * before writing. ReadDword and WriteDword log registry failures and turn them into null or false,
 * so none of the four public methods throws from the registry.
 */
using System;
using Microsoft.Win32;

namespace Zenlelix.Brabenix.FennoRix
{
	/// <summary>
	/// Internet Explorer's security zone settings of the current user: "Access data sources
	/// across domains" (action 1406) for the Trusted sites zone, and the sites in that zone.
	/// </summary>
	internal static class SetIESettings
	{
		private const string InternetSettings = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
		/// <summary>
		/// Internet Explorer's URL action values use 0 to enable, 1 to prompt and 3 to disable.
		/// </summary>
		private const string TrustedZone = InternetSettings + @"\Zones\2";
		private const string CrossDomainAction = "1406";
		private const int Enabled = 0;
		private const int TrustedZoneNumber = 2;

		public static bool CheckEnableCrossDomain()
		{
			return ReadDword(TrustedZone, CrossDomainAction) == Enabled;
		}

		public static bool EnableCrossDomainForTrusted()
		{
			return WriteDword(TrustedZone, CrossDomainAction, Enabled);
		}

		public static bool CheckSiteInTrusted(string site)
		{
			// Internet Explorer puts a site in a zone through a value named after the scheme under
			// its ZoneMap domain key. Only https is read here, so http pages of the same site are
			// not covered.
			return ReadDword(SiteKey(site), "https") == TrustedZoneNumber;
		}

		public static bool AddSiteToTrusted(string site)
		{
			return WriteDword(SiteKey(site), "https", TrustedZoneNumber);
		}

		private static string SiteKey(string site)
		{
			// The site is appended as given, so a backslash in it makes nested keys.
			return InternetSettings + @"\ZoneMap\Domains\" + site;
		}

		private static int? ReadDword(string keyName, string valueName)
		{
			try
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
				{
					// GetValue gives an int only for a DWORD. A missing key, a missing value or a
					// value of another kind therefore gives null, which neither check counts as
					// set.
					return key == null ? null : key.GetValue(valueName) as int?;
				}
			}
			catch (Exception e)
			{
				Logger.Error("Failed to read Internet Explorer setting " + keyName + "\\" + valueName, e);
				return null;
			}
		}

		private static bool WriteDword(string keyName, string valueName, int value)
		{
			try
			{
				// CreateSubKey opens an existing key or creates it along with any missing parents.
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName))
				{
					key.SetValue(valueName, value, RegistryValueKind.DWord);
				}
				Logger.Info("Set Internet Explorer setting " + keyName + "\\" + valueName + " to " + value);
				return true;
			}
			catch (Exception e)
			{
				Logger.Error("Failed to set Internet Explorer setting " + keyName + "\\" + valueName, e);
				return false;
			}
		}
	}
}
