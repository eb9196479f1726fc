/*
 * Maps raw pixel values to display levels 0 to 255 through a window set by level WL and width WW.
 * Every write to WW or WL reruns SetProperty. SetProperty recomputes the clamp range and the
 * divisor that Convert reads.
 */
namespace BelmeLor.DICOM.Imaging.LUT
{
    public class VoiLUT : ILUT
    {
        public VoiLUT(double wl, double ww, DcmPhotometricInterpretation interpretation)
        {
            WW = ww;
            WL = wl;
            // In MONOCHROME1 the lowest value is shown as white, so Convert measures from the top
            // of the window down instead of from the bottom up.
            m_bInvert = (interpretation == DcmPhotometricInterpretation.MONOCHROME1);
        }
        public VoiLUT(VoiLUT lut)
        {
            WW = lut.WW;
            WL = lut.WL;
            m_bInvert = lut.m_bInvert;
        }


        #region ILUT Members
        private int m_iDiv = 1;
        public int Convert(int value)
        {
            if (value < m_iMin)
                value = m_iMin;
            if (value > m_iMax)
                value = m_iMax;
            if (m_bInvert)
            {
                return (m_iMax - value) * 255 / m_iDiv;
            }
            else
            {
                return (value - m_iMin) * 255 / m_iDiv;
            }
        }

        public double WW
        {
            get { return m_dfWW; }
            set { m_dfWW = value; SetProperty(); }
        }
        private double m_dfWW;
        public double WL
        {
            get { return m_dfWL; }
            set { m_dfWL = value; SetProperty(); }
        }
        private double m_dfWL;

        private int m_iMin, m_iMax;

        private bool m_bInvert;

        public void SetProperty()
        {
            // Example: WL 40 and WW 400 give min -160, max 240 and divisor 400, so Convert(40) is
            // 200*255/400, which is 127 in integer division.
            m_iMin = (int)(WL - WW / 2.0);
            m_iMax = (int)(WL + WW / 2.0);
            m_iDiv = m_iMax - m_iMin;
            if (m_iDiv == 0)
                m_iDiv = 1;							// avoid division by zero!
        }
        #endregion
    }
}
