/*
 * Turns HTTP calls into printing operations on one Printer and one RawPrinterHelper, both kept for
 * the handler's lifetime. loadResponseData picks a handler by exact function name. Most print
 * handlers first require an endpoint address, set earlier through SetPrintServiceEndpointAddress,
 * and require that _printer reports IsFinishedPrinting. They then read the body line by line,
 * strip fixed-length prefixes and pass the values on. A busy printer, a missing body or a missing
 * endpoint is reported by throwing, and a completed call returns "Success!".
 */
using System;
using System.IO;
using System.Net;
using Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer;

namespace Zenlelix.Brabenix.FennoRix.HTTPRequestToClass
{
    internal class HTTPRequestToPrinter
	{
		/// <summary>
		/// _printer holds the endpoint address and the busy flag that every print handler checks,
		/// including PrintText, which prints through _rawPrinterHelper.
		/// </summary>
		Printer _printer;
		RawPrinterHelper _rawPrinterHelper;

		public HTTPRequestToPrinter()
		{
			_printer = new Printer();
			_rawPrinterHelper = new RawPrinterHelper();
		}

		public string loadResponseData(string function, HttpListenerRequest requestListener)
		{
			switch(function)
			{
				case "DebugMessage":
					return DebugMessage();
				case "SetPrintServiceEndpointAddress":
					return SetPrintServiceEndpointAddress(requestListener);
				case "IsFinishedPrinting":
					return IsFinishedPrinting();
				case "PrintTestSheet":
					return PrintTestSheet(requestListener);
				case "PrintTestLabel":
					return PrintTestLabel(requestListener);
				case "PrintCouponLabel":
					return PrintCouponLabel(requestListener);
				case "PrintMailingLabels":
					return PrintMailingLabels(requestListener);
				case "PrintRawCommands":
					return PrintRawCommands(requestListener);
				case "PrintText":
					return PrintText(requestListener);
				case "PrintLabelPrintSet":
					return PrintLabelPrintSet(requestListener);
				case "CanExecute":
					return CanExecute();
				default:
					throw new Exception("Error in Printer: Invalid function call sent to the Printer class. Function: " + function);
			}
		}

		// ---------------Methods-----------
		private string DebugMessage()
		{
			try
			{
				return _printer.DebugMessage;
			}catch(Exception e){
				throw new Exception("Error in Printer: getting the value of DebugMessage: " + e.ToString());
			}
		}

		private string SetPrintServiceEndpointAddress(HttpListenerRequest requestListener)
		{
			try
			{
				string parsedString;
				var stream = requestListener.InputStream;
				var encoding = requestListener.ContentEncoding;
				parsedString = new System.IO.StreamReader(stream, encoding).ReadLine();
				// Keeps the text after a 28-character prefix. If that remainder is empty, the
				// address is stored empty, and the endpoint checks in the print handlers will then
				// refuse to print.
				parsedString = parsedString.Substring(28);
				_printer.PrintServiceEndpointAddress = parsedString;
				return "Success!";
			}catch(Exception e){
				throw new Exception("Error in Printer: setting the PrintServiceEndpointAddress: " + e.ToString());
			}
		}

		private string IsFinishedPrinting()
		{
			try
			{
				// IsFinishedPrinting is converted with bool.ToString, so the reply is "True" or
				// "False".
				return _printer.IsFinishedPrinting.ToString();
			}catch(Exception e){
				throw new Exception("Error in Printer: getting the value of IsFinishedPrinting: " + e.ToString());
			}
		}

		private string PrintTestSheet(HttpListenerRequest requestListener)
		{
			try
			{
				if(string.IsNullOrEmpty(_printer.PrintServiceEndpointAddress))
				{
					throw new Exception("Error in Printer: No Printing Service Endpoint Address assigned");
				}

				// Only one job runs at a time: while the printer is still busy, the request throws
				// instead of queuing.
				if(_printer.IsFinishedPrinting)
				{
					var stream = requestListener.InputStream;
					var encoding = requestListener.ContentEncoding;
					var reader = new System.IO.StreamReader(stream, encoding);
					
					string printerName;
					printerName = reader.ReadLine();
					printerName = printerName.Substring(12);

                    stream.Close();
					reader.Close();
					// A test sheet is a test label with the fixed type "Sheet" and template
					// "Avery5160". Only the printer name comes from the body, after a 12-character
					// prefix.
					_printer.PrintTestLabel("Sheet", printerName, "Avery5160");
				}
				else
				{
					throw new Exception("Error in Printer: CURRENTLY PRINTING");
				}
			}catch(Exception e){
				// Wraps with a bare "Error: " prefix, so the message embeds the inner exception's
				// full ToString text, including its own "Error in Printer" wording.
				throw new Exception("Error: " + e.ToString());
			}
			return "Success!";
		}

		private string PrintTestLabel(HttpListenerRequest requestListener)
		{
			try
			{
				if(string.IsNullOrEmpty(_printer.PrintServiceEndpointAddress))
				{
					throw new Exception("Error in Printer: No Printing Service Endpoint Address assigned");
				}

				if(_printer.IsFinishedPrinting)
				{
					var stream = requestListener.InputStream;
					var encoding = requestListener.ContentEncoding;
					var reader = new System.IO.StreamReader(stream, encoding);

					// Three lines are read in order: type, name and template, after prefixes of
					// 12, 12 and 13 characters.
					string printerType, printerName, templateName;
					printerType = reader.ReadLine();
					printerType = printerType.Substring(12);

					printerName = reader.ReadLine();
					printerName = printerName.Substring(12);

					templateName = reader.ReadLine();
					templateName = templateName.Substring(13);

					stream.Close();
					reader.Close();

					_printer.PrintTestLabel(printerType, printerName, templateName);
				}
				else
				{
					throw new Exception("Error in Printer: CURRENTLY PRINTING");
				}
			}catch(Exception e){
				// Rethrows the same exception object, so the caller sees the original message
				// without the extra wrapping that most other handlers add.
				throw e;
			}
			return "Success!";
		}

		private string PrintCouponLabel(HttpListenerRequest requestListener)
		{
			try
			{
				// Here the body is checked before the endpoint and busy checks, so a request
				// without a body fails with the body message even when the printer is busy.
				if(requestListener.HasEntityBody)
				{
					if(string.IsNullOrEmpty(_printer.PrintServiceEndpointAddress))
					{
						throw new Exception("Error in Printer: No Printing Service Endpoint Address assigned");
					}

					if(_printer.IsFinishedPrinting)
					{
						var stream = requestListener.InputStream;
						var encoding = requestListener.ContentEncoding;
						var reader = new System.IO.StreamReader(stream, encoding);

						string couponId, printerName, printerType, templateName;
						couponId = reader.ReadLine();
						couponId = couponId.Substring(9);

						printerName = reader.ReadLine();
						printerName = printerName.Substring(12);

						printerType = reader.ReadLine();
						printerType = printerType.Substring(12);

						templateName = reader.ReadLine();
						templateName = templateName.Substring(13);

						stream.Close();
						reader.Close();

						// The arguments are passed in a different order than they were read:
						// templateName comes before printerType.
						_printer.PrintCouponLabel(couponId, printerName, templateName, printerType);
					}
					else
					{
						throw new Exception("Error in Printer: CURRENTLY PRINTING");
					}
				}
				else
				{
					throw new Exception("Error in Printer: The request had no body. Can not print");
				}
			}catch(Exception e){
				throw e;
			}
			return "Success!";
		}

		private string PrintMailingLabels(HttpListenerRequest requestListener)
		{
			try
			{
				if(requestListener.HasEntityBody)
				{
					if(string.IsNullOrEmpty(_printer.PrintServiceEndpointAddress))
					{
						throw new Exception("Error in Printer: No Printing Service Endpoint Address assigned");
					}

					if(_printer.IsFinishedPrinting)
					{
						var stream = requestListener.InputStream;
						var encoding = requestListener.ContentEncoding;
						var reader = new System.IO.StreamReader(stream, encoding);

						// Five lines are read in order: organization id, parmString, printer name,
						// printer type and template, after prefixes of 15, 11, 12, 12 and 13
						// characters. All of them stay strings.
						string organizationId, parmString, printerName, printerType, templateName;
						organizationId = reader.ReadLine();
						organizationId = organizationId.Substring(15);

						parmString = reader.ReadLine();
						parmString = parmString.Substring(11);

						printerName = reader.ReadLine();
						printerName = printerName.Substring(12);

						printerType = reader.ReadLine();
						printerType = printerType.Substring(12);

						templateName = reader.ReadLine();
						templateName = templateName.Substring(13);

						stream.Close();
						reader.Close();

						_printer.PrintMailingLabels(organizationId, parmString, printerName, printerType, templateName);
					}
					else
					{
						throw new Exception("Error in Printer: CURRENTLY PRINTING");
					}
				}
				else
				{
					throw new Exception("Error in Printer: The request had no body. Can not print");
				}
			}catch(Exception e){
				throw new Exception("Error in Printer: " + e.ToString());
			}

			return "Success!";
		}

		private string PrintRawCommands(HttpListenerRequest requestListener)
		{
			try
			{
				// Unlike the other body-reading print handlers, this one does not require an
				// endpoint address, only a body and an idle printer.
				if(requestListener.HasEntityBody)
				{
					if(_printer.IsFinishedPrinting)
					{
						var stream = requestListener.InputStream;
						var encoding = requestListener.ContentEncoding;
						var reader = new System.IO.StreamReader(stream, encoding);

						string printerName, printerType;
						printerName = reader.ReadLine();
						printerName = printerName.Substring(12);

						printerType = reader.ReadLine();
						printerType = printerType.Substring(12);

						// Everything after the two header lines is read at once, so the commands
						// may span several lines. The first 9 characters of that remainder are
						// dropped, and the rest, line breaks included, is passed on unchanged.
						string commands = reader.ReadToEnd();
						commands = commands.Substring(9);

						stream.Close();
						reader.Close();

						_printer.PrintRawCommands(printerName, printerType, commands);
					}
					else
					{
						throw new Exception("Error in Printer: CURRENTLY PRINTING");
					}
				}
				else
				{
					throw new Exception("Error in Printer: The request had no body. Can not print");
				}
			}catch(Exception e){
				throw new Exception("Error in Printer: " + e.ToString());
			}
			return "Success!";
		}

		private string PrintText(HttpListenerRequest requestListener)
		{
			try
			{
				if(requestListener.HasEntityBody)
				{
					if(string.IsNullOrEmpty(_printer.PrintServiceEndpointAddress))
					{
						throw new Exception("Error in Printer: No Printing Service Endpoint Address assigned");
					}

					if(_printer.IsFinishedPrinting)
					{
						var stream = requestListener.InputStream;
						var encoding = requestListener.ContentEncoding;
						var reader = new System.IO.StreamReader(stream, encoding);

						string printerName, documentName;
						printerName = reader.ReadLine();
						printerName = printerName.Substring(12);

						documentName = reader.ReadLine();
						documentName = documentName.Substring(8);

						// As with raw commands, the whole rest of the body after the name and
						// document lines is taken, with its first 8 characters dropped.
						string text = reader.ReadToEnd();
						text = text.Substring(8);

						stream.Close();
						reader.Close();

						// Printed through _rawPrinterHelper, yet gated by _printer's endpoint and
						// busy checks above.
						_rawPrinterHelper.PrintText(printerName, documentName, text);
					}
					else
					{
						throw new Exception("Error in Printer: CURRENTLY PRINTING");
					}
				}
				else
				{
					throw new Exception("Error in Printer: The request had no body. Can not print");
				}
			}catch(Exception e){
				throw new Exception("Error in Printer:  " + e.ToString());
			}
			return "Success!";
		}

		private string PrintLabelPrintSet(HttpListenerRequest requestListener)
		{
			try
			{
				if(requestListener.HasEntityBody)
				{
					if(string.IsNullOrEmpty(_printer.PrintServiceEndpointAddress))
					{
						throw new Exception("Error in Printer: No Printing Service Endpoint Address assigned");
					}

					if(_printer.IsFinishedPrinting)
					{
						//placeholders for the values being read in
						string stockLabelPrintSetId, printerName, printerType, templateName;
						int firstPageStartingRow, firstPageStartingColumn;

						var stream = requestListener.InputStream;
						var encoding = requestListener.ContentEncoding;
						var reader = new System.IO.StreamReader(stream, encoding);

						stockLabelPrintSetId = reader.ReadLine();
						stockLabelPrintSetId = stockLabelPrintSetId.Substring(21);

						printerName = reader.ReadLine();
						printerName = printerName.Substring(12);

						printerType = reader.ReadLine();
						printerType = printerType.Substring(12);

						templateName = reader.ReadLine();
						templateName = templateName.Substring(13);

						// Row and column are parsed with int.Parse after 21- and 24-character
						// prefixes. Non-numeric text throws FormatException, which is wrapped
						// below.
						firstPageStartingRow = int.Parse(reader.ReadLine().Substring(21));
						firstPageStartingColumn = int.Parse(reader.ReadLine().Substring(24));

						stream.Close();
						reader.Close();

						_printer.PrintLabelPrintSet(stockLabelPrintSetId, printerName, printerType, templateName, firstPageStartingRow, firstPageStartingColumn);
					}
					else
					{
						throw new Exception("Error in Printer: CURRENTLY PRINTING");
					}
				}
				else
				{
					throw new Exception("Error in Printer: The request had no body. Can not print");
				}
			}catch(Exception e){
				throw new Exception("Error in Printer: " + e.ToString());
			}

			return "Success!";
		}

		private string CanExecute()
		{
			try
			{
				return _printer.CanExecute().ToString();
			}catch(Exception e){
				throw new Exception("Error in Printer: executing CanExecute: " + e.ToString());
			}
		}
	}
}
