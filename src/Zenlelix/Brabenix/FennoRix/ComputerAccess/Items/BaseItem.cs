/*
 * Fans drawing calls out to several outputs: the constructor seeds a list with one output,
 * AddOutput appends more, and DrawString and DrawLine forward identical arguments to each output
 * in list order. An exception from one output ends the loop, so the outputs after it in the list
 * receive nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using Zenlelix.Brabenix.FennoRix.ComputerAccess.Output;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Items
{
    public abstract class BaseItem
    {
        protected List<BaseOutput> _outputs;
        public BaseItem(BaseOutput output)
        {
            this._outputs = new List<BaseOutput>();
            this._outputs.Add(output);
        }
        public void AddOutput(BaseOutput output)
        {
            this._outputs.Add(output);
        }
        public void DrawString(string text, Font font, Brush brush, float xInches, float yInches)
        {
            foreach (BaseOutput o in _outputs)
            {
                o.DrawString(text, font, brush, xInches, yInches);
            }
        }
        public void DrawLine(Pen pen, float x1Inches, float y1Inches, float x2Inches, float y2Inches)
        {
            foreach (BaseOutput o in _outputs)
            {
                o.DrawLine(pen, x1Inches, y1Inches, x2Inches, y2Inches);
            }
        }
    }
}
