/*
 * Abstract base for printer types, declaring a barcode format enum that holds only UPCA.
 */
namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printers
{
    public abstract class BasePrinter
    {
        protected BasePrinter()
        {
        }

        public enum BarcodeFormat
        {
            UPCA = 0
        }
    }
}
