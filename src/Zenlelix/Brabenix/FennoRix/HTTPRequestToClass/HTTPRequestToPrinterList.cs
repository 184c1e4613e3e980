/*
 * Exposes a PrinterList to HTTP callers through three function names: the printer list, CanExecute
 * and DebugMessage. The printer list is passed through prepareForHtmlAndJavascript before it is
 * returned, and an unknown name or a failing call throws.
 */
using System;
using System.Net;
using Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer;
using Zenlelix.Brabenix.FennoRix.Extensions;

namespace Zenlelix.Brabenix.FennoRix.HTTPRequestToClass
{
    internal class HTTPRequestToPrinterList
    {
	/*"""""""""""""""""""""
	"	Description		"
	""""""""""""""""""""""
		This class handles all of the print list functionality.
	"""""""""""""""""""""*/
	PrinterList _printerList;

	public HTTPRequestToPrinterList()
	{
		// One PrinterList is created per handler and kept for all later requests.
		_printerList = new PrinterList();
	}

	public string loadResponseData(string function, HttpListenerRequest requestListener)
	{
		switch(function)
		{
			case "PrinterList":
				return PrinterList();
			case "CanExecute":
				return CanExecute();
			case "DebugMessage":
				return DebugMessage();
			default:
				throw new Exception("Error: Invalid function call sent to the PrinterList class. Function: " + function);
		}
	}

	// ---------------Methods-----------

	private string DebugMessage()
	{
		try
		{
			return _printerList.DebugMessage;
		}catch(Exception e){
			throw new Exception("Error in PrinterList: executing CanExecute: " + e.ToString());
		}
	}

	private string PrinterList()
	{
		try
		{
			// Nothing is cached here: each PrinterList request reads _printerList.Printers again
			// and returns it after prepareForHtmlAndJavascript.
			return _printerList.Printers.prepareForHtmlAndJavascript();
		}catch(Exception e){
			throw new Exception("Error in PrinterList: executing CanExecute: " + e.ToString());
		}
	}

	private string CanExecute()
	{
		try
		{
			return _printerList.CanExecute().ToString();
		}catch(Exception e){
			throw new Exception("Error in PrinterList: executing CanExecute: " + e.ToString());
		}
	}
    }
}
