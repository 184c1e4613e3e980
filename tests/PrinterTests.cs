using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace FennoRix.Tests
{
	/// <summary>
	/// The printers (bash stubs/printers/setup: CUPS with the PDF and Zebra queues, socat writing
	/// the Zebra's bytes to /tmp/zebra.out) and the printing service stand-in, started once for
	/// these tests on a copy of its sample data.
	/// </summary>
	public sealed class PrintingStandIns : IDisposable
	{
		public readonly ServicesStandIn Services = new ServicesStandIn();

		public PrintingStandIns()
		{
			string root = ServicesStandIn.Root;
			Assert.Equal(0, PrinterTests.Run("bash", Path.Combine(root, "stubs/printers/setup") + " /tmp/zebra.out").Item1);
			PrinterTests.Run("cp", "-r " + Path.Combine(root, "stubs/services/sample-data") + "/. " + Services.Folder);
		}

		public string Endpoint
		{
			get { return Services.Url("PrintingService.asmx"); }
		}

		public void Dispose()
		{
			Services.Dispose();
		}
	}

	public class PrinterTests : IClassFixture<PrintingStandIns>, IDisposable
	{
		private static readonly string PdfFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
		private readonly Portal _portal = new Portal();
		private readonly PrintingStandIns _standIns;

		public PrinterTests(PrintingStandIns standIns)
		{
			_standIns = standIns;
		}

		public void Dispose()
		{
			_portal.Dispose();
		}

		[Fact]
		public void PrinterListListsTheCupsQueues()
		{
			string printers = _portal.Send("PrinterList/PrinterList");
			Assert.Contains("PDF;", printers);
			Assert.Contains("Zebra;", printers);
			Assert.Equal("True", _portal.Send("PrinterList/CanExecute"));
			Assert.Equal("", _portal.Send("PrinterList/DebugMessage"));
		}

		[Fact]
		public void PrintSetStartsAtTheGivenRowAndColumnAndCarriesItsQuantitiesOntoTheNextPage()
		{
			// StockLabel is Avery 5160: 3 across, 10 down, labels 2.75 in apart across and 1 in down.
			string[] pages = Print("Printer/PrintLabelPrintSet", "stockLabelPrintSetId=1001\nprinterName=PDF\nprinterType=Sheet\ntemplateName=StockLabel\nfirstPageStartingRow=10\nfirstPageStartingColumn=2", true);
			Assert.Equal(2, pages.Length);
			// Page one: the two Blue Widgets in row 10, columns 2 and 3.
			Assert.Equal(new[] { "2,10 Blue Widget", "3,10 Blue Widget" }, Places(pages[0]));
			// Page two: the three Red Gadgets from row 1, column 1.
			Assert.Equal(new[] { "1,1 Red Gadget", "2,1 Red Gadget", "3,1 Red Gadget" }, Places(pages[1]));
			Assert.Contains("4.50", Text(pages[0]));
			Assert.Contains("12.00", Text(pages[1]));
			string barcodes = Barcodes();
			Assert.Contains("036000291452", barcodes);
			Assert.Contains("012345678905", barcodes);
		}

		[Fact]
		public void TestSheetCouponAndMailingLabelsPrintTheirValues()
		{
			string[] sheet = Print("Printer/PrintTestSheet", "printerName=PDF", false);
			Assert.Equal(30, Regex.Matches(sheet[0], ">Line1<").Count);
			Assert.Equal(30, Regex.Matches(sheet[0], ">Line3<").Count);

			string[] label = Print("Printer/PrintTestLabel", "printerType=Label\nprinterName=PDF\ntemplateName=Avery5160", false);
			Assert.Equal(new[] { "1,1 Line1" }, Places(label[0]));
			Print("Printer/PrintTestLabel", "printerType=Label\nprinterName=PDF\ntemplateName=StockLabel", false);
			Assert.Contains("012345678905", Barcodes());

			// printerType comes before templateName in the request but after it in the call.
			string[] coupons = Print("Printer/PrintCouponLabel", "couponId=SPRING\nprinterName=PDF\nprinterType=Sheet\ntemplateName=Coupon", false);
			Assert.Equal(4, Regex.Matches(Text(coupons[0]), "SPRING SALE").Count);
			Assert.Contains("April 30, 2027", Text(coupons[0]));
			Assert.Contains("One coupon per customer", Text(coupons[0]));
			Assert.Contains("4006381333931", Barcodes());

			string[] mailing = Print("Printer/PrintMailingLabels", "organizationId=org-1\nparmString=VT\nprinterName=PDF\nprinterType=Sheet\ntemplateName=Avery5160", false);
			Assert.Equal(new[] { "1,1 Ann Archer", "2,1 Cy Carter" }, Places(mailing[0]));
			Assert.DoesNotContain("Bob", Text(mailing[0]));
		}

		[Fact]
		public void PrintFailuresAreAnsweredOrKeptAndLogged()
		{
			string body = "printerType=Label\nprinterName=PDF\ntemplateName=Avery5160";
			Assert.Contains("No Printing Service Endpoint Address assigned", _portal.Send("Printer/PrintTestLabel", body));

			// A service that holds the answer keeps the job running.
			TcpListener holding = new TcpListener(IPAddress.Loopback, 0);
			holding.Start();
			_portal.Send("Printer/SetPrintServiceEndpointAddress", "printServiceEndpointAddress=http://127.0.0.1:" + ((IPEndPoint)holding.LocalEndpoint).Port + "/PrintingService.asmx");
			Assert.Equal("Success!", _portal.Send("Printer/PrintTestLabel", body));
			Socket held = holding.AcceptSocket();
			Assert.Equal("False", _portal.Send("Printer/IsFinishedPrinting"));
			Assert.Contains("CURRENTLY PRINTING", _portal.Send("Printer/PrintTestLabel", body));
			held.Close();
			holding.Stop();
			WaitUntilFinished();
			Assert.NotEqual("", _portal.Send("Printer/DebugMessage"));

			_portal.Send("Printer/SetPrintServiceEndpointAddress", "printServiceEndpointAddress=" + _standIns.Endpoint);
			Assert.StartsWith("Error", _portal.Send("Printer/PrintTestLabel", "printerType=Label\nprinterName=Nowhere\ntemplateName=Avery5160"));
			Assert.Equal("Success!", _portal.Send("Printer/PrintTestLabel", "printerType=Label\nprinterName=PDF\ntemplateName=NoSuchTemplate"));
			WaitUntilFinished();
			Assert.Contains("NoSuchTemplate", _portal.Send("Printer/DebugMessage"));
			Assert.Contains("NoSuchTemplate", File.ReadAllText(Path.Combine(_standIns.Services.Folder, "printing/errors.log")));
		}

		[Fact]
		public void RawCommandsAndTextReachTheLabelPrinterByteForByte()
		{
			string commands = "N\nA50,20,0,3,1,1,N,\"HELLO\"\nB100,160,0,UA0,2,4,60,B,\"03600029145\"\nP1\n";
			Assert.Equal(commands, Zebra(() => _portal.Send("Printer/PrintRawCommands", "printerName=Zebra\nprinterType=EPL2\ncommands=" + commands)));
			Assert.StartsWith("Error", _portal.Send("Printer/PrintRawCommands", "printerName=Nowhere\nprinterType=EPL2\ncommands=" + commands));

			_portal.Send("Printer/SetPrintServiceEndpointAddress", "printServiceEndpointAddress=" + _standIns.Endpoint);
			string text = "Two lines,\nthe second with é\n";
			Assert.Equal(text, Zebra(() => _portal.Send("Printer/PrintText", "printerName=Zebra\ndocName=Note\ncontent=" + text)));
		}

		/// <summary>
		/// Sends the print request (after the endpoint), waits for the job and for the PDF that
		/// cups-pdf makes of it, and answers the text of its pages.
		/// </summary>
		private string[] Print(string function, string body, bool checkRunning)
		{
			_portal.Send("Printer/SetPrintServiceEndpointAddress", "printServiceEndpointAddress=" + _standIns.Endpoint);
			HashSet<string> before = new HashSet<string>(Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder) : new string[0]);
			Assert.Equal("Success!", _portal.Send(function, body));
			if (checkRunning)
			{
				Assert.Equal("False", _portal.Send("Printer/IsFinishedPrinting"));
			}
			WaitUntilFinished();
			Assert.Equal("", _portal.Send("Printer/DebugMessage"));
			for (int i = 0; i < 120; i++)
			{
				string pdf = Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder).FirstOrDefault(f => !before.Contains(f)) : null;
				if (pdf != null && Run("lpstat", "-o PDF").Item2.Trim() == "")
				{
					_lastPdf = pdf;
					int pages = int.Parse(Regex.Match(Run("pdfinfo", pdf).Item2, @"Pages:\s+(\d+)").Groups[1].Value);
					return Enumerable.Range(1, pages).Select(p => Run("pdftotext", "-bbox -f " + p + " -l " + p + " " + pdf + " -").Item2).ToArray();
				}
				Thread.Sleep(250);
			}
			throw new TimeoutException("No PDF came out of the PDF printer");
		}

		private string _lastPdf;

		private static string Text(string page)
		{
			return string.Join(" ", Regex.Matches(page, ">([^<]*)</word>").Cast<Match>().Select(m => m.Groups[1].Value));
		}

		/// <summary>
		/// The label places (column,row from 1, on Avery 5160 spacing) of the first word of each
		/// label's first line, with that line, from a page's pdftotext -bbox.
		/// </summary>
		private static string[] Places(string page)
		{
			var words = Regex.Matches(page, "xMin=\"([0-9.]+)\" yMin=\"([0-9.]+)\"[^>]*>([^<]*)<").Cast<Match>()
				.Select(m => new { X = float.Parse(m.Groups[1].Value), Y = float.Parse(m.Groups[2].Value), Text = m.Groups[3].Value }).ToList();
			return words.GroupBy(w => new { Column = (int)((w.X / 72 - 0.1875) / 2.75) + 1, Row = (int)((w.Y / 72 - 0.5) / 1) + 1 })
				.Select(label => { float top = label.Min(w => w.Y); return label.Key.Column + "," + label.Key.Row + " " + string.Join(" ", label.Where(w => w.Y == top).Select(w => w.Text)); })
				.OrderBy(s => s).ToArray();
		}

		/// <summary>
		/// The barcodes zbarimg reads on the pages of the last PDF.
		/// </summary>
		private string Barcodes()
		{
			string images = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(images);
			Run("pdftoppm", "-r 200 -png " + _lastPdf + " " + images + "/page");
			string found = Run("zbarimg", "-q -Supca.enable " + string.Join(" ", Directory.GetFiles(images))).Item2;
			Directory.Delete(images, true);
			return found;
		}

		private void WaitUntilFinished()
		{
			for (int i = 0; i < 240 && _portal.Send("Printer/IsFinishedPrinting") != "True"; i++)
			{
				Thread.Sleep(250);
			}
		}

		/// <summary>
		/// What the label printer received while the request was sent.
		/// </summary>
		private static string Zebra(Func<string> send)
		{
			long start = new FileInfo("/tmp/zebra.out").Length;
			Assert.Equal("Success!", send());
			for (int i = 0; i < 80 && Run("lpstat", "-o Zebra").Item2.Trim() != ""; i++)
			{
				Thread.Sleep(250);
			}
			Thread.Sleep(500);
			byte[] all = File.ReadAllBytes("/tmp/zebra.out");
			return Encoding.UTF8.GetString(all, (int)start, all.Length - (int)start);
		}

		internal static Tuple<int, string> Run(string program, string arguments)
		{
			using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return Tuple.Create(process.ExitCode, output);
			}
		}
	}
}
