using System;
using System.IO;
using System.Net;
using Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer;

namespace Zenlelix.Brabenix.FennoRix.HTTPRequestToClass
{
    internal class HTTPRequestToPrinter
	{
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
				bool toReturn = _printer.IsFinishedPrinting;
				return toReturn.ToString();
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
					_printer.PrintTestLabel("Sheet", printerName, "Avery5160");
				}
				else
				{
					throw new Exception("Error in Printer: CURRENTLY PRINTING");
				}
			}catch(Exception e){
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

					string printerName, label, labelStyle;
					printerName = reader.ReadLine();
					printerName = printerName.Substring(12);

					label = reader.ReadLine();
					label = label.Substring(12);

					labelStyle = reader.ReadLine();
					labelStyle = labelStyle.Substring(13);

					stream.Close();
					reader.Close();

					_printer.PrintTestLabel(printerName, label, labelStyle);
				}
				else
				{
					throw new Exception("Error in Printer: CURRENTLY PRINTING");
				}
			}catch(Exception e){
				throw e;
			}
			return "Success!";
		}

		private string PrintCouponLabel(HttpListenerRequest requestListener)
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

						string printerName, coupon, expiration, labelStyle;
						printerName = reader.ReadLine();
						printerName = printerName.Substring(9);

						coupon = reader.ReadLine();
						coupon = coupon.Substring(12);

						expiration = reader.ReadLine();
						expiration = expiration.Substring(12);

						labelStyle = reader.ReadLine();
						labelStyle = labelStyle.Substring(13);

						stream.Close();
						reader.Close();

						_printer.PrintCouponLabel(printerName, coupon, labelStyle, expiration);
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

						string printerName, line1, line2, line3, specialInformation;
						printerName = reader.ReadLine();
						printerName = printerName.Substring(15);

						line1 = reader.ReadLine();
						line1 = line1.Substring(11);

						line2 = reader.ReadLine();
						line2 = line2.Substring(12);

						line3 = reader.ReadLine();
						line3 = line3.Substring(12);

						specialInformation = reader.ReadLine();
						specialInformation = specialInformation.Substring(13);

						stream.Close();
						reader.Close();

						_printer.PrintMailingLabels(printerName, line1, line2, line3, specialInformation);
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
				if(requestListener.HasEntityBody)
				{
					if(_printer.IsFinishedPrinting)
					{
						var stream = requestListener.InputStream;
						var encoding = requestListener.ContentEncoding;
						var reader = new System.IO.StreamReader(stream, encoding);

						string printerName, documentName;
						printerName = reader.ReadLine();
						printerName = printerName.Substring(12);

						documentName = reader.ReadLine();
						documentName = documentName.Substring(12);

						string command = reader.ReadToEnd();
						command = command.Substring(9);

						stream.Close();
						reader.Close();

						_printer.PrintRawCommands(printerName, documentName, command);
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

						string text = reader.ReadToEnd();
						text = text.Substring(8);

						stream.Close();
						reader.Close();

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
						string printerName, label, labelStyle, printSetJSON;
						int numberOfLabels, startingRow;

						var stream = requestListener.InputStream;
						var encoding = requestListener.ContentEncoding;
						var reader = new System.IO.StreamReader(stream, encoding);

						printerName = reader.ReadLine();
						printerName = printerName.Substring(21);

						label = reader.ReadLine();
						label = label.Substring(12);

						labelStyle = reader.ReadLine();
						labelStyle = labelStyle.Substring(12);

						printSetJSON = reader.ReadLine();
						printSetJSON = printSetJSON.Substring(13);

						numberOfLabels = int.Parse(reader.ReadLine().Substring(21));
						startingRow = int.Parse(reader.ReadLine().Substring(24));

						stream.Close();
						reader.Close();

						_printer.PrintLabelPrintSet(printerName, label, labelStyle, printSetJSON, numberOfLabels, startingRow);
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
				bool toReturn = _printer.CanExecute();
				return toReturn.ToString();
			}catch(Exception e){
				throw new Exception("Error in Printer: executing CanExecute: " + e.ToString());
			}
		}
	}
}
