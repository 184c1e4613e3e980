/*
 * Contract giving all printers as one string and, per printer name, its paper sizes.
 */
namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
    public interface IPrinterListComInterface
    {
        string Printers { get; }

        string GetPaperSizes(string printerName);
    }
}
