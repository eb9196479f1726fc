/*
 * Identity grayscale palette: entry n has the value n on all three channels, computed on each
 * request rather than stored in a table.
 */
using System.IO;

namespace BelmeLor.DICOM.Imaging.Palette
{
    public class Grayscale : IPalette
    {
        public Grayscale()
        {

        }
        public string Description
        {
            get
            {
                return "Grayscale";
            }
        }
        public bool IsCustom
        {
            get { return false; }
        }

        public void Dump()
        {
            // Writes the file identifier, a four-byte little-endian description length and the
            // UTF-16 description, then 256 triplets where each entry repeats its own index.
            using (FileStream fs = new FileStream(@"d:\Grayscale.pal", System.IO.FileMode.Create))
            {
                using (BinaryWriter writer = new BinaryWriter(fs))
                {
                    writer.Write(System.Text.Encoding.ASCII.GetBytes(DcmTags.DCM_FILE_ID));

                    byte[] desc = System.Text.Encoding.Unicode.GetBytes(this.Description);
                    writer.Write(desc.Length);
                    writer.Write(desc);

                    for (int i = 0; i < 256; ++i)
                    {
                        writer.Write((byte)i);
                        writer.Write((byte)i);
                        writer.Write((byte)i);
                    }
                }
            }
        }

        public byte[] this[int pos]
        {
            get
            {
                // The cast keeps the low eight bits, so position 300 gives 44 and position -1
                // gives 255.
                return new byte[] { (byte)pos, (byte)pos, (byte)pos };
            }
        }

        public DcmBitmap GetSample(bool bHorizontal)
        {
            return PaletteManager.GetBitmap(this, bHorizontal);
        }

    }
}
