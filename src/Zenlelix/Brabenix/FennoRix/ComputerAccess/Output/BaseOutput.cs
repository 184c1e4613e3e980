/*
 * Abstract drawing target that BaseItem forwards its calls to. Subclasses supply drawing of
 * strings, lines and rectangles, text measurement, and conversion of a pixel count to a height or
 * a width, with positions named in inches.
 */
using System.Drawing;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Output
{
    public abstract class BaseOutput
    {
        public BaseOutput()
        {
        }
        public abstract void DrawString(string text, Font font, Brush brush, float x, float yInches);
        public abstract void DrawLine(Pen pen, float x1Inches, float y1Inches, float x2Inches, float y2Inches);
        public abstract void DrawRectangle(Pen pen, float x1Inches, float y1Inches, float x2Inches, float y2Inches);
        public abstract void FillRectangle(Brush brush, float x1Inches, float y1Inches, float x2Inches, float y2Inches);
        public abstract SizeF MeasureString(string text, Font font);
        public abstract float GetPixelHeight(int pixels);
        public abstract float GetPixelWidth(int pixels);
    }
}
