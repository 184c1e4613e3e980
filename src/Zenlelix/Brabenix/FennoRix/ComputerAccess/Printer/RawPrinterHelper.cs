/*
 * Sends a string to a named printer as raw bytes through the Windows spooler API. Both public
 * methods encode the text as UTF-8 and pass it to SendBytesToPrinter. That method opens the
 * printer, starts a RAW document holding one page, writes the bytes, and ends the page and the
 * document, closing the printer handle whether or not these steps succeed. A failing step throws
 * an Exception whose inner Win32Exception carries the spooler's error code.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
	/// <summary>
	/// Sends text to a printer as it is, as a RAW document through the Windows spooler, so a label
	/// printer gets its own commands untouched by any driver.
	/// </summary>
	public class RawPrinterHelper
	{
		/// <summary>
		/// Laid out as the spooler's DOC_INFO_1A structure. pOutputFile stays null, so the job goes
		/// to the printer rather than to a file.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class DOCINFOA
		{
			[MarshalAs(UnmanagedType.LPStr)]
			public string pDocName;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pOutputFile;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pDataType;
		}

		[DllImport("winspool.drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
		private static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string printerName, out IntPtr hPrinter, IntPtr pDefault);

		[DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true)]
		private static extern bool ClosePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
		private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFOA docInfo);

		[DllImport("winspool.drv", EntryPoint = "EndDocPrinter", SetLastError = true, ExactSpelling = true)]
		private static extern bool EndDocPrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", EntryPoint = "StartPagePrinter", SetLastError = true, ExactSpelling = true)]
		private static extern bool StartPagePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", EntryPoint = "EndPagePrinter", SetLastError = true, ExactSpelling = true)]
		private static extern bool EndPagePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", EntryPoint = "WritePrinter", SetLastError = true, ExactSpelling = true)]
		private static extern bool WritePrinter(IntPtr hPrinter, byte[] bytes, int count, out int written);

		public static void SendStringToPrinter(string printerName, string text)
		{
			SendBytesToPrinter(printerName, "RAW Document", Encoding.UTF8.GetBytes(text));
		}

		public void PrintText(string printerName, string documentName, string text)
		{
			SendBytesToPrinter(printerName, documentName, Encoding.UTF8.GetBytes(text));
		}

		private static void SendBytesToPrinter(string printerName, string documentName, byte[] bytes)
		{
			IntPtr hPrinter;
			int written;
			if (!OpenPrinter(printerName, out hPrinter, IntPtr.Zero))
			{
				throw new Exception("Error in Printer: could not open printer " + printerName, new Win32Exception(Marshal.GetLastWin32Error()));
			}
			try
			{
				// Level 1 tells StartDocPrinter that the structure is DOC_INFO_1, and the RAW data
				// type has the spooler pass the bytes to the printer unchanged.
				if (!StartDocPrinter(hPrinter, 1, new DOCINFOA { pDocName = documentName, pDataType = "RAW" }))
				{
					throw new Exception("Error in Printer: could not start a document on " + printerName, new Win32Exception(Marshal.GetLastWin32Error()));
				}
				// The chain stops at the first failing call. A short write also counts as a
				// failure, for example when 100 bytes are asked for and 60 are written.
				bool sent = StartPagePrinter(hPrinter)
					&& WritePrinter(hPrinter, bytes, bytes.Length, out written) && written == bytes.Length
					&& EndPagePrinter(hPrinter);
				// The error is read before EndDocPrinter can overwrite it. The document is ended
				// even after a failed page, so the spooler is not left with an open job.
				int error = Marshal.GetLastWin32Error();
				if (!EndDocPrinter(hPrinter) || !sent)
				{
					// When only EndDocPrinter failed, its own error is reported; otherwise the
					// error saved from the failed page step is reported.
					throw new Exception("Error in Printer: could not print to " + printerName, new Win32Exception(sent ? Marshal.GetLastWin32Error() : error));
				}
			}
			finally
			{
				// Reached only after OpenPrinter succeeded, so the handle being closed is a valid
				// one.
				ClosePrinter(hPrinter);
			}
		}
	}
}
