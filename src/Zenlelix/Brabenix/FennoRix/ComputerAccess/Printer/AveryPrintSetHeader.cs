/*
 * Adds an ordered list of label field definitions, giving each field's font, position, box and
 * barcode settings, to the inherited page and label layout.
 */
using System;
using System.Collections.Generic;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
    [Serializable]
    public class AveryPrintSetHeader : AveryPageDefinition
    {
        List<AveryLabelField> _fields = new List<AveryLabelField>();
        public AveryPrintSetHeader()
        {
        }
        public List<AveryLabelField> Fields
        {
            get { return _fields; }
            set { _fields = value; }
        }
    }
}
