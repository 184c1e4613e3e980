/*
 * Checks one whole certificate round trip. The test takes a free loopback port and a fresh subject
 * prefix, has CreateCert create the certificate, and finds it in the machine's personal store. It
 * then starts a PortListener over HTTPS on that port and confirms the certificate served there is
 * the stored one. The finally block removes the key container, the store entry and the two binding
 * files written under Mono's httplistener folder, in that order, even when an assertion fails.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Xunit;
using Zenlelix.Brabenix.FennoRix;

namespace FennoRix.Tests
{
	public class CertificateTests
	{
		[Fact]
		public void CertificateIsMadeOnceStoredWithItsKeyAndServedOnTheHttpsPort()
		{
			// netsh is the stand-in in stubs/bin, which tests/run puts on the PATH.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			// Binding to port 0 lets the system choose a free port. Stopping the probe frees that
			// port for the PortListener below.
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			// A new GUID each run means no certificate with this subject exists yet, so
			// CheckForCerts must start out false. It also means "CN=" + prefix finds only this
			// test's certificate.
			string prefix = "fennorix-test-" + Guid.NewGuid().ToString("N");

			Assert.False(CreateCert.CheckForCerts(prefix));
			Assert.True(CreateCert.Create(prefix, port, Guid.NewGuid(), new[] { "localhost", "127.0.0.1" }));
			Assert.True(CreateCert.CheckForCerts(prefix));

			X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
			store.Open(OpenFlags.ReadWrite);
			// Indexing with [0] throws if Create stored nothing under this subject.
			X509Certificate2 stored = store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, "CN=" + prefix, false)[0];
			PortListener listener = new PortListener("https://localhost", port.ToString(), true);
			try
			{
				Assert.True(stored.HasPrivateKey);
				listener.Start();
				X509Certificate served = null;
				// The callback records the certificate the server presented and accepts it
				// whatever the chain errors.
				ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
				{
					served = new X509Certificate(certificate.GetRawCertData());
					return true;
				};
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://localhost:" + port + "/Master/Version");
				// The portal answers only requests from allowed sites, and a localhost referer is
				// one of them.
				request.Referer = "http://localhost/";
				using (WebResponse response = request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				{
					Assert.Matches(@"^\d+\.\d+\.\d+$", reader.ReadToEnd());
				}
				// Matching thumbprints show the HTTPS port serves the very certificate in the
				// store.
				Assert.Equal(stored.Thumbprint, new X509Certificate2(served).Thumbprint);
			}
			finally
			{
				listener.Stop();
				// The key's container is named by the SHA-256 hash of the certificate's signed part.
				string keyContainerName = BitConverter.ToString(SHA256.Create().ComputeHash(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(stored.RawData).GetTbsCertificate())).Replace("-", "");
				using (RSACryptoServiceProvider key = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = keyContainerName, Flags = CspProviderFlags.UseMachineKeyStore }))
				{
					// With PersistKeyInCsp off, disposing the provider deletes the key container
					// instead of keeping it.
					key.PersistKeyInCsp = false;
				}
				store.Remove(stored);
				store.Close();
				string bindings = Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME") ?? Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".config"), ".mono", "httplistener");
				File.Delete(Path.Combine(bindings, port + ".cer"));
				File.Delete(Path.Combine(bindings, port + ".pvk"));
			}
		}
	}
}
