using System;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
    /// <summary>
    /// Sizes are in inches; the encoding, size and text flag all default to their zero values until
    /// set.
    /// </summary>
    [Serializable]
    public class BarcodeData
    {
        #region Private Members
        private float _width;
        private float _height;
        private bool _showText;
        private BarcodeType _barCodeType;
        #endregion Private Members
        #region Public Properties
        /// <summary>
        /// The barcode encoding to use.
        /// </summary>
        public BarcodeType BarCodeType
        {
            get { return _barCodeType; }
            set { _barCodeType = value; }
        }
        /// <summary>
        /// If True, the text being passed to the printer will also be printed under
        /// the barcode.
        /// </summary>
        public bool ShowText
        {
            get { return _showText; }
            set { _showText = value; }
        }
        /// <summary>
        /// Height of the barcode in inches.
        /// </summary>
        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }
        /// <summary>
        /// Width of the barcode in inches.
        /// </summary>
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }
        #endregion Class Properties
    }
}
