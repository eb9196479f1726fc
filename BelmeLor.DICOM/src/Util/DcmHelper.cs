using System;
using System.Globalization;
using System.Numerics;

namespace BelmeLor.DICOM.Util
{
    public static class DcmHelper
    {
        /// <summary>
        /// A new UID under the root 2.25 made from a random UUID (PS3.5 B.2), which needs no
        /// registration: "2.25." and the UUID as one decimal number, at most 44 characters.
        /// </summary>
        public static string CreateInstanceUid()
        {
            var uuid = BigInteger.Parse("0" + Guid.NewGuid().ToString("N"), NumberStyles.HexNumber);
            return "2.25." + uuid.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A new UID with the non-negative index as its last component, under a root made from a
        /// new UUID, so that the same index never gives the same UID twice. At most 64 characters.
        /// </summary>
        public static string CreateInstanceUid(long index)
        {
            return CreateInstanceUid() + "." + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
