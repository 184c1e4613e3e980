/*
 * Contract for a label printing component. Each print method takes a printer name, printer type
 * and usually a template, plus an ID, parameters or raw commands. IsFinishedPrinting is a
 * read-only flag. BarcodeType and FieldType are serializable enums numbered from 0 in declared
 * order.
 */
using System;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
	public interface IPrinterComInterface
	{
        void PrintTestLabel(string printerType, string printerName, string templateName);

        void PrintLabelPrintSet(string stockLabelPrintSetId, string printerName, string printerType, string templateName, int firstPageStartingRow, int firstPageStartingColumn);

        void PrintMailingLabels(string organizationId, string parmString, string printerName, string printerType, string templateName);

        bool IsFinishedPrinting { get; }

        void PrintCouponLabel(string couponId, string printerName, string templateName, string printerType);

        void PrintRawCommands(string printerName, string printerType, string commands);
	}

	[Serializable]
	public enum BarcodeType
	{
		UPCA,
		I2of5,
		EAN13
	}

	[Serializable]
	public enum FieldType
	{
		Text,
		Barcode
	}
}
