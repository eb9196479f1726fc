using BelmeLor.DICOM.Common;
using System.Text;
using System.Text.RegularExpressions;

namespace BelmeLor.DICOM.Data.VRValues
{
    /// <summary>
    /// AS (Age String) Class
    /// </summary>
    public class ASValue
    {
        private AgeType ageType;
        private ushort ageValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeLor.DICOM.Data.VRValues.ASValue"/> class.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <remarks>
        /// String that represents Age. Fixed length format.
        ///	Multiple valued Data Elements of this VR type shall not be used.
        ///	nnnD	Age in days
        ///	nnnW	Age in weeks
        ///	nnnM	Age in months
        ///	nnnY	Age in years
        /// </remarks>
        public ASValue(string value)
        {
            // Checking first makes a malformed string raise DcmException, not a parse or index
            // exception from the lines below.
            if (CheckValueFormat(value) == false)
            {
                throw new DcmException(Common.ErrorCode.InvalidData, "AS value format is invalid. {0}");
            }

            // The format check guarantees three leading digits and one unit letter, so Substring
            // and Parse cannot fail here. For example, "045W" gives Value 45.
            Value = ushort.Parse(value.Substring(0, 3));
            // The unit letter's position in "DWMY" must match the AgeType order Days, Weeks,
            // Months, Years. "045W" finds 'W' at index 1, which is Weeks, so reordering either one
            // breaks the mapping.
            Type = (AgeType)"DWMY".IndexOf(value[3]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeLor.DICOM.Data.VRValues.ASValue"/> class.
        /// </summary>
        /// <param name="type">AS Type.</param>
        /// <param name="value">Value.</param>
        public ASValue(AgeType type, ushort value)
        {
            // Value is set through its property, so a number of 1000 or more throws DcmException
            // before Type is assigned.
            Value = value;
            Type = type;
        }

        /// <summary>
        /// Gets the value as byte array.
        /// </summary>
        /// <value>The bytes.</value>
        public byte[] Bytes
        {
            get
            {
                return Encoding.ASCII.GetBytes(ValueString);
            }
        }

        /// <summary>
        /// Gets the value string.
        /// </summary>
        /// <value>The value string.</value>
        public string ValueString
        {
            get
            {
                // Value is written with three digits, so Value 7 with Weeks gives "007W".
                return string.Format("{0:D3}{1}", Value, ToAge(Type));
            }
        }

        /// <summary>
        /// Checks whether the string is a valid age string.
        /// </summary>
        /// <param name="valueString">Age string.</param>
        /// <returns><c>true</c>, if the format is valid, <c>false</c> otherwise.</returns>
        public static bool CheckValueFormat(string valueString)
        {
            if (valueString == null)
            {
                return false;
            }

            // A null string has no age and is reported as invalid rather than thrown.
            return Regex.IsMatch(valueString, @"^[0-9]{3}[DWMY]$");
        }

        

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public AgeType Type
        {
            get
            {
                return this.ageType;
            }
            set
            {
                this.ageType = value;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        /// <exception cref="DcmException">Thrown when value is out of range.</exception>
        public ushort Value
        {
            get
            {
                return this.ageValue;
            }
            set
            {
                // The range 0 to 999 keeps the number within the three digits of the age field.
                if (CheckRange(value) == false)
                {
                    throw new DcmException(DICOM.Common.ErrorCode.InvalidData, "Value exceeds requested range of 0 to 999 {0}");
                }

                this.ageValue = value;
            }
        }

        /// <summary>
        /// Checks the range. range from 0 to 999.
        /// </summary>
        /// <returns><c>true</c>, if range OKed, <c>false</c> otherwise.</returns>
        /// <param name="value">Value.</param>
        private static bool CheckRange(ushort value)
        {
            return value < 1000;
        }

        /// <summary>
        /// Tos the age.
        /// </summary>
        /// <returns>The age.</returns>
        /// <param name="ageType">Age type.</param>
        /// <exception cref="DcmException">Invalid enum value passed into AS conversion</exception>
        private static string ToAge(AgeType ageType)
        {
            // An integer cast to AgeType outside the four members falls through to the exception,
            // so ValueString and Bytes throw for such a Type.
            switch (ageType)
            {
                case AgeType.Days:
                    return "D";

                case AgeType.Months:
                    return "M";

                case AgeType.Weeks:
                    return "W";

                case AgeType.Years:
                    return "Y";
            }

            throw new DcmException(Common.ErrorCode.InvalidData, "AgeType value not recognised {0}");
        }

        /// <summary>
        /// AS type
        /// </summary>
        public enum AgeType
        {
            /// <summary>
            /// Indecates that the age string value represents a number of days
            /// </summary>
            Days,

            /// <summary>
            /// Indecates that the age string value represents a number of weeks
            /// </summary>
            Weeks,

            /// <summary>
            /// Indecates that the age string value represents a number of months
            /// </summary>
            Months,

            /// <summary>
            /// Indecates that the age string value represents a number of years
            /// </summary>
            Years,
        }
    }
}
