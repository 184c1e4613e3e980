// Stand-in for System.Printing's LocalPrintServer (a WPF assembly that Mono lacks); the code only
// constructs it before reading PrinterSettings.InstalledPrinters.
namespace System.Printing
{
	public class LocalPrintServer
	{
	}
}
