using System;
using System.Collections.Generic;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
    /// <summary>
    /// This class contains all of the data necessary to print a group of identical
    /// labels.
    /// </summary>
    [Serializable]
    public class AveryLabel
    {
        #region Private Members

        /// <summary>
        /// Qty starts at 0, so a label added without setting it asks for no copies.
        /// </summary>
        int _qty = 0;
        /// <summary>
        /// Values are matched to the header's field definitions by position, so a missing or extra
        /// entry shifts every value after it.
        /// </summary>
        List<string> _fields = new List<string>();

        #endregion Private Members

        #region Properties
        /// <summary>
        /// The number of identical labels to print.
        /// </summary>
        public int Qty
        {
            get { return _qty; }
            set { _qty = value; }
        }
        /// <summary>
        /// A list of fields to be placed on the labels. These should be added in the same order as they
        /// appear in the <see cref="AveryPrintSetHeader">header</see> class.
        /// </summary>
        public List<string> Fields
        {
            get { return _fields; }
            set { _fields = value; }
        }
        #endregion Properties

    }
}
