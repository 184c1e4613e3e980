/*
 * Printer type that passes its DPI values straight to EPLPrinter.
 */
namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printers
{
    public class ZebraTLP2824:EPLPrinter
    {
        public ZebraTLP2824(int xDpi, int yDpi):base(xDpi, yDpi)
        {
            
        }
    }
}
