using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace Zenlelix.Brabenix.FennoRix
{
	/// <summary>
	/// The self-signed certificate of the HTTPS listener: kept in the machine's personal store
	/// with its RSA key, and bound to the HTTPS port with netsh.
	/// </summary>
	internal static class CreateCert
	{
		public static bool CheckForCerts(string prefix)
		{
			X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
			try
			{
				store.Open(OpenFlags.ReadOnly);
				bool found = store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, "CN=" + prefix, false).Count > 0;
				Logger.Info(string.Format(CultureInfo.InvariantCulture, @"Existing certificate for '{0}' - {1}", prefix, found));
				return found;
			}
			finally
			{
				store.Close();
			}
		}

		public static bool Create(string prefix, int port, Guid password, string[] subjectAlternativeNames)
		{
			X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
			bool result = false;
			try
			{
				SecureRandom random = new SecureRandom();
				RsaKeyPairGenerator keyGenerator = new RsaKeyPairGenerator();
				keyGenerator.Init(new KeyGenerationParameters(random, 2048));
				// Mono pads the private exponent to the modulus' length, and the CRT values to half
				// of it, when it hands a stored key to its TLS library, which refuses a value that
				// then begins with a needless zero byte; such a key is generated again.
				AsymmetricCipherKeyPair keyPair;
				RsaPrivateCrtKeyParameters privateKey;
				do
				{
					keyPair = keyGenerator.GenerateKeyPair();
					privateKey = (RsaPrivateCrtKeyParameters)keyPair.Private;
				}
				while (privateKey.Exponent.BitLength < privateKey.Modulus.BitLength - 8
					|| Array.Exists(new[] { privateKey.DP, privateKey.DQ, privateKey.QInv }, value => value.BitLength < privateKey.Modulus.BitLength / 2 - 8));

				X509Name name = new X509Name("CN=" + prefix);
				X509V3CertificateGenerator generator = new X509V3CertificateGenerator();
				generator.SetSerialNumber(new BigInteger(64, random));
				generator.SetIssuerDN(name);
				generator.SetSubjectDN(name);
				generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
				generator.SetNotAfter(DateTime.UtcNow.AddYears(10));
				generator.SetPublicKey(keyPair.Public);
				generator.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(Array.ConvertAll(
					Array.FindAll(subjectAlternativeNames, alternativeName => alternativeName.Length > 0),
					alternativeName => new GeneralName(IPAddress.TryParse(alternativeName, out _) ? GeneralName.IPAddress : GeneralName.DnsName, alternativeName))));
				generator.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(KeyPurposeID.id_kp_serverAuth));
				Org.BouncyCastle.X509.X509Certificate generated = generator.Generate(new Asn1SignatureFactory("SHA256WithRSA", keyPair.Private, random));
				X509Certificate2 certificate = new X509Certificate2(generated.GetEncoded());

				// The store keeps only the certificate; its key is kept where Mono's store looks
				// for it when reading the certificate back: the machine key container named by
				// the hash (here SHA-256) of the certificate's signed part in upper-case hex.
				string keyContainerName;
				using (SHA256 hash = SHA256.Create())
				{
					keyContainerName = BitConverter.ToString(hash.ComputeHash(generated.GetTbsCertificate())).Replace("-", "");
				}
				CspParameters keyContainer = new CspParameters { KeyContainerName = keyContainerName, Flags = CspProviderFlags.UseMachineKeyStore };
				using (RSACryptoServiceProvider key = new RSACryptoServiceProvider(keyContainer))
				{
					key.ImportParameters(DotNetUtilities.ToRSAParameters(privateKey));
					key.PersistKeyInCsp = true;
				}
				store.Open(OpenFlags.ReadWrite);
				store.Add(certificate);
				Logger.Info(string.Format(CultureInfo.InvariantCulture, @"Created certificate for '{0}' ({1}), thumbprint {2}", prefix, string.Join(";", subjectAlternativeNames), certificate.Thumbprint));

				ProcessStartInfo networkInfo = new ProcessStartInfo("netsh", string.Format(CultureInfo.InvariantCulture,
					@"http add sslcert ipport=0.0.0.0:{0} certhash={1} appid={2}", port, certificate.Thumbprint, password.ToString("B")));
				networkInfo.RedirectStandardOutput = true;
				networkInfo.UseShellExecute = false;
				networkInfo.CreateNoWindow = true;
				Process process = Process.Start(networkInfo);
				string outputRaw = process.StandardOutput.ReadToEnd();
				process.WaitForExit();

				result = new Regex(@"SSL\s+Certificate\s+successfully\s+added").IsMatch(outputRaw);
				Logger.Info(string.Format(CultureInfo.InvariantCulture, @"Binding certificate to port {0} Success: {1}", port, result));
				if (!result)
				{
					Logger.Error("netsh could not bind the certificate: " + outputRaw);
				}
			}
			catch (Exception e)
			{
				Logger.Error("Error creating the certificate for " + prefix, e);
			}
			finally
			{
				store.Close();
			}
			return result;
		}
	}
}
