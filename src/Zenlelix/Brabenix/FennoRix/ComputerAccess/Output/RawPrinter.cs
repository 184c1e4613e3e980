/*
 * Output that sends commands straight to a named printer through RawPrinterHelper instead of
 * drawing. Only DrawString is implemented, and every other member throws NotSupportedException. A
 * BaseItem using this output must therefore call only DrawString, because a DrawLine reaching it
 * throws and also stops BaseItem's loop over its other outputs.
 */
using System;
using System.Drawing;
using Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Output
{
    public class RawPrinter: BaseOutput
    {
        /// <summary>
        /// Set once by the constructor and passed to RawPrinterHelper on every DrawString.
        /// </summary>
        private string _printerName = string.Empty;
        public RawPrinter(string printerName)
        {
            _printerName = printerName;
        }

        public override void DrawString(string text, Font font, Brush brush, float x, float y)
        {
            // Each call passes the same fixed command string, together with the stored printer
            // name, to RawPrinterHelper.SendStringToPrinter.
            RawPrinterHelper.SendStringToPrinter(_printerName, "N\nB100,160,0,UAO,2,4,60,B,400000069890\nP1\n");
        }
        public override void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
        {
            throw new NotSupportedException();
        }
        
        public override void DrawRectangle(Pen pen, float x1Inches, float y1Inches, float x2Inches, float y2Inches)
        {
            throw new NotSupportedException();
        }

        public override void FillRectangle(Brush brush, float x1Inches, float y1Inches, float x2Inches, float y2Inches)
        {
            throw new NotSupportedException();
        }
        public override System.Drawing.SizeF MeasureString(string text, Font font)
        {
            throw new NotSupportedException();
        }

        public override float GetPixelHeight(int pixels)
        {
            throw new NotSupportedException();
        }
        public override float GetPixelWidth(int pixels)
        {
            throw new NotSupportedException();
        }
    }
}
