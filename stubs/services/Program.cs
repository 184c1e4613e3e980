// Stand-in for the company's web services, which can't be had here: one program that answers
// the printing service, the file upload service and the financial export service over SOAP on a
// loopback port, from files kept in a data folder.
// Usage: mono Services.exe PORT DATA_FOLDER
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Services
{
	public static class Program
	{
		public static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		public static readonly XNamespace Tempuri = "http://tempuri.org/";

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 18090;
			string dataFolder = Path.GetFullPath(args.Length > 1 ? args[1] : "services-data");
			Directory.CreateDirectory(dataFolder);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("Services listening on http://127.0.0.1:" + port + "/ with data in " + dataFolder);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Serve(context, dataFolder);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					Reply(context, 500, Envelope(new XElement(Soap + "Fault",
						new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message))));
				}
			}
		}

		private static void Serve(HttpListenerContext context, string dataFolder)
		{
			string service = context.Request.Url.AbsolutePath.Trim('/').ToLowerInvariant();
			XElement operation;
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			{
				// The operation is taken from the body's first element and the SOAPAction header
				// is ignored, whereas ASP.NET web services route on SOAPAction by default.
				operation = XDocument.Parse(reader.ReadToEnd()).Root.Element(Soap + "Body").Elements().First();
			}
			XElement result;
			switch (service)
			{
				case "printingservice.asmx":
					result = PrintingService.Answer(operation, Path.Combine(dataFolder, "printing"));
					break;
				case "fileupload.asmx":
					result = FileUploadService.Answer(operation, Path.Combine(dataFolder, "uploads"));
					break;
				case "financialexportservice.asmx":
					result = FinancialExportService.Answer(operation, Path.Combine(dataFolder, "financial"));
					break;
				default:
					throw new InvalidOperationException("No service at " + context.Request.Url.AbsolutePath);
			}
			Reply(context, 200, Envelope(result));
		}

		private static XDocument Envelope(XElement body)
		{
			return new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName),
				new XElement(Soap + "Body", body)));
		}

		private static void Reply(HttpListenerContext context, int status, XDocument envelope)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(envelope.Declaration + envelope.ToString(SaveOptions.DisableFormatting));
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.Close(bytes, false);
		}
	}
}
