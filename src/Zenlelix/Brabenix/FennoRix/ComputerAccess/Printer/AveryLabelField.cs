using System;
using System.Web.UI.WebControls;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
    /// <summary>
    /// Serializable so label fields can be stored or passed along with the print set header that
    /// holds them.
    /// </summary>
    [Serializable]
    public class AveryLabelField
    {
        #region Private Members
        string _fontName = string.Empty;
        /// <summary>
        /// Defaults to 8 when no size is set.
        /// </summary>
        int _fontSize = 8;
        FieldType _type;
        bool _bold = false;
        bool _italics = false;
        /// <summary>
        /// Defaults to left alignment.
        /// </summary>
        HorizontalAlign _alignment = HorizontalAlign.Left;
        /// <summary>
        /// Left and Top both start at 0, so a field with no position is placed at the label's
        /// top-left corner.
        /// </summary>
        float _left = 0.0F;
        float _top = 0.0F;
        float _centerWidth = 0.0F;
        /// <summary>
        /// A box and barcode object always exist from construction, so callers can set their
        /// members without a null check unless a property replaces them with null.
        /// </summary>
        BoxData _surroundingBoxData = new BoxData();
        /// <summary>
        /// The box is drawn only when this flag is true, even though box data always exists.
        /// </summary>
        bool _surroundWithBox = false;
        BarcodeData _barCodeData = new BarcodeData();
        string _fieldValue = string.Empty;
        /// <summary>
        /// A format string for DateTime field formatting.
        /// </summary>
        string _fieldFormatString = string.Empty;
        bool _invertText = false;

        #endregion Private Members
        #region Properties

        /// <summary>
        /// If true, each character in the text will be inverted so light areas will be dark and vice-versa.
        /// </summary>
        public bool InvertText
        {
            get { return _invertText; }
            set { _invertText = value; }
        }
        /// <summary>
        /// A .NET format string used to format the field value. Reference:
		/// http://msdn.microsoft.com/en-us/library/dwhawy9k.aspx.
        /// </summary>
        public string FieldFormatString
        {
            get { return _fieldFormatString; }
            set { _fieldFormatString = value; }
        }
    
        /// <summary>
        /// This value will be placed in the field.
        /// </summary>
        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }
    
        /// <summary>
        /// Data that defines how a barcode is drawn.
        /// </summary>
        public BarcodeData BarCodeData
        {
            get { return _barCodeData; }
            set { _barCodeData = value; }
        }

        /// <summary>
        /// The properties of the surrounding box.
        /// </summary>
        public BoxData SurroundingBoxData
        {
            get { return _surroundingBoxData; }
            set { _surroundingBoxData = value; }
        }

        /// <summary>
        /// If a box for whatever reason should surround the field.
        /// </summary>
        public bool SurroundWithBox
        {
            get { return _surroundWithBox; }
            set { _surroundWithBox = value; }
        }

        /// <summary>
        /// The width of the center box defining the placement of the text.
        /// </summary>
        public float CenterWidth
        {
            get { return _centerWidth; }
            set { _centerWidth = value; }
        }
    
        /// <summary>
        /// Defines what sort of field it is. Label text will not be printed regardless. Generally this is not used in printing,
		/// but to identify the field for populating the value. Identifying it during the printing process of course won't work because this
		/// would be running between each label.
        /// </summary>
        public FieldType Type
        {
            get { return _type; }
            set { _type = value; }
        }
    
        /// <summary>
        /// Name of the font.
        /// </summary>
        public string FontName
        {
            get { return _fontName; }
            set { _fontName = value; }
        }
    
        /// <summary>
        /// Size of the font.
        /// </summary>
        public int FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }
    
        /// <summary>
        /// True if the font should be bold.
        /// </summary>
        public bool Bold
        {
            get { return _bold; }
            set { _bold = value; }
        }
    
        /// <summary>
        /// True if the font should be italic.
        /// </summary>
        public bool Italics
        {
            get { return _italics; }
            set { _italics = value; }
        }
    
        /// <summary>
        /// Specifies the horizontal alignment of the field. <see cref="HorizontalAlign">HorizontalAlign Enumeration</see>
        /// </summary>
        public HorizontalAlign Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        /// <summary>
        /// Left margin in inches.
        /// </summary>
        public float Left
        {
            get { return _left; }
            set { _left = value; }
        }
    
        /// <summary>
        /// Top margin in inches.
        /// </summary>
        public float Top
        {
            get { return _top; }
            set { _top = value; }
        }
        #endregion Properties

    }
}
