/*
 * Represents one ROI physical property as a type code and a numeric value, and converts it to and
 * from the ROI Physical Properties Sequence (3006,00B0). GetInstance reads it from an observation
 * item, and ToDataElement writes it back as a sequence with one item.
 */
using System;

using System.Linq;
using BelmeLor.DICOM.Data;
using System.Globalization;

namespace BelmeLor.DICOM.RT.StructureSet
{
    //https://dicom.innolitics.com/ciods/rt-structure-set/rt-roi-observations/3006002a/30060020

    public class ROIPhysicalProperties
    {


        private string _type;

        public ROIPhysicalProperties()
        {
        }

        /// <summary>
        /// The type is not checked here, unlike in GetInstance, which rejects an empty code.
        /// </summary>
        public ROIPhysicalProperties(string type, double value)
        {
            Type = type;
            Value=value;
        }

        public ROIPhysicalProperties(ROIPhysicalProperties src)
        {
            if (src is null)
            {
                throw new ArgumentNullException(nameof(src));
            }
            Type = src.Type;
            Value = src.Value;
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private double _value;

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }





        public DataElement ToDataElement(DcmTransferSyntax transferSyntax)
        {
            var roiPhysicalPropertiesSequence = new DataElement(DcmDictionary.Instance()[0x3006, 0x00B0], transferSyntax.Endian);

            var roiPhysicalPropertiesItem = new SequenceItem(transferSyntax);
            roiPhysicalPropertiesItem.InsertElement(new DataElement(0x3006, 0x00B2, transferSyntax, this.Type), transferSyntax);
            // The invariant culture keeps a dot as the decimal separator, so 1.05 is written as
            // "1.05" whatever the machine's locale.
            roiPhysicalPropertiesItem.InsertElement(new DataElement(0x3006, 0x00B4, transferSyntax, this.Value.ToString(CultureInfo.InvariantCulture)), transferSyntax);
            // The item's size is updated before it goes into the sequence, and the sequence's size
            // is updated after, so each length covers its finished contents.
            roiPhysicalPropertiesItem.UpdateBufferSize(transferSyntax);

            roiPhysicalPropertiesSequence.AddSequenceItem(roiPhysicalPropertiesItem);
            roiPhysicalPropertiesSequence.UpdateSQBufferSize(transferSyntax);
            return roiPhysicalPropertiesSequence;
        }

        /// <summary>
        /// Returns null rather than throwing for a null observation, a missing sequence, an empty
        /// or blank type code, or a value for which GetDouble gives null.
        /// </summary>
        public static ROIPhysicalProperties GetInstance(SequenceItem observation)
        {
            if (observation is null)
            {
                return null;
            }

            //物理量
            var item = observation[0x3006, 0x00B0]?.Sequence?.FirstOrDefault();
            if (item is null)
            {
                return null;
            }

            var code = item.Elements[0x3006, 0x00B2]?.GetString()?.Trim();

            if (string.IsNullOrEmpty(code))
            {
                return null;
            }

            var value = item.Elements[0x3006, 0x00B4]?.GetDouble();

            if (value == null)
            {
                return null;
            }

            return new ROIPhysicalProperties(code, value.Value);
        }


    }
}
