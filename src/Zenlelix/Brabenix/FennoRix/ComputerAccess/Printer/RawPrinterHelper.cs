using System;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
	// SKELETON: to be written by the printing issue.
	public class RawPrinterHelper
	{
		public static void SendStringToPrinter(string printerName, string text) { throw new NotImplementedException(); }
		public void PrintText(string printerName, string documentName, string text) { throw new NotImplementedException(); }
	}
}
