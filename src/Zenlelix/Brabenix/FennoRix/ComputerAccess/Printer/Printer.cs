using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;
using Zenlelix.Brabenix.FennoRix.PrintingService;
using ZXing;
using ZXing.Common;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
	/// <summary>
	/// Prints the labels the printing service hands out for a print set, coupon or mailing list,
	/// laid out on the pages as the template's header describes. A job runs on its own thread;
	/// its failure is kept in DebugMessage and sent to the service's LogError.
	/// </summary>
	public class Printer : BaseAccess, IPrinterComInterface
	{
		/// <summary>
		/// Pages are drawn in points: the one unit that Mono's printing graphics and Windows' both
		/// honour. The print set's measures are in inches.
		/// </summary>
		private const float PointsPerInch = 72F;

		private volatile bool _isFinishedPrinting = true;

		public string PrintServiceEndpointAddress { get; set; }

		public bool IsFinishedPrinting
		{
			get { return _isFinishedPrinting; }
		}

		public bool CanExecute()
		{
			try
			{
				PrinterSettings.StringCollection installedPrinters = PrinterSettings.InstalledPrinters;
				return true;
			}
			catch (Exception x)
			{
				this.DebugMessage = x.ToString();
				return false;
			}
		}

		public void PrintTestLabel(string printerType, string printerName, string templateName)
		{
			Print(printerName, templateName, 1, 1, service => service.GetTestPrintSetData(
				new GetTestPrintSetDataRequest { printerType = printerType, templateName = templateName }).GetTestPrintSetDataResult);
		}

		public void PrintLabelPrintSet(string stockLabelPrintSetId, string printerName, string printerType, string templateName, int firstPageStartingRow, int firstPageStartingColumn)
		{
			Print(printerName, templateName, firstPageStartingRow, firstPageStartingColumn, service => service.GetPrintSetData(
				new GetPrintSetDataRequest { stockLabelPrintSetId = stockLabelPrintSetId, templateName = templateName }).GetPrintSetDataResult);
		}

		public void PrintMailingLabels(string organizationId, string parmString, string printerName, string printerType, string templateName)
		{
			Print(printerName, templateName, 1, 1, service => service.GetMailingLabelData(
				new GetMailingLabelDataRequest { organizationId = organizationId, parmString = parmString, templateName = templateName }).GetMailingLabelDataResult);
		}

		public void PrintCouponLabel(string couponId, string printerName, string templateName, string printerType)
		{
			Print(printerName, templateName, 1, 1, service => service.GetCouponLabelData(
				new GetCouponLabelDataRequest { couponId = couponId, templateName = templateName }).GetCouponLabelDataResult);
		}

		public void PrintRawCommands(string printerName, string printerType, string commands)
		{
			RawPrinterHelper.SendStringToPrinter(printerName, commands);
		}

		/// <summary>
		/// Checks the printer here, so an unknown one is answered at once, then asks the service
		/// for the print set and prints it on a thread of its own.
		/// </summary>
		private void Print(string printerName, string documentName, int firstPageStartingRow, int firstPageStartingColumn, Func<PrintingServiceSoap, string> getPrintSet)
		{
			if (!PrinterSettings.InstalledPrinters.Cast<string>().Contains(printerName))
			{
				throw new Exception("Error in Printer: there is no printer named " + printerName);
			}
			PrinterSettings printerSettings = new PrinterSettings();
			printerSettings.PrinterName = printerName;
			_isFinishedPrinting = false;
			this.DebugMessage = string.Empty;
			Thread printThread = new Thread(() =>
			{
				try
				{
					PrintSet printSet = new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<PrintSet>(AskService(getPrintSet));
					PrintPages(printerSettings, documentName, printSet, firstPageStartingRow, firstPageStartingColumn);
				}
				catch (Exception x)
				{
					this.DebugMessage = x.ToString();
					try
					{
						AskService(service => service.LogError(new LogErrorRequest { errorMessage = x.ToString() }));
					}
					catch (Exception logException)
					{
						this.DebugMessage += Environment.NewLine + "LogError failed: " + logException.Message;
					}
				}
				finally
				{
					_isFinishedPrinting = true;
				}
			});
			printThread.IsBackground = true;
			printThread.Start();
		}

		private T AskService<T>(Func<PrintingServiceSoap, T> ask)
		{
			BasicHttpBinding binding = new BasicHttpBinding();
			binding.MaxReceivedMessageSize = int.MaxValue;
			binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
			PrintingServiceSoapClient client = new PrintingServiceSoapClient(binding, new EndpointAddress(PrintServiceEndpointAddress));
			try
			{
				return ask(client);
			}
			finally
			{
				client.Abort();
			}
		}

		/// <summary>
		/// Each label is printed Qty times, filling the page across each row and then down. The
		/// first page starts at the given row and column (counted from 1); the following pages start
		/// at their first row and column.
		/// </summary>
		private static void PrintPages(PrinterSettings printerSettings, string documentName, PrintSet printSet, int firstPageStartingRow, int firstPageStartingColumn)
		{
			AveryPrintSetHeader header = printSet.Header;
			List<AveryLabel> copies = new List<AveryLabel>();
			foreach (AveryLabel label in printSet.Labels)
			{
				for (int i = 0; i < label.Qty; i++)
				{
					copies.Add(label);
				}
			}
			int labelsPerPage = header.LabelsAcross * header.LabelsDown;
			int slot = Math.Max(0, (firstPageStartingRow - 1) * header.LabelsAcross + firstPageStartingColumn - 1);
			int next = 0;

			PrintDocument document = new PrintDocument();
			document.DocumentName = documentName;
			document.PrinterSettings = printerSettings;
			document.DefaultPageSettings.PaperSize = new PaperSize("Custom", (int)Math.Round(header.Width * 100), (int)Math.Round(header.Height * 100));
			document.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
			document.PrintPage += (sender, e) =>
			{
				Graphics g = e.Graphics;
				g.PageUnit = GraphicsUnit.Point;
				// Positions are measured from the paper's edge, not from the printable area's.
				g.TranslateTransform(-e.PageSettings.HardMarginX / 100F * PointsPerInch, -e.PageSettings.HardMarginY / 100F * PointsPerInch);
				for (; slot < labelsPerPage && next < copies.Count; slot++, next++)
				{
					DrawLabel(g, header, copies[next],
						header.LeftMargin + (slot % header.LabelsAcross) * (header.LabelWidth + header.HorizSpacing),
						header.TopMargin + (slot / header.LabelsAcross) * (header.LabelHeight + header.VertSpacing));
				}
				slot = 0;
				e.HasMorePages = next < copies.Count;
			};
			document.Print();
		}

		/// <summary>
		/// Draws one label whose top-left corner is at x, y (inches). Field values are taken by
		/// position; a field with no value in the label shows the template's FieldValue.
		/// </summary>
		private static void DrawLabel(Graphics g, AveryPrintSetHeader header, AveryLabel label, float x, float y)
		{
			x = (x + header.LeftLabelPadding) * PointsPerInch;
			y *= PointsPerInch;
			float printableWidth = (header.LabelWidth - header.LeftLabelPadding - header.RightLabelPadding) * PointsPerInch;
			for (int i = 0; i < header.Fields.Count; i++)
			{
				AveryLabelField field = header.Fields[i];
				string value = Format(i < label.Fields.Count ? label.Fields[i] : field.FieldValue, field.FieldFormatString);
				float left = x + field.Left * PointsPerInch;
				float top = y + field.Top * PointsPerInch;
				float boxWidth = field.CenterWidth > 0 ? field.CenterWidth * PointsPerInch : printableWidth - field.Left * PointsPerInch;
				FontStyle style = (field.Bold ? FontStyle.Bold : FontStyle.Regular) | (field.Italics ? FontStyle.Italic : FontStyle.Regular);
				using (Font font = new Font(field.FontName, field.FontSize, style))
				{
					if (field.Type == FieldType.Barcode)
					{
						DrawBarcode(g, field.BarCodeData, value, font, Align(field.Alignment, left, boxWidth, field.BarCodeData.Width * PointsPerInch), top);
					}
					else
					{
						SizeF size = g.MeasureString(value, font);
						float textLeft = Align(field.Alignment, left, boxWidth, size.Width);
						if (field.InvertText)
						{
							g.FillRectangle(Brushes.Black, textLeft, top, size.Width, size.Height);
						}
						g.DrawString(value, font, field.InvertText ? Brushes.White : Brushes.Black, textLeft, top);
					}
				}
				if (field.SurroundWithBox)
				{
					// The box runs from the field's position to the offsets; a YOffset of 0 draws a line.
					using (Pen pen = new Pen(Color.Black, field.SurroundingBoxData.LineWidth / g.DpiX * PointsPerInch))
					{
						g.DrawRectangle(pen, left, top, field.SurroundingBoxData.XOffset * PointsPerInch, field.SurroundingBoxData.YOffset * PointsPerInch);
					}
				}
			}
		}

		private static float Align(HorizontalAlign alignment, float left, float boxWidth, float width)
		{
			switch (alignment)
			{
				case HorizontalAlign.Center:
					return left + (boxWidth - width) / 2;
				case HorizontalAlign.Right:
					return left + boxWidth - width;
				default:
					return left;
			}
		}

		private static string Format(string value, string formatString)
		{
			decimal number;
			DateTime date;
			if (string.IsNullOrEmpty(formatString))
			{
				return value;
			}
			if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
			{
				return number.ToString(formatString);
			}
			if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
			{
				return date.ToString(formatString);
			}
			return value;
		}

		/// <summary>
		/// Draws the bars as filled rectangles filling the barcode's width, with the value under
		/// them when ShowText is set.
		/// </summary>
		private static void DrawBarcode(Graphics g, BarcodeData barcodeData, string value, Font font, float left, float top)
		{
			BarcodeFormat format = barcodeData.BarCodeType == BarcodeType.UPCA ? BarcodeFormat.UPC_A
				: barcodeData.BarCodeType == BarcodeType.I2of5 ? BarcodeFormat.ITF : BarcodeFormat.EAN_13;
			BitMatrix bars = new MultiFormatWriter().encode(value, format, 0, 0);
			float width = barcodeData.Width * PointsPerInch;
			float moduleWidth = width / bars.Width;
			float barHeight = barcodeData.Height * PointsPerInch;
			if (barcodeData.ShowText)
			{
				SizeF textSize = g.MeasureString(value, font);
				barHeight -= textSize.Height;
				g.DrawString(value, font, Brushes.Black, left + (width - textSize.Width) / 2, top + barHeight);
			}
			for (int column = 0; column < bars.Width; column++)
			{
				if (bars[column, 0])
				{
					int start = column;
					while (column + 1 < bars.Width && bars[column + 1, 0])
					{
						column++;
					}
					g.FillRectangle(Brushes.Black, left + start * moduleWidth, top, (column - start + 1) * moduleWidth, barHeight);
				}
			}
		}
	}
}
