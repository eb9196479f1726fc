/*
 * Builds red, green and blue lookup tables from the Palette Color Lookup Table Descriptor and Data
 * attributes in group 0028 of a DICOM file. It maps an 8-bit value to one byte per channel. Each
 * channel keeps its descriptor's first mapped value and a table of entries cut down to 8 bits.
 */
using System.Collections.Generic;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.Imaging.Palette
{
    public class DcmPalette
    {
        public DcmPalette(DcmFile dcm)
        {
            m_cR = new DcmColorPalette(dcm, 0x0028, 0x1201, 0x1101);
            m_cG = new DcmColorPalette(dcm, 0x0028, 0x1202, 0x1102);
            m_cB = new DcmColorPalette(dcm, 0x0028, 0x1203, 0x1103);
        }
        /// <summary>
        /// The byte parameter limits lookups to 0 to 255 before the channel subtracts its first
        /// mapped value.
        /// </summary>
        public byte GetRValue(byte v)
        {
            return m_cR[v];
        }
        public byte GetGValue(byte v)
        {
            return m_cG[v];
        }
        public byte GetBValue(byte v)
        {
            return m_cB[v];
        }

        DcmColorPalette m_cR, m_cG, m_cB;

        public class DcmColorPalette
        {
            private int[] m_Palette;

            private int m_iMinValue;

            public DcmColorPalette(DcmFile file, ushort group, ushort valueElement, ushort descElement)
            {
                byte[] val = file[group, valueElement].Values;
                ushort[] desc = file[group, descElement].GetUShortArray();

                // The descriptor must hold at least three values: entry count, first mapped value
                // and bits per entry. Only the last two are used here.
                if (val == null || desc == null || desc.Length < 3)
                    throw new DcmException(ErrorCode.InvalidFile, "...");

                m_iMinValue = desc[1];

                m_Palette = this.GetRGBMap(val, desc[2], file.Endian);
            }

            public byte this[int value]
            {
                get
                {
                    if (m_Palette.Length == 0)
                        return 0;
                    // The descriptor's first mapped value is taken off the lookup index, then it is
                    // clamped to the table ends, so out-of-range values repeat the edge colour.
                    int index = value - m_iMinValue;
                    if (index < 0)
                        index = 0;
                    else if (index >= m_Palette.Length)
                        index = m_Palette.Length - 1;
                    return (byte)m_Palette[index];
                }
            }

            private int[] GetRGBMap(byte[] values, ushort numberbit, DcmStream.eEndian e)
            {
                List<int> rgb = new List<int>();
                // Only 16-bit entries are converted. For any other bit count the table stays empty
                // and the indexer returns 0 for every value.
                if (numberbit == 16)
                {
                    int count = values.Length / 2;
                    for (int i = 0; i < count; i++)
                    {
                        int color = 0;
                        if (e == DcmStream.eEndian.Big)
                        {
                            // Each byte pair is joined in the file's byte order and the low byte
                            // is then dropped. For example, little-endian bytes 0x34, 0x12 give
                            // 0x1234 and then 0x12. A trailing odd byte is ignored.
                            color = ((values[2 * i] & 0xff) << 8) | (values[2 * i + 1] & 0xff);
                        }
                        else
                        {
                            color = ((values[2 * i + 1] & 0xff) << 8) | (values[2 * i] & 0xff);
                        }
                        color >>= 8;
                        rgb.Add(color);
                    }
                }
                return rgb.ToArray();
            }
        }
    }
}
