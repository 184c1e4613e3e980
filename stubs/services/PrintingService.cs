// Stand-in for the company's printing service (PrintingService.asmx): hands out the labels to
// print on a template, from files kept in its data folder, and keeps the errors it is sent.
//   templates/<templateName>.json  the print set header (layout and fields) as JSON; a field may
//                                  carry a "Name", which the test print set prints in it; a
//                                  barcode field gets a code its barcode type can encode
//   printsets/<stockLabelPrintSetId>.txt, coupons/<couponId>.txt
//                                  one label a line: quantity|value|value|... (values in the
//                                  template's field order)
//   mailinglists/<organizationId>.txt
//                                  one address a line: value|value|...; parmString picks the lines
//                                  that contain it (all when empty)
//   errors.log                     what LogError was sent, one entry a line
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Services
{
	public static class PrintingService
	{
		public static XElement Answer(XElement operation, string dataFolder)
		{
			XNamespace ns = Program.Tempuri;
			Func<string, string> arg = name => (string)operation.Element(ns + name) ?? "";
			string name = operation.Name.LocalName;
			string labels;
			switch (name)
			{
				case "GetTestPrintSetData":
					labels = TestLabels(ReadTemplate(dataFolder, arg("templateName")), arg("printerType"));
					break;
				case "GetPrintSetData":
					labels = CountedLabels(Path.Combine(dataFolder, "printsets", arg("stockLabelPrintSetId") + ".txt"));
					break;
				case "GetCouponLabelData":
					labels = CountedLabels(Path.Combine(dataFolder, "coupons", arg("couponId") + ".txt"));
					break;
				case "GetMailingLabelData":
					string parmString = arg("parmString");
					labels = string.Join(",", File.ReadAllLines(Path.Combine(dataFolder, "mailinglists", arg("organizationId") + ".txt"))
						.Where(line => line.Trim() != "" && line.IndexOf(parmString, StringComparison.OrdinalIgnoreCase) >= 0)
						.Select(line => Label(1, line.Split('|'))));
					break;
				case "LogError":
					Directory.CreateDirectory(dataFolder);
					File.AppendAllText(Path.Combine(dataFolder, "errors.log"),
						DateTime.Now.ToString("s") + " " + arg("errorMessage").Replace("\r", "").Replace("\n", " | ") + Environment.NewLine);
					return new XElement(ns + "LogErrorResponse");
				default:
					throw new InvalidOperationException("PrintingService has no operation " + name);
			}
			string printSet = "{\"Header\":" + ReadTemplate(dataFolder, arg("templateName")) + ",\"Labels\":[" + labels + "]}";
			return new XElement(ns + (name + "Response"), new XElement(ns + (name + "Result"), printSet));
		}

		private static string ReadTemplate(string dataFolder, string templateName)
		{
			return File.ReadAllText(Path.Combine(dataFolder, "templates", templateName + ".json"));
		}

		private static readonly Dictionary<string, string> TestBarcodes = new Dictionary<string, string>
		{
			{ "UPCA", "012345678905" }, { "I2of5", "0123456789" }, { "EAN13", "4006381333931" }
		};

		/// <summary>
		/// One label whose fields hold their own names, or a code for a barcode field; a whole sheet
		/// of it for a sheet printer.
		/// </summary>
		private static string TestLabels(string template, string printerType)
		{
			XElement header;
			using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(template), XmlDictionaryReaderQuotas.Max))
			{
				header = XElement.Load(reader);
			}
			string[] names = header.Element("Fields").Elements().Select(field => (string)field.Element("Type") == "Barcode"
				? TestBarcodes[(string)field.Element("BarCodeData").Element("BarCodeType")] : (string)field.Element("Name") ?? "").ToArray();
			int qty = printerType == "Sheet" ? (int)header.Element("LabelsAcross") * (int)header.Element("LabelsDown") : 1;
			return Label(qty, names);
		}

		private static string CountedLabels(string path)
		{
			return string.Join(",", File.ReadAllLines(path).Where(line => line.Trim() != "").Select(line =>
			{
				string[] parts = line.Split('|');
				return Label(int.Parse(parts[0]), parts.Skip(1).ToArray());
			}));
		}

		private static string Label(int qty, string[] values)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new DataContractJsonSerializer(typeof(string[])).WriteObject(stream, values);
				return "{\"Qty\":" + qty + ",\"Fields\":" + Encoding.UTF8.GetString(stream.ToArray()) + "}";
			}
		}
	}
}
