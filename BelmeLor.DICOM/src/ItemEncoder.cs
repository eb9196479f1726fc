/*
 * Builds a framed item from the item type byte, a zero byte, the payload length written by a
 * stream set to the given endianness, and then the payload.
 */
using BelmeLor.DICOM.IO;

internal static class ItemEncoder
{
    internal static byte[] Encode(DcmStream.eEndian endian, int lengthSize, byte itemType, byte[] data)
    {
        DcmStream stream = new(endian);
        stream.Add(itemType);
        stream.Add((byte)0);
        // Any size other than 2 writes a 4-byte length.
        if (lengthSize == 2)
        {
            stream.Add((ushort)data.Length);
        }
        else
        {
            stream.Add((uint)data.Length);
        }
        stream.Add(data);
        return stream.Bytes;
    }
}
