using System;

namespace Zenlelix.Brabenix.FennoRix
{
	// SKELETON: to be written (certificate issue part of the build issue).
	internal static class CreateCert
	{
		public static bool CheckForCerts(string prefix) { return true; }
		public static bool Create(string prefix, int port, Guid password, string[] subjectAlternativeNames) { throw new NotImplementedException(); }
	}
}
