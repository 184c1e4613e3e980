// Stand-in for Windows' netsh (network shell) under Mono. `http add sslcert ipport=ADDRESS:PORT
// certhash=HASH appid={GUID}` takes the certificate with that hash and its private key from the
// machine's personal store and writes them where Mono's HttpListener takes the certificate of an
// HTTPS port: PORT.cer (DER) and PORT.pvk in $XDG_CONFIG_HOME (or ~/.config)/.mono/httplistener.
// Mono keeps no URL reservations, so `http show urlacl` lists none.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Mono.Security.Authenticode;

static class Program
{
	static int Main(string[] args)
	{
		string command = string.Join(" ", args.TakeWhile(arg => !arg.Contains("=")));
		if (command == "http add sslcert")
		{
			return AddSslCert(args.Where(arg => arg.Contains("=")).ToDictionary(
				arg => arg.Substring(0, arg.IndexOf('=')).ToLowerInvariant(), arg => arg.Substring(arg.IndexOf('=') + 1)));
		}
		if (command == "http show urlacl")
		{
			Console.WriteLine();
			Console.WriteLine("URL Reservations: ");
			Console.WriteLine("----------------- ");
			Console.WriteLine();
			return 0;
		}
		Console.WriteLine("The following command was not found: " + string.Join(" ", args) + ".");
		return 1;
	}

	static int AddSslCert(System.Collections.Generic.Dictionary<string, string> parameters)
	{
		string ipport, certhash;
		if (!parameters.TryGetValue("ipport", out ipport) || !parameters.TryGetValue("certhash", out certhash) || !parameters.ContainsKey("appid"))
		{
			Console.WriteLine("The parameter is incorrect.");
			return 1;
		}
		string port = ipport.Substring(ipport.LastIndexOf(':') + 1);

		X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
		store.Open(OpenFlags.ReadOnly);
		X509Certificate2 certificate = store.Certificates.Find(X509FindType.FindByThumbprint, certhash, false)
			.Cast<X509Certificate2>().FirstOrDefault(found => found.HasPrivateKey);
		store.Close();
		if (certificate == null)
		{
			Console.WriteLine();
			Console.WriteLine("SSL Certificate add failed, Error: 1312 ");
			Console.WriteLine("A specified logon session does not exist. It may already have been terminated.");
			return 1;
		}

		string configFolder = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
		if (string.IsNullOrEmpty(configFolder))
		{
			configFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".config");
		}
		string folder = Path.Combine(configFolder, ".mono", "httplistener");
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, port + ".cer"), certificate.RawData);
		new PrivateKey { RSA = (RSA)certificate.PrivateKey }.Save(Path.Combine(folder, port + ".pvk"));

		Console.WriteLine();
		Console.WriteLine("SSL Certificate successfully added");
		Console.WriteLine();
		return 0;
	}
}
