/*
 * Holds a table of 256 entries of three bytes each, with a text description. It is loaded from or
 * saved to a palette file, or built from another format through PaletteImporter. The file holds an
 * identifier string, a format tag, a little-endian byte count, that many UTF-16 description bytes,
 * then exactly 768 table bytes. Save writes these fields in the order the path constructor reads
 * them. Both loading paths rethrow DcmException unchanged and wrap any other exception in a
 * DcmException with GeneralException.
 */
using System;
using System.IO;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.IO;
using System.Text;

namespace BelmeLor.DICOM.Imaging.Palette
{
    public class CustomPalette : IPalette
    {
        private string m_sDesc;
        private byte[,] m_apPalette = new byte[256, 3];

        public CustomPalette(string path)
        {
            try
            {
                using (FileStream fs = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    string id = DcmStream.GetString(fs, 16);
                    if (id != DcmTags.DCM_FILE_ID)
                        throw new DcmException(ErrorCode.InvalidFile, "...");

                    string type = DcmStream.GetString(fs, 3);
                    if (type != DcmTags.PAL_PS1_FORMAT)
                        throw new DcmException(ErrorCode.InvalidFile, "...");

                    int count = DcmStream.GetInteger(fs, DcmStream.eEndian.Little);
                    this.SetDescription(System.Text.Encoding.Unicode.GetString(DcmStream.GetBytes(fs, count)));

                    // After the header and description, the rest of the file must be exactly 256
                    // entries of 3 bytes. A table that is shorter or longer is rejected before any
                    // entry is read.
                    if (fs.Length - fs.Position != 256 * 3)
                        throw new DcmException(ErrorCode.InvalidFile, "...");

                    using (BinaryReader stream = new BinaryReader(fs))
                    {
                        for (int i = 0; i < 256; ++i)
                        {
                            m_apPalette[i, 0] = stream.ReadByte();
                            m_apPalette[i, 1] = stream.ReadByte();
                            m_apPalette[i, 2] = stream.ReadByte();
                        }
                    }
                }
            }
            catch (DcmException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new DcmException(ErrorCode.GeneralException, e);
            }
        }

        // import constructor
        internal CustomPalette(byte[,] inValue, string desc)
        {
            // The array from the importer is kept as given, with no copy and no check of its
            // dimensions.
            m_apPalette = inValue;
            this.SetDescription(desc);
        }
        public string Description
        {
            get
            {
                return m_sDesc;
            }
        }

        private void SetDescription(string desc)
        {
            m_sDesc = desc;
        }
        public bool IsCustom
        {
            get { return true; }
        }

        public void Save(string path)
        {
            using (FileStream fs = new FileStream(path, System.IO.FileMode.Create))
            {

                using (BinaryWriter writer = new BinaryWriter(fs))
                {
                    writer.Write(Encoding.ASCII.GetBytes(DcmTags.DCM_FILE_ID));
                    writer.Write(Encoding.ASCII.GetBytes(DcmTags.PAL_PS1_FORMAT));
                    byte[] desc = Encoding.Unicode.GetBytes(this.Description);
                    // BinaryWriter writes the int length as four little-endian bytes, which the
                    // path constructor reads back as the description byte count.
                    writer.Write(desc.Length);
                    writer.Write(desc);

                    for (int i = 0; i < 256; ++i)
                    {
                        writer.Write(m_apPalette[i, 0]);
                        writer.Write(m_apPalette[i, 1]);
                        writer.Write(m_apPalette[i, 2]);
                    }
                }
            }
        }


        public static CustomPalette Import(string path, string desc, PaletteImporter.ImportType type)
        {
            try
            {
                CustomPalette pal = null;
                PaletteImporter imp = PaletteImporter.GetInstance(type);
                using (FileStream fs = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    // The importer chosen by type reads the table from the open stream. The using
                    // block closes the stream whether Import returns or throws.
                    byte[,] lut = imp.Import(fs);
                    pal = new CustomPalette(lut, desc);
                }
                return pal;
            }
            catch (DcmException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new DcmException(ErrorCode.GeneralException, e);
            }
        }

        public DcmBitmap GetSample(bool bHorizontal)
        {
            return PaletteManager.GetBitmap(this, bHorizontal);
        }

        public byte[] this[int pos]
        {
            get
            {
                // Each call builds a new three-byte array, so changing the result does not change
                // the palette. A position outside the table's rows throws
                // IndexOutOfRangeException.
                return new byte[] { m_apPalette[pos, 0], m_apPalette[pos, 1], m_apPalette[pos, 2] };
            }
        }
    }
}
