using System;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer
{
    /// <summary>
    /// All three values start at 0 until set. The offsets are in inches, while LineWidth is in
    /// pixels.
    /// </summary>
    [Serializable]
    public class BoxData
    {
        #region Private Members
        private float _lineWidth;
        private float _xOffset;
        private float _yOffset;
        #endregion Private Members
        #region Public Properties
        /// <summary>
        /// The offset in inches from the starting Y position.
        /// If set to 0 for yOffset and eithe 1 or 2 for XOffset, this becomes an underline.
        /// </summary>
        public float YOffset
        {
            get { return _yOffset; }
            set { _yOffset = value; }
        }
        /// <summary>
        /// The offset in inches from the starting X position.
        /// </summary>
        public float XOffset
        {
            get { return _xOffset; }
            set { _xOffset = value; }
        }
        /// <summary>
        /// How thick to draw the line. This is a pixel value.
        /// </summary>
        public float LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }
        #endregion
    }
}
