/*
 * Printer type that keeps horizontal and vertical DPI for subclasses; the parameterless
 * constructor leaves both at zero.
 */
namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printers
{
    public class EPLPrinter:BasePrinter
    {
        protected int _xDpi;
        protected int _yDpi;

        public EPLPrinter()
        {
            
        }
        public EPLPrinter(int xDpi, int yDpi)
        {
            _xDpi = xDpi;
            _yDpi = yDpi;
        }
    }
}
