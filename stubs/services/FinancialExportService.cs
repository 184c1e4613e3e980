// Stand-in for the company's financial export service (FinancialExportService.asmx): answers its
// five operations from files kept per organisation in the data folder:
//   <data>/<organisation id>/exports.txt    one export line per row, tab-separated:
//       journal id, date (yyyy-MM-dd), account code, class code, vendor code, amount, description
//   <data>/<organisation id>/mapping.txt    the mapping data, handed out as it is
//   <data>/<organisation id>/refnumber.txt  the next journal reference number (1 when missing)
//   <data>/exported.txt                     ids of the journals marked as exported
//   <data>/errors.log                       the uploaded error logs
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Services
{
	public static class FinancialExportService
	{
		private static readonly XNamespace T = Program.Tempuri;
		private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
		private static readonly object Lock = new object();

		public static XElement Answer(XElement operation, string dataFolder)
		{
			lock (Lock)
			{
				Directory.CreateDirectory(dataFolder);
				string name = operation.Name.LocalName;
				string organization = (string)operation.Element(T + "OrganizationIdString");
				XElement response = new XElement(T + (name + "Response"));
				switch (name)
				{
					case "DownloadFinancialData":
						response.Add(new XElement(T + "DownloadFinancialDataResult", DownloadFinancialData(dataFolder, organization, operation.Element(T + "ReExportId"))));
						break;
					case "DownloadMappingData":
						string mapping = Path.Combine(OrganizationFolder(dataFolder, organization), "mapping.txt");
						response.Add(new XElement(T + "DownloadMappingDataResult", File.Exists(mapping) ? File.ReadAllText(mapping) : ""));
						break;
					case "GetReferenceNumber":
						string counter = Path.Combine(OrganizationFolder(dataFolder, organization), "refnumber.txt");
						int next = File.Exists(counter) ? int.Parse(File.ReadAllText(counter).Trim()) : 1;
						File.WriteAllText(counter, (next + 1).ToString());
						response.Add(new XElement(T + "GetReferenceNumberResult", next.ToString()));
						break;
					case "MarkExportAsSuccess":
						File.AppendAllText(Path.Combine(dataFolder, "exported.txt"), new Guid((string)operation.Element(T + "financialExportJournalId")) + "\n");
						break;
					case "UploadErrorLog":
						File.AppendAllText(Path.Combine(dataFolder, "errors.log"), (string)operation.Element(T + "errorLogString") + "\n");
						break;
					default:
						throw new InvalidOperationException("FinancialExportService has no operation " + name);
				}
				return response;
			}
		}

		private static string OrganizationFolder(string dataFolder, string organization)
		{
			return Path.Combine(dataFolder, new Guid(organization).ToString());
		}

		/// <summary>
		/// The export lines of the journals not yet marked as exported; with a re-export id, only
		/// that journal's lines, marked or not.
		/// </summary>
		private static XElement[] DownloadFinancialData(string dataFolder, string organization, XElement reExport)
		{
			string exports = Path.Combine(OrganizationFolder(dataFolder, organization), "exports.txt");
			string marks = Path.Combine(dataFolder, "exported.txt");
			string[] exported = File.Exists(marks) ? File.ReadAllLines(marks) : new string[0];
			Guid? reExportId = reExport == null || (bool?)reExport.Attribute(Xsi + "nil") == true ? (Guid?)null : new Guid(reExport.Value);
			return (File.Exists(exports) ? File.ReadAllLines(exports) : new string[0])
				.Where(line => line.Trim().Length > 0 && !line.StartsWith("#"))
				.Select(line => line.Split('\t'))
				.Where(f => reExportId == null ? !exported.Contains(new Guid(f[0]).ToString()) : new Guid(f[0]) == reExportId)
				.Select(f => new XElement(T + "FinancialExport",
					new XElement(T + "FinancialExportJournalId", new Guid(f[0])),
					new XElement(T + "ExportDate", XmlConvert.ToString(DateTime.ParseExact(f[1], "yyyy-MM-dd", CultureInfo.InvariantCulture), XmlDateTimeSerializationMode.Unspecified)),
					new XElement(T + "AccountCode", f[2]),
					new XElement(T + "ClassCode", f[3]),
					new XElement(T + "VendorCode", f[4]),
					new XElement(T + "Amount", decimal.Parse(f[5], CultureInfo.InvariantCulture)),
					new XElement(T + "Description", f.Length > 6 ? f[6] : "")))
				.ToArray();
		}
	}
}
