namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
    /// <summary>
    /// All measurements are in inches. One label's column and row spacing is label size plus
    /// spacing, e.g. a 2.625 in label width with 0.125 spacing places columns 2.75 in apart.
    /// </summary>
    public class AveryPageDefinition
    {
        #region Private Members
        float _leftMargin;
        float _topMargin;
        float _width;
        float _height;
        /// <summary>
        /// LabelsDown and LabelsAcross start at 0, so a layout needs both set before it defines any
        /// labels.
        /// </summary>
        int _labelsDown;
        int _labelsAcross;
        float _labelWidth;
        float _horizSpacing;
        float _vertSpacing;
        float _labelHeight;

        /// <summary>
        /// These paddings are the label's unprintable side areas, separate from the page margins.
        /// </summary>
        float _rightLabelPadding;
        float _leftLabelPadding;
        #endregion Private Members
        #region Public Properties

        /// <summary>
        /// Value in inches, wasted portion of the left side of label that cannot
        /// be printed on. This value can also be inserted as a gutter.
        /// </summary>
        public float LeftLabelPadding
        {
            get { return _leftLabelPadding; }
            set { _leftLabelPadding = value; }
        }

        /// <summary>
        /// Value in inches, wasted portion of the right side of label that cannot
        /// be printed on. This value can also be inserted as a gutter.
        /// </summary>
        public float RightLabelPadding
        {
            get { return _rightLabelPadding; }
            set { _rightLabelPadding = value; }
        }
        /// <summary>
        /// Height of an individual label in inches.
        /// </summary>
        public float LabelHeight
        {
            get { return _labelHeight; }
            set { _labelHeight = value; }
        }

        /// <summary>
        /// Vertical spacing between the labels when progressing down the page.
        /// You can insert a gutter size in here for custom gutter spacing
        /// </summary>
        public float VertSpacing
        {
            get { return _vertSpacing; }
            set { _vertSpacing = value; }
        }

        /// <summary>
        /// Horizontal spacing between the labels when progressing left to right.
        /// You can insert a gutter size in here for custom gutter spacing
        /// </summary>
        public float HorizSpacing
        {
            get { return _horizSpacing; }
            set { _horizSpacing = value; }
        }

        /// <summary>
        /// Width of an individual label in inches.
        /// </summary>
        public float LabelWidth
        {
            get { return _labelWidth; }
            set { _labelWidth = value; }
        }

        /// <summary>
        /// How many labels do the labels go down? (Columns/Labels horizontal)
        /// </summary>
        public int LabelsDown
        {
            get { return _labelsDown; }
            set { _labelsDown = value; }
        }

        /// <summary>
        /// How many labels do the labels go across? (Rows/Labels vertical)
        /// </summary>
        public int LabelsAcross
        {
            get { return _labelsAcross; }
            set { _labelsAcross = value; }
        }

        /// <summary>
        /// Width of the page. If width is 8.5 the document is portrait. If its 11 its landscape
        /// </summary>
        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// Height of the page. If height is 11 the document is portrait. If its 8.5 its landscape
        /// </summary>
        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Top margin in inches, this top margin is the margin relative 
        /// to the top of the actual page.
        /// </summary>
        public float TopMargin
        {
            get { return _topMargin; }
            set { _topMargin = value; }
        }

        /// <summary>
        /// Left margin in inches, this left margin is the margin relative 
        /// to the left of the actual page.
        /// </summary>
        public float LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; }
        }
        #endregion Properties
    }
}
