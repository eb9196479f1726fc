namespace BelmeLor.DICOM.Imaging.LUT
{
    /// <summary>
    /// Optional negative for 8-bit display values; with Invert false every value passes through
    /// unchanged.
    /// </summary>
    public class PolarityLUT : ILUT
    {
        #region Constructors

        /// <summary>
        /// Constructs a new negative image for a mono image by specifying the <see cref="Invert"/> property of the LUT.
        /// </summary>
        /// <param name="invert">Specifies a value indicating if the image has to be inverted or not.</param>
        public PolarityLUT(bool invert)
        {
            this.Invert = invert;
        }

        /// <summary>
        /// Constructs a new negative image for a mono image with <see cref="Invert"/> property set to <b>false</b>.
        /// </summary>
        public PolarityLUT()
        {
            this.Invert = false;
        }

        /// <summary>
        /// Constructs a new negative image for a mono image by cloning the specified one.
        /// </summary>
        /// <param name="src">The LUT to clone.</param>
        public PolarityLUT(PolarityLUT src)
        {
            // Copies only the flag, so the clone can be inverted independently of the source.
            this.Invert = src.Invert;
        }

        #endregion

        #region LUT Members

        private bool m_bInvert;

        /// <summary>
        /// Gets or sets inverting property for image negative.
        /// </summary>
        public bool Invert
        {
            get { return this.m_bInvert; }
            set { this.m_bInvert = value; }
        }

        /// <summary>
        /// Converts an intensity level <paramref name="value"/>.
        /// </summary>
        /// <param name="value">Intensity value to convert.</param>
        /// <returns>The new intensity level after applying LUT convertion.</returns>
        public int Convert(int value)
        {
            //image's polarity
            if (this.Invert)
            {
                // Mirrors the 0..255 display range, so 0 becomes 255 and 200 becomes 55. Input
                // outside 0..255 is not clamped and comes out outside the range too.
                value = 255 - value;
            }
            return value;
        }

        #endregion
    }
}
