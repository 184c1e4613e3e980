using System;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
	// SKELETON: to be written by the printing issue.
	public class Printer : BaseAccess, IPrinterComInterface
	{
		public string PrintServiceEndpointAddress { get; set; }
		public bool IsFinishedPrinting { get { return true; } }
		public bool CanExecute() { return true; }
		public void PrintTestLabel(string printerType, string printerName, string templateName) { throw new NotImplementedException(); }
		public void PrintLabelPrintSet(string stockLabelPrintSetId, string printerName, string printerType, string templateName, int firstPageStartingRow, int firstPageStartingColumn) { throw new NotImplementedException(); }
		public void PrintMailingLabels(string organizationId, string parmString, string printerName, string printerType, string templateName) { throw new NotImplementedException(); }
		public void PrintCouponLabel(string couponId, string printerName, string templateName, string printerType) { throw new NotImplementedException(); }
		public void PrintRawCommands(string printerName, string printerType, string commands) { throw new NotImplementedException(); }
	}
}
