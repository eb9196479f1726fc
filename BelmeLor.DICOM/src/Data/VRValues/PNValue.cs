using BelmeLor.DICOM.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelmeLor.DICOM.Data.VRValues
{
    /// <summary>
    /// PersonName (PN) Class containing characteristics. 
    /// </summary>
    public class PNValue
    {
        private List<PNComponent> components = new List<PNComponent>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeLor.DICOM.Data.VRValues.PNValue"/> class.
        /// </summary>
        public PNValue()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeLor.DICOM.Data.VRValues.PNValue"/> class.
        /// </summary>
        /// <param name="name">Name.</param>
        public PNValue(string name)
        {
            // A null name adds no component and leaves the value empty.
            if (name != null)
            {
                this.Add(new PNComponent(name));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeLor.DICOM.Data.VRValues.PNValue"/> class.
        /// </summary>
        /// <param name="componet">Componet.</param>
        public PNValue(PNComponent componet)
        {
            // Add drops null, so a null component also leaves the value empty.
            this.Add(componet);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BelmeLor.DICOM.Data.VRValues.PNValue"/> class.
        /// </summary>
        /// <param name="components">Components.</param>
        public PNValue(PNComponent[] components)
        {
            if (components == null)
            {
                return;
            }

            foreach (PNComponent c in components)
            {
                this.Add(c);
            }
        }

        /// <summary>
        /// Gets the bytes.
        /// </summary>
        /// <value>The bytes.</value>
        public byte[] Bytes
        {
            get
            {
                List<byte[]> componentsBytes = new List<byte[]>();

                foreach (PNComponent c in this.components)
                {
                    componentsBytes.Add(c.Bytes);
                }

                // 61 is the ASCII code of '='. Components are joined in the order they were added,
                // so "A^B" and "C" give "A^B=C".
                return GetByteArray(componentsBytes, (byte)61);
            }
        }

        /// <summary>
        /// Splits the raw value into its '=' separated components and decodes each of them.
        /// </summary>
        /// <param name="specificCharacterSet">Character set used to look up the encoders.</param>
        /// <param name="value">Raw value.</param>
        /// <returns>Always null.</returns>
        private static string Parse(string specificCharacterSet, byte[] value)
        {
            DcmEncoding[] encsMatch = DcmEncoding.GetEncoders(specificCharacterSet);
            List<byte[]> componentList = new List<byte[]>();
            List<byte> byteList = new List<byte>();

            // Bytes up to each '=' form one component, and consecutive '=' bytes produce empty
            // components.
            foreach (byte b in value)
            {
                if (b != '=')
                {
                    byteList.Add(b);
                    continue;
                }

                componentList.Add(byteList.ToArray());
                byteList.Clear();
            }

            // The bytes after the last '=' have no closing separator, so they are added here.
            if (byteList.Count != 0)
            {
                componentList.Add(byteList.ToArray());
            }

            foreach (byte[] component in componentList)
            {
                Encoding.GetEncoding(encsMatch[1].CodePage).GetString(component);
            }

            return null;
        }

        /// <summary>
        /// Adds a component.
        /// </summary>
        /// <param name="componet">Component; null is ignored.</param>
        public void Add(PNComponent componet)
        {
            if (componet != null)
            {
                this.components.Add(componet);
            }
        }

        /// <summary>
        /// Concatenates the arrays, putting the separator between them if one is given.
        /// </summary>
        /// <param name="input">Arrays to join.</param>
        /// <param name="seperator">Separator byte.</param>
        /// <returns>The joined bytes.</returns>
        private static byte[] GetByteArray(List<byte[]> input, byte? seperator)
        {
            // One separator goes between each pair of arrays, so n arrays need n - 1 extra bytes.
            // Without a separator, or without arrays, none are reserved.
            int offset = seperator != null && input.Count != 0 ? input.Count - 1 : 0;

            byte[] ret = new byte[input.Sum(c => c.Length) + offset];

            int index = 0;
            foreach (byte[] component in input)
            {
                Buffer.BlockCopy(component, 0, ret, index, component.Length);

                index += component.Length;

                // Comparing against the end of the buffer stops a separator from following the
                // last array. For example, "A" and "B" with '^' fill a three-byte buffer as "A^B".
                if (index != ret.Length && seperator != null)
                {
                    ret[index++] = ((byte)seperator);
                }
            }

            return ret;
        }

        /// <summary>
        /// PersonName (PN) component Class
        /// </summary>
        public class PNComponent
        {
            private string value;
            private DcmEncoding encording;
            /// <summary>
            /// Initializes a new instance of the <see cref="PNComponent"/> class.
            /// </summary>
            /// <param name="value">Value.</param>
            /// <param name="encording">Dcm encording.</param>
            public PNComponent(string value, DcmEncoding encording)
            {
                // A null value becomes an empty string, so Split and the length check never see
                // null.
                this.Value = value ?? string.Empty;

                // This check always returns true, so an invalid value shows up only as the
                // DcmException it throws.
                CheckValueFormat(this.Value);
                this.Encording = encording;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="PNComponent"/> class.
            /// </summary>
            /// <param name="value">Value.</param>
            public PNComponent(string value)
            {
                this.Value = value ?? string.Empty;

                CheckValueFormat(this.Value);
                this.Encording = DcmEncoding.DEFAULT;
            }

            /// <summary>
            /// Gets or sets the value.
            /// </summary>
            /// <value>The value.</value>
            public string Value
            {
                get
                {
                    return this.value;
                }
                set
                {
                    this.value = value;
                }
            }

            /// <summary>
            /// Gets or sets the encording.
            /// </summary>
            /// <value>The encording.</value>
            public DcmEncoding Encording
            {
                get
                {
                    return this.encording;
                }
                set
                {
                    this.encording = value;
                }
            }

            /// <summary>
            /// Gets the bytes.
            /// </summary>
            /// <value>The bytes.</value>
            public byte[] Bytes
            {
                get
                {
                    List<byte[]> ret = new List<byte[]>();
                    // Split keeps empty fields, so "Doe^^Jr" is encoded as three fields and both
                    // carets survive in the output.
                    string[] fields = this.Value.Split('^');

                    foreach (string s in fields)
                    {
                        // Each field is encoded on its own with this component's encoding, so the
                        // byte count can exceed the character count for multibyte encodings.
                        byte[] encoded = this.Encording.Encoding.GetBytes(s);

                        ret.Add(encoded);
                    }

                    return GetByteArray(ret, (byte)'^');
                }
            }

            /// <summary>
            /// Checks the value string format.
            /// </summary>
            /// <returns><c>true</c>, if value format was OKed, <c>false</c> otherwise.</returns>
            /// <param name="value">Value.</param>
            /// <remarks>
            /// ‘^’ character delimits fieldsand shall be present as deﬁned in the encoding rules (see PS 3.5). Up to fivefields are allowed:First (may be alphabetic or ideographic),Middle (may be alphabetic or ideographic),Last (may be alphabetic or ideographic),Pre (i.e., prefix a segment, such as a segment thatprecedes the family name, which has the quali-ﬁcation “van.”)and regard as not a word breaking.Post (preﬁx a segment, such as a suffix descriptive orrelated designation not associated with them a name)
            /// </remarks>
            /// <exception cref="DcmException">Thrown when value exceeds 5 fieled.</exception>
            /// <exception cref="DcmException">Thrown when value is too long. "LO"More than 64 characters. { 0}</exception>
            public static bool CheckValueFormat(string value)
            {
                // Five fields means at most four carets. "a^b^c^d^e^f" has six fields and throws.
                if (value.Split('^').Length > 5)
                {
                    throw new DcmException(Common.ErrorCode.InvalidData, "You cannot have more than 5 fileds in include PN value {0}");
                }

                // The limit counts characters of the whole component, including carets, not
                // encoded bytes.
                if (value.Length > 64)
                {
                    throw new DcmException(Common.ErrorCode.InvalidData, "Value exceeds requested 64 character. {0}");
                }

                return true;
            }
        }
    }
}
