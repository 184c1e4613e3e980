/*
 * Reports the installed printers and their paper sizes as flat delimited strings, and offers a
 * quick check of whether printers can be listed at all. Every failure stores the full exception
 * text in the inherited DebugMessage before the method throws or returns false. The constructor
 * fills the printer list, and reading Printers fills it again each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Printing;
using System.Printing;
using System.Windows.Forms;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
    public class PrinterList : BaseAccess, IPrinterListComInterface
    {
        /// <summary>
        /// Matches by exact name against the installed printers and returns each size as
        /// "width~height/name", joined by ';', so 850 by 1100 Letter gives "850~1100/Letter". An
        /// unknown name yields an empty string.
        /// </summary>
        public string GetPaperSizes(string printerName)
        {
            List<string> printerSizes = new List<string>();

            try
            {
                LocalPrintServer printServer = new LocalPrintServer();

                foreach (string printer in PrinterSettings.InstalledPrinters)
                {
                    if (printerName == printer)
                    {
                        PrintDocument printDocument = new PrintDocument();
                        printDocument.PrinterSettings.PrinterName = printerName;

                        foreach (PaperSize paperSize in printDocument.PrinterSettings.PaperSizes)
                        {
                            printerSizes.Add(paperSize.Width.ToString() + "~" + paperSize.Height.ToString() + "/" + paperSize.PaperName);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // A bare throw rethrows the same exception to the caller, while DebugMessage keeps
                // its text.
                this.DebugMessage = x.ToString();
                throw;
            }
            return string.Join(";", printerSizes.ToArray());
        }

        private List<string> _printers = new List<string>();
        public PrinterList()
        {
            loadPrinters();
        }

        private void loadPrinters()
        {
            try
            {
                // Clearing first keeps repeated loads from duplicating entries.
                _printers.Clear();

                LocalPrintServer printServer = new LocalPrintServer();

                // Each name carries its own ';', so joining with an empty separator gives "A;B;",
                // ending with a ';'.
                foreach (string s in PrinterSettings.InstalledPrinters)
                    _printers.Add(s + ";");
            }
            catch (Exception x)
            {
                this.DebugMessage = x.ToString();
                throw x;
            }

        }

        public string Printers
        {
            get
            {
                // Reloads on each read, so printers added or removed after construction are
                // reported.
                this.loadPrinters();
                return string.Join("", _printers.ToArray());
            }
        }

        /// <summary>
        /// Returns false instead of throwing when the installed printer list can't be read.
        /// </summary>
        public bool CanExecute()
        {
            try
            {
                // We want this to execute fast. We don't want to wait around for
                // printing to time out when there's an exception. If we can't 
                // read the installed printers without throwing an exception
                // then we don't give the thumbs up.
                PrinterSettings.StringCollection installedPrinters = PrinterSettings.InstalledPrinters;
                return true;

            }
            catch (Exception x)
            {
                this.DebugMessage = x.ToString();
                return false;
            }

        }

    }
}
